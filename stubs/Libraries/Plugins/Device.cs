// Stand-in for Plugin.Permissions (pre-v6), Xam.Plugin.Connectivity and Xam.Plugin.Geolocator: answered by the stand-in device (Host).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms.StandIn;

namespace Plugin.Permissions
{
	public static class CrossPermissions
	{
		public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
	}

	// The device user grants every permission the app asks for.
	public class PermissionsImplementation
	{
		readonly HashSet<Permission> _granted = new HashSet<Permission>();

		public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
			Task.FromResult(_granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Denied);

		public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(false);

		public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
		{
			_granted.UnionWith(permissions);
			return Task.FromResult(permissions.ToDictionary(p => p, p => PermissionStatus.Granted));
		}
	}
}

namespace Plugin.Permissions.Abstractions
{
	public enum Permission { Storage }

	public enum PermissionStatus { Denied, Granted }
}

namespace Plugin.Connectivity
{
	public static class CrossConnectivity
	{
		public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
	}

	public class ConnectivityImplementation
	{
		public bool IsConnected => Host.IsConnected;
	}
}

namespace Plugin.Geolocator
{
	public static class CrossGeolocator
	{
		public static GeolocatorImplementation Current { get; } = new GeolocatorImplementation();
	}

	public class GeolocatorImplementation
	{
		/// <summary>
		/// Fixed true here, and GetPositionAsync ignores its timeout, so a request without a fix is
		/// cancelled at once; the plugin checks the hardware and waits for the timeout.
		/// </summary>
		public bool IsGeolocationAvailable => true;

		public bool IsGeolocationEnabled => Host.Latitude != null && Host.Longitude != null;

		// Without a fix the request times out, as on a phone with location off.
		public Task<Position> GetPositionAsync(System.TimeSpan? timeout = null) => IsGeolocationEnabled
			? Task.FromResult(new Position { Latitude = Host.Latitude.Value, Longitude = Host.Longitude.Value })
			: Task.FromCanceled<Position>(new System.Threading.CancellationToken(true));
	}
}

namespace Plugin.Geolocator.Abstractions
{
	public class Position
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}
}
