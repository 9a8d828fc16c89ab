/*
 * Drives the menu controller's shop, store, leaderboard, ad, sound, link and screen-scaling paths
 * with xUnit facts, each building a scene through Build(). Tests set shared statics such as
 * Application.platform, GooglePlayConnection.state and Screen size themselves. Counters and
 * recorded lists are compared against values read earlier or at their latest entries rather than
 * assumed empty. Saved state is checked through the PlayerPrefs keys COINS, GEMS, POWERS, SOUND
 * and MUSIC.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	[Fact]
	public void StarShopSpendsCoinsForStars () {
		Build();
		// 2998 coins is not enough for pack 0, so only the no-coins popup opens.
		game.coins = 2998;
		ngui.BuyGems(0);
		Assert.True(ngui.popupNoCoins.activeSelf);
		Assert.False(ngui.popupBuyStar.activeSelf);
		game.coins = 6000;
		ngui.BuyGems(1);
		// 6000 minus the quoted 5,499 leaves the 501 saved below.
		Assert.Equal("Buy 2 Star for 5,499 coins?", ngui.popupBuyStarText.text);
		ngui.BuyStarWithCoins();
		Assert.Equal(501, PlayerPrefs.GetInt("COINS"));
		Assert.Equal(2, PlayerPrefs.GetInt("GEMS"));
		Assert.Equal("2", ngui.gemsStoreGemLabel.text);
		Assert.False(ngui.popupBuyStar.activeSelf);
		// With nothing pending it only closes.
		ngui.popupBuyStar.SetActive(true);
		ngui.BuyStarWithCoins();
		Assert.Equal(501, game.coins);
		Assert.False(ngui.popupBuyStar.activeSelf);
	}

	[Fact]
	public void PowerShopSpendsFiveHundredCoins () {
		Build();
		// 499 is one short of the 500 price.
		game.coins = 499;
		ngui.BuyPower(2);
		Assert.True(ngui.popupNoCoins.activeSelf);
		Assert.False(ngui.popupBuyPower.activeSelf);
		game.coins = 600;
		ngui.BuyPower(2);
		Assert.Equal("Buy 1 Slow for 500 coins?", ngui.popupBuyPowerText.text);
		Assert.True(ngui.popupBuyPower.activeSelf);
		ngui.BuyPowerWithCoins();
		Assert.Equal(100, PlayerPrefs.GetInt("COINS"));
		// Slow is power index 2, so the third of four saved counts becomes 1, and 600 minus 500
		// leaves 100 coins.
		Assert.Equal("0,0,1,0", PlayerPrefs.GetString("POWERS"));
		Assert.Equal("1", ngui.powerLabels[2].text);
		Assert.Equal("100", ngui.resultsCoinLabel.text);
		// The pending choice is reset to -1 once bought.
		Assert.Equal(-1, ngui.powerOrGemToBuy);
	}

	[Fact]
	public void StoreRequestsGoToBothStoresAndWaitOnlyOnPhones () {
		Build();
		ngui.BuyCoins(2);
		ngui.BuyRemoveAds();
		ngui.BuyRestore();
		// Restore reaches only the iOS manager, and the lists are read from their ends so earlier
		// entries don't matter.
		Assert.Equal(new[] { "coinpack3", "removeads" }, AndroidInAppPurchaseManager.instance.asked.GetRange(AndroidInAppPurchaseManager.instance.asked.Count - 2, 2));
		Assert.Equal(new[] { "coinpack3", "removeads", "restore" }, IOSInAppPurchaseManager.instance.asked.GetRange(IOSInAppPurchaseManager.instance.asked.Count - 3, 3));
		Assert.False(ngui.popupStoreWait.activeSelf);
		// Off a phone platform no wait popup opens, and asking grants no coins.
		Assert.Equal(0, game.coins);
		// On Android the same kind of request shows the wait popup.
		Application.platform = RuntimePlatform.Android;
		ngui.BuyCoins(0);
		Assert.True(ngui.popupStoreWait.activeSelf);
	}

	[Fact]
	public void LeaderboardsShowOrConnectByPlatform () {
		Build();
		ngui.OpenScores();
		Assert.True(ngui.scoresPopup.activeSelf);
		// The connect counter is shared, so it is compared against this starting count.
		int connects = GooglePlayConnection.instance.connectRequests;
		ngui.ShowScores();
		Assert.False(ngui.scoresPopup.activeSelf);
		// Off Android, ShowScores closes the popup and asks Google Play to connect once.
		Assert.Equal(connects + 1, GooglePlayConnection.instance.connectRequests);
		Application.platform = RuntimePlatform.Android;
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		ngui.ShowScores2();
		// State is reset at once so later code sees disconnected; ShowScores2 showed the level
		// board without another connect.
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		Assert.Equal("YOUR_LEVEL_LEADERBOARD_ID", GooglePlayManager.instance.shown[GooglePlayManager.instance.shown.Count - 1]);
		Assert.Equal(connects + 1, GooglePlayConnection.instance.connectRequests);
		Application.platform = RuntimePlatform.IPhonePlayer;
		// On iPhone the Game Center board is shown once boardReadyIOS is set.
		game.boardReadyIOS = true;
		ngui.ShowScores();
		Assert.Equal("galaxyblastiosleaderboard", GameCenterManager.shown[GameCenterManager.shown.Count - 1]);
	}

	[Fact]
	public void ResultsShowAnInterstitialEveryAdAmountAfterLevelOne () {
		Build();
		game.powersCount[1] = 4;
		int shown = GoogleMobileAd.interstitialsShown;
		game.currentLevel = 1;
		// At level 1, three results screens show no interstitial.
		for (int i = 0; i < 3; i++) ngui.ResultsScreen(false, new[] { true, false, false });
		Assert.Equal(shown, GoogleMobileAd.interstitialsShown);
		game.currentLevel = 2;
		// At level 2, the same three calls add exactly one.
		for (int i = 0; i < 3; i++) ngui.ResultsScreen(true, new[] { true, true, false });
		Assert.Equal(shown + 1, GoogleMobileAd.interstitialsShown);
		Assert.True(ngui.resultsMenuWin.activeSelf);
		Assert.False(ngui.resultsMenuLoose.activeSelf);
		// Stars follow the bool array: two trues light indexes 0 and 1 but not 2.
		Assert.True(ngui.resultsMenuStars[1].activeSelf);
		Assert.False(ngui.resultsMenuStars[2].activeSelf);
		Assert.Equal("4", ngui.powerLabels[1].text);
		game.showAds = false;
		ngui.ResultsScreen(true, new[] { true, true, true });
		// adSkipped reads 6 after the seven results calls in this test.
		Assert.Equal(6, game.adSkipped);
	}

	[Fact]
	public void SoundAndMusicToggleAndAreSaved () {
		Build();
		SoundManager.Play(SoundManager.Sounds.Button);
		// OnClick on the music button turns music off, mutes its source and swaps to the off
		// sprite.
		s.music.SendMessage("OnClick");
		Assert.False(SoundManager.isMusic);
		Assert.True(s.sound.music.mute);
		Assert.False(s.music.onSprite.activeSelf);
		Assert.True(s.music.offSprite.activeSelf);
		var button = new GameObject("sound button");
		var sprite = button.AddComponent<SpriteRenderer>();
		// Handler 13 turns sound off and greys the sprite, so the Damage play is not added to the
		// recorded list.
		s.gui.ButtonHandler(13, button);
		Assert.Equal(Color.gray, sprite.color);
		SoundManager.Play(SoundManager.Sounds.Damage);
		Assert.Equal(new[] { "Button", "Button", "Button" }, s.sound.source.played);
		// Handler 14 restores white; saved SOUND stays 0 and MUSIC 1.
		s.gui.ButtonHandler(14, button);
		Assert.Equal(Color.white, sprite.color);
		Assert.Equal(0, PlayerPrefs.GetInt("SOUND"));
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC"));
		// A new scene loads the saved settings.
		Host.Clear();
		Build();
		Assert.False(SoundManager.isSound);
	}

	[Fact]
	public void LinksAndPopups () {
		Build();
		int opened = Application.openedURLs.Count;
		// Handler 2 opens the app profile link, then the web page.
		s.gui.ButtonHandler(2);
		Assert.Equal(new[] { "fb://profile/000000000000000", "http://www.facebook.com/exampleStudio" }, Application.openedURLs.GetRange(opened, 2));
		ngui.MoreLink();
		// Off Android MoreLink opens nothing.
		Assert.Equal(opened + 2, Application.openedURLs.Count);
		Application.platform = RuntimePlatform.Android;
		ngui.MoreLink();
		Assert.StartsWith("https://play.google.com", Application.openedURLs[opened + 2]);
		ngui.OpenPopUp(ngui.coinShop);
		Assert.True(ngui.coinShop.activeSelf);
		ngui.ClosePopUp(ngui.coinShop);
		Assert.False(ngui.coinShop.activeSelf);
	}

	[Fact]
	public void ScreenScalesOffThreeByTwoAndCountsFrames () {
		Screen.width = 720;
		Screen.height = 1280;
		Build();
		Screen.width = 960;
		Screen.height = 640;
		Assert.Equal(0.375f, s.screen.transform.localScale.x, 3);
		// GetPos(4).x is six times the 0.375 scale, 2.25.
		Assert.Equal(6 * 0.375f, GameScreen.GetPos(4).x, 3);
		Time.timeScale = 0.5f;
		// With timeScale at 0.5, 1.1 seconds of play still gives a 60.00 label, shown to two
		// decimals.
		s.Play(1.1f);
		Assert.Equal("60.00", s.fps.label.text);
	}
}
