// Stands in for the BottomNavigationBarMaui package (not served by NuGet here): the app calls only UseBottomNavigationBarMaui().
// Its Android tab-bar handler has no counterpart off Android; tabbed pages keep MAUI's own tab bar.
namespace BottomNavigationBarMaui
{
	public static class AppHostBuilderExtensions
	{
		public static MauiAppBuilder UseBottomNavigationBarMaui(this MauiAppBuilder builder) => builder;
	}
}
