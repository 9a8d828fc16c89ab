/*
 * Checks the main menu: saved coins, stars and high score appear on its labels, and
 * Application.platform picks between the Android ad purchase button and the iOS purchase and
 * restore buttons.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuShowsSavedProgress () {
		PlayerPrefs.SetInt("COINS", 1200);
		PlayerPrefs.SetInt("GEMS", 7);
		PlayerPrefs.SetInt("HIGHSCORE", 340);
		s = Scene.Build();
		// The label scripts show them as the menu is enabled, before NGUIController.Start.
		Assert.Equal(new[] { "1200", "7", "HighScore: 340 m" }, new[] { ngui.mainMenuCoinLabel.text, ngui.mainMenuGemLabel.text, ngui.mainMenuScoreLabel.text });
		// Emptied so the first frame can be seen writing the coin count again.
		ngui.mainMenuCoinLabel.text = "";
		Host.Frame();
		Assert.Equal("1200", ngui.mainMenuCoinLabel.text);
		Assert.True(ngui.buttonBuyAds.gameObject.activeSelf);
		Assert.False(ngui.buttonBuyIOSAds.gameObject.activeSelf);
		Assert.False(ngui.buttonRestoreAds.gameObject.activeSelf);
	}

	[Fact]
	public void IPhoneShowsTheIOSButtons () {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Build();
		Assert.False(ngui.buttonBuyAds.gameObject.activeSelf);
		Assert.True(ngui.buttonBuyIOSAds.gameObject.activeSelf);
		Assert.True(ngui.buttonRestoreAds.gameObject.activeSelf);
	}
}
