// Stand-in for Xam.Plugin.WebView: the app only imports this namespace.
namespace Xam.Plugin.Abstractions.Events.Inbound { class Unused { } }
