// Stand-in for the Unity Ads service: an ad is always ready, and showing one prints its placement.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady(string placementId) => true;
		public static void Show(string placementId) => System.Console.WriteLine("ad " + placementId);
	}
}
