/*
 * Asks the Geolocator plugin for one position, waiting up to ten seconds, and copies its latitude
 * and longitude into a Location model.
 */
using System;
using System.Threading.Tasks;
using CRMApp.Models.CRM;
using Plugin.Geolocator;

namespace CRMApp.UtilityComponents
{
    public class GetGeoLocation
    {
        public static async Task<Location> GetCurrentLocation()
        {
            var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
            return new Location { Latitude = position.Latitude, Longitude = position.Longitude };
        }
    }
}
