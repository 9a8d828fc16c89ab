/// <summary>
/// adAmount is how many results come between two interstitial ads.
/// </summary>
public class AdController {
	public static int adAmount = 3;
}
