// Stand-ins for the store, sign-in and leaderboard, and ad plug-ins (billing, sign-in and ad services
// are not rebuilt): each records what it was asked. The stores answer unpaid: nothing is bought.
using System.Collections.Generic;

public class AndroidInAppPurchaseManager
{
	public static AndroidInAppPurchaseManager instance = new AndroidInAppPurchaseManager();
	public List<string> asked = new List<string>();
	/// <summary>
	/// Only records the id: no store purchase dialog opens, as it would in the plug-in, and nothing
	/// is ever bought.
	/// </summary>
	public void purchase (string productId) { asked.Add(productId); }
}

public class IOSInAppPurchaseManager
{
	public static IOSInAppPurchaseManager instance = new IOSInAppPurchaseManager();
	public List<string> asked = new List<string>();
	public void buyProduct (string productId) { asked.Add(productId); }
	public void restorePurchases () { asked.Add("restore"); }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection
{
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	public static GooglePlayConnection instance = new GooglePlayConnection();
	public int connectRequests;
	/// <summary>
	/// Only counts the request: state stays STATE_DISCONNECTED, where the plug-in's connect starts
	/// a sign-in.
	/// </summary>
	public void connect () { connectRequests++; }
}

public class GooglePlayManager
{
	public static GooglePlayManager instance = new GooglePlayManager();
	public List<string> shown = new List<string>();
	public void ShowLeaderBoardById (string leaderboardId) { shown.Add(leaderboardId); }
}

public enum GCBoardTimeSpan { TODAY, WEEK, ALL_TIME }

public static class GameCenterManager
{
	public static List<string> shown = new List<string>();
	public static void showLeaderBoard (string leaderboardId, GCBoardTimeSpan timeSpan) { shown.Add(leaderboardId); }
}

public static class GoogleMobileAd
{
	public static int interstitialsShown;
	public static void ShowInterstitialAd () { interstitialsShown++; }
}
