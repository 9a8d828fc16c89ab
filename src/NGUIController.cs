/*
 * Drives the menu flow and the coin shop: it moves between play, results, home and level select,
 * spends coins on powers and stars through a confirm popup, and starts store purchases and
 * leaderboards. Game state lives in GameController.instance, which it reads and writes directly
 * and saves through PlayerPrefs. Purchases follow a fixed order: BuyPower or BuyGems stores the
 * choice in powerOrGemToBuy and opens a popup, then BuyPowerWithCoins or BuyStarWithCoins spends
 * it and resets the field to -1. The background sits at z 20 while playing and at 5.1 behind
 * menus.
 */
using UnityEngine;

public class NGUIController : MonoBehaviour {

	public static NGUIController instance;

	public GameObject menuBg;
	public GameObject mainMenu;
	public GameObject inGameMenu;

	public GameObject levelsMenu;
	public UIScrollBar levelsMenuScroller;

	public GameObject resultsMenu;
	public GameObject resultsMenuWin;
	public GameObject resultsMenuLoose;
	public GameObject[] resultsMenuStars;
	public Animator anim;

	public GameObject gemShop;
	public GameObject coinShop;

	public GameObject popupNoGems;
	public GameObject popupNoCoins;

	public GameObject popupBuyPower;
	public UILabel popupBuyPowerText;
	public GameObject popupBuyStar;
	public UILabel popupBuyStarText;
	public GameObject popupContinue;
	public GameObject popupStoreWait;
	public GameObject scoresPopup;

	public UIButton buttonBuyAds;
	public UIButton buttonBuyIOSAds;
	public UIButton buttonRestoreAds;

	public bool isBuyingPower;

	public UILabel[] powerLabels;
	public UILabel mainMenuCoinLabel;
	public UILabel mainMenuGemLabel;
	public UILabel mainMenuScoreLabel;
	public UILabel resultsCoinLabel;
	public UILabel coinsStoreCoinLabel;
	public UILabel gemsStoreCoinLabel;
	public UILabel gemsStoreGemLabel;
	public UILabel[] coinPriceLabels;

	public GameObject buyAdsButton;

	//gems to unlock levels
	int[] gemsToUnlock = {0,5, 15, 30, 40, 60, 80, 95, 110, 125};

	/// <summary>
	/// Pending choice shared by both purchase flows: a power index from 0 to 3 or a gemPrices index
	/// from 0 to 5, and -1 when nothing is pending.
	/// </summary>
	public int powerOrGemToBuy = -1;

	/// <summary>
	/// gemPrices and gems are parallel arrays: entry 2 costs 12499 coins and grants 5 stars, which
	/// matches the texts built in BuyGems.
	/// </summary>
	public int[] gemPrices = {2999, 5499, 12499, 22499, 39999, 49999};
	public int[] gems = {1, 2, 5, 10, 20, 25};

