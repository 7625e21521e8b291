// Stand-in for Xamarin.Essentials: Launcher hands the URI to the host (Host.OpenUri).
using System;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Xamarin.Essentials
{
	public static class Launcher
	{
		public static Task OpenAsync(string uri)
		{
			Host.OpenUri(new Uri(uri));
			return Task.CompletedTask;
		}
	}
}