	// Use this for initialization
	void Start () {
		if(instance ==null){
			instance = this;
		}
		mainMenuCoinLabel.text = GameController.instance.coins.ToString();
		mainMenuScoreLabel.text = "HighScore: "+GameController.instance.maxHighScore+" m";
		mainMenuGemLabel.text = GameController.instance.gemsCount.ToString();

		// iPhone gets separate buy and restore buttons; every other platform shows the single
		// buy-ads button.
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			buttonBuyIOSAds.gameObject.SetActive(true);
			buttonRestoreAds.gameObject.SetActive(true);
			buttonBuyAds.gameObject.SetActive(false);
		}
		else{
			buttonBuyIOSAds.gameObject.SetActive(false);
			buttonRestoreAds.gameObject.SetActive(false);
			buttonBuyAds.gameObject.SetActive(true);
		}
	}

	public void MoreLink () {
		// Only Android and iPhone open a store page; on other platforms nothing happens.
		if(Application.platform == RuntimePlatform.Android){
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.garrotor.galaxyblast");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
			Application.OpenURL("http://apple.co/1HXkb6d");
		}
	}

	public void OpenScores () {
		if(scoresPopup.activeSelf){
			scoresPopup.SetActive(false);
		}
		else{
			scoresPopup.SetActive(true);
		}
	}

	public void ShowScores () {
		scoresPopup.SetActive(false);
		// Every case other than Android with a live connection falls through to connect, including
		// iPhone; the iOS board is then shown separately when boardReadyIOS is set.
		if((Application.platform == RuntimePlatform.Android)&&(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)){
			GooglePlayManager.instance.ShowLeaderBoardById("YOUR_COINS_LEADERBOARD_ID");
		}
		else{
			GooglePlayConnection.instance.connect();
		}

		if((Application.platform == RuntimePlatform.IPhonePlayer)&&(GameController.instance.boardReadyIOS)){
			GameCenterManager.showLeaderBoard("galaxyblastiosleaderboard", GCBoardTimeSpan.ALL_TIME);
		}
	}
	/// <summary>
	/// Follows the same flow as ShowScores, using the level leaderboard.
	/// </summary>
	public void ShowScores2 () {
		scoresPopup.SetActive(false);
		if((Application.platform == RuntimePlatform.Android)&&(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)){
			GooglePlayManager.instance.ShowLeaderBoardById("YOUR_LEVEL_LEADERBOARD_ID");
			
		}
		else{
			GooglePlayConnection.instance.connect();
		}
		
		if((Application.platform == RuntimePlatform.IPhonePlayer)&&(GameController.instance.boardReadyIOS)){
			GameCenterManager.showLeaderBoard("HighestLevelLeaderboardID", GCBoardTimeSpan.ALL_TIME);
		}

	}

	public void StartArcade () {
		StartPlay(-1);
	}


	/// <summary>
	/// mode -1 starts arcade from the main menu and sets up level -1 here. Any other mode only
	/// hides the level menu and leaves level setup to the caller, as LevelSelectButton.OnClick does
	/// right after.
	/// </summary>
	public void StartPlay (int mode) {
		GameController.instance.backGround.transform.localPosition = new Vector3(0,0,20);
		inGameMenu.SetActive(true);
		if(mode==-1){
			mainMenu.SetActive(false);
			GameController.instance.SetupNewLevel(-1,false);
		}
		else{
			levelsMenu.SetActive(false);
		}
	}
	/// <summary>
	/// achieves needs at least three entries, one per result star.
	/// </summary>
	public void ResultsScreen (bool won, bool[] achieves) {
		if(GameController.instance.showAds){
			GameController.instance.adSkipped++;

			// With ads on, an interstitial shows on every adAmount-th results screen, except for
			// levels 0 and 1; e.g. with an adAmount of 3, it shows on the 3rd, 6th and 9th
			// screens.
			if(GameController.instance.adSkipped%AdController.adAmount==0 && GameController.instance.currentLevel!=0 && GameController.instance.currentLevel!=1){
				GoogleMobileAd.ShowInterstitialAd();
			}
		}
		resultsMenu.SetActive(true);
		GameController.instance.backGround.transform.localPosition = new Vector3(0,0,5.1f);
		inGameMenu.SetActive(false);
		powerLabels[0].text = GameController.instance.powersCount[0].ToString();
		powerLabels[1].text = GameController.instance.powersCount[1].ToString();
		powerLabels[2].text = GameController.instance.powersCount[2].ToString();
		powerLabels[3].text = GameController.instance.powersCount[3].ToString();
		if(won){
			resultsMenuWin.SetActive(true);
			resultsMenuLoose.SetActive(false);
		}
		else{
			resultsMenuWin.SetActive(false);
			resultsMenuLoose.SetActive(true);
		}
		resultsMenuStars[0].SetActive(achieves[0]);
		resultsMenuStars[1].SetActive(achieves[1]);
		resultsMenuStars[2].SetActive(achieves[2]);
	}

	/// <summary>
	/// Ends the run: it marks GameOver, hides both player pads and the laser arc, and has
	/// GameController clear the level before the main menu returns.
	/// </summary>
	public void HomeScreen () {
		GameController.instance.state = GameController.GameStates.GameOver;
		GameController.instance.playerPads[0].SetActive(false);
		GameController.instance.playerPads[1].SetActive(false);
		GameController.instance.laserArc.gameObject.SetActive(false);
		GameController.instance.CleanupLevel();
		GameController.instance.backGround.transform.localPosition = new Vector3(0,0,5.1f);
		inGameMenu.SetActive(false);
		mainMenu.SetActive(true);
	}
	public void ResultsNextLevel () {
		SoundManager.Play(SoundManager.Sounds.Button);
		// t is the next level index; an index of 50 or more sends the player to the level menu
		// instead.
		int t = GameController.instance.currentLevel+1;
		if(t>=50){
			levelsMenu.SetActive(true);
			resultsMenu.SetActive(false);
		}
		else{
			// Levels come in groups of five, and t becomes the group index into gemsToUnlock. E.g.
			// after level 12, t = 13 / 5 = 2, which needs 15 stars. Because t is below 50, the
			// index stays within the ten entries.
			t /= 5;
			print("Phase is.....    "+t);
			if(gemsToUnlock[t]<=GameController.instance.gemsCount){
				GameController.instance.backGround.transform.localPosition = new Vector3(0,0,20);
				resultsMenu.SetActive(false);
				inGameMenu.SetActive(true);
				GameController.instance.SetupNewLevel(GameController.instance.currentLevel+1,false);
			}
			else{
				resultsMenu.SetActive(false);
				levelsMenu.SetActive(true);
				// When the player is short of stars, the level menu scrolls to that group at 0.1
				// per group (e.g. 0.2 for group 2), and the no-stars popup opens.
				levelsMenuScroller.value = t*0.1f;
				popupNoGems.SetActive(true);
			}
		}
	}
	public void ResultsRetryLevel () {
		SoundManager.Play(SoundManager.Sounds.Button);
		GameController.instance.backGround.transform.localPosition = new Vector3(0,0,20);
		resultsMenu.SetActive(false);
		inGameMenu.SetActive(true);
		GameController.instance.SetupNewLevel(GameController.instance.currentLevel,false);
	}

	public void BuyPowerWithCoins () {
		SoundManager.Play(SoundManager.Sounds.Button);
		// -1 means no choice is pending, so the popup just closes without spending.
		if(powerOrGemToBuy<0){
			popupBuyPower.SetActive(false);
			return;
		}
		// The flat 500-coin price is deducted here; the coin check was done earlier in BuyPower.
		GameController.instance.coins -= 500;
		// Coins and powers are saved right away under COINS and POWERS, so the spend survives a
		// restart.
		PlayerPrefs.SetInt("COINS", GameController.instance.coins);
		GameController.instance.powersCount[powerOrGemToBuy]++;
		PlayerPrefsX.SetIntArray("POWERS",GameController.instance.powersCount);
		powerLabels[powerOrGemToBuy].text = GameController.instance.powersCount[powerOrGemToBuy].ToString();
		// The reset means a second confirm click hits the -1 branch and buys nothing.
		powerOrGemToBuy = -1;
		resultsCoinLabel.text = GameController.instance.coins.ToString();
		popupBuyPower.SetActive(false);
	}

	public void BuyStarWithCoins () {
		SoundManager.Play(SoundManager.Sounds.Button);
		if(powerOrGemToBuy<0){
			popupBuyStar.SetActive(false);
			return;
		}
		// Deducts gemPrices and adds gems for the same index, e.g. index 0 costs 2999 coins and
		// adds 1 star, then saves both totals.
		GameController.instance.coins -= gemPrices[powerOrGemToBuy];
		PlayerPrefs.SetInt("COINS", GameController.instance.coins);
		GameController.instance.gemsCount += gems[powerOrGemToBuy];
		PlayerPrefs.SetInt("GEMS", GameController.instance.gemsCount);
		powerOrGemToBuy = -1;
		gemsStoreCoinLabel.text = GameController.instance.coins.ToString();
		gemsStoreGemLabel.text = GameController.instance.gemsCount.ToString();
		popupBuyStar.SetActive(false);
	}

	public void ClosePopUp (GameObject g) {
		g.SetActive(false);
	}
	public void OpenPopUp (GameObject g) {
		SoundManager.Play(SoundManager.Sounds.Button);
		g.SetActive(true);
	}

	public void BuyPower (int id) {
		SoundManager.Play(SoundManager.Sounds.Button);
		// A power costs a flat 500 coins, spent in BuyPowerWithCoins.
		if(GameController.instance.coins<500){
			instance.popupNoCoins.SetActive(true);
		}
		else{
			// names is indexed by power id, so id must be 0 to 3, the same range as powersCount
			// and powerLabels.
			string[] names = {"Coin Magnet", "Shoot", "Slow", "Shield"};
			instance.powerOrGemToBuy = id;
			instance.popupBuyPowerText.text = "Buy 1 "+names[id]+" for 500 coins?";
			instance.popupBuyPower.SetActive(true);
		}
	}

	public void BuyGems (int id) {
		SoundManager.Play(SoundManager.Sounds.Button);
		// The price is checked before the popup opens; the actual spend happens in
		// BuyStarWithCoins.
		if(GameController.instance.coins<gemPrices[id]){
			instance.popupNoCoins.SetActive(true);
		}
		else{
			string text = string.Empty;
			if(id==0){
				text = "Buy 1 Star for 2,999 coins?";
			}
			else if(id==1){
				text = "Buy 2 Star for 5,499 coins?";
			}
			else if(id==2){
				text = "Buy 5 Star for 12,499 coins?";
			}
			else if(id==3){
				text = "Buy 10 Star for 22,499 coins?";
			}
			else if(id==4){
				text = "Buy 20 Star for 39,999 coins?";
			}
			else if(id==5){
				text = "Buy 25 Star for 49,999 coins?";
			}
			instance.powerOrGemToBuy = id;
			instance.popupBuyStarText.text = text;
			instance.popupBuyStar.SetActive(true);
		}
	}

	public void BuyCoins (int id) {
		SoundManager.Play(SoundManager.Sounds.Button);
		// Pack ids are indexed by id, from 0 to 5.
		string[] productIds = {"coinpack1", "coinpack2", "coinpack3", "coinpack4", "coinpack5", "coinpack6"};

		// Both store managers get the request whatever the platform; the wait popup opens only on
		// Android and iPhone.
		AndroidInAppPurchaseManager.instance.purchase(productIds[id]);
		IOSInAppPurchaseManager.instance.buyProduct (productIds[id]);

		if((Application.platform == RuntimePlatform.Android)||(Application.platform == RuntimePlatform.IPhonePlayer)){
			popupStoreWait.SetActive(true);
		}
	}

	public void BuyRemoveAds () {
		AndroidInAppPurchaseManager.instance.purchase("removeads");
		IOSInAppPurchaseManager.instance.buyProduct ("removeads");

		if((Application.platform == RuntimePlatform.Android)||(Application.platform == RuntimePlatform.IPhonePlayer)){
			popupStoreWait.SetActive(true);
		}
	}
	public void BuyRestore () {
		// Restoring goes through the iOS manager only; the wait popup opens on both Android and
		// iPhone.
		IOSInAppPurchaseManager.instance.restorePurchases ();
		if((Application.platform == RuntimePlatform.Android)||(Application.platform == RuntimePlatform.IPhonePlayer)){
			popupStoreWait.SetActive(true);
		}
	}
}
