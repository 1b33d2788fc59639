/*
 * Drives the scripts inside the stub engine: each test builds a scene through Program, plays
 * frames with Host, clicks at screen points and checks images, PlayerPrefs and the static flags.
 * The constructor first loads an empty level and resets the statics that outlive a test. Billing
 * answers are fed through GoogleIABManager's test methods and arrive only in a later frame.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ScriptTests
{
	const string NoAdsSku = "com.calvivia.archery3dpro.noads";

	public ScriptTests() => NewScene();

	static void NewScene()
	{
		// The load takes effect at the end of this frame: the old objects leave the scene and get
		// OnDestroy before the prefs and flags are reset.
		Application.LoadLevelAsync("test");
		Host.PlayFrame();
		PlayerPrefs.DeleteAll();
		WebViewTest.ismoreGamesShowing = false;
		GameController.gamePaused = true;
	}

	/// <summary>
	/// Input.down lasts one frame, so the click is seen only in the first of the played frames.
	/// </summary>
	static void Click(float x, float y, float seconds)
	{
		Host.Click(x, y);
		Host.Play(seconds);
	}

	[Fact]
	public void BeepPlaysOnceUntilStopped()
	{
		Program.Game();
		Host.PlayFrame();
		var source = beepcontrol.obj.audio;
		beepcontrol.obj.startBeepSound();
		Assert.Same(beepcontrol.obj.beepsound, source.clip);
		Assert.True(source.isPlaying);
		source.Stop(); // the sound has ended by itself
		beepcontrol.obj.startBeepSound();
		// A second start without a stop is expected to stay silent; only after stopBeepSound does
		// start play again.
		Assert.False(source.isPlaying);
		beepcontrol.obj.stopBeepSound();
		beepcontrol.obj.startBeepSound();
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void RopeJarSwingsFromSideToSide()
	{
		Program.Game();
		Host.PlayFrame();
		// Each one-second step is 50 frames, and the jar is expected at exactly -80, 80, -80 at
		// those boundaries.
		foreach (float x in new float[] { -80, 80, -80 })
		{
			Host.Play(1);
			Assert.Equal(x, GameObject.Find("ropejar").transform.eulerAngles.x);
		}
	}

	/// <summary>
	/// Find returns null for a hidden image, so this throws once either image is deactivated.
	/// </summary>
	static float[] Alphas() => new[] { "bonus_popup", "lc_bg_black" }.Select(name => GameObject.Find(name).guiTexture.color.a).ToArray();

	[Fact]
	public void BonusPopupStartsTheGameWhenDismissed()
	{
		Program.Game();
		Host.Play(1.2f);
		Assert.Equal(new Rect(0, 0, 640, 432), GameObject.Find("bonus_popup").guiTexture.pixelInset);
		Assert.Equal(new Rect(0, 0, 800, 480), GameObject.Find("lc_bg_black").guiTexture.pixelInset);
		Assert.Equal(new[] { 0.6f, 0.5f }, Alphas());
		// While the more-games view is flagged as showing, a click must change nothing.
		WebViewTest.ismoreGamesShowing = true;
		Click(400, 240, 1);
		Assert.True(GameController.gamePaused);
		Assert.Equal(new[] { 0.6f, 0.5f }, Alphas());

		WebViewTest.ismoreGamesShowing = false;
		GameController.timer = 5;
		// Time.time is 2.2 here (1 frame + 60 + 50), so now is 2, the whole seconds expected in
		// startTime after dismissal.
		int now = (int)Time.time;
		Click(400, 240, 1);
		Assert.Equal(new[] { 0f, 0f }, Alphas());
		Assert.False(GameController.gamePaused);
		Assert.Equal(0, GameController.timer);
		Assert.Equal(now, GameController.startTime);
		// A later click on the dismissed popup must not unpause the game again.
		GameController.gamePaused = true;
		Click(400, 240, 1);
		Assert.True(GameController.gamePaused);
	}

	[Fact]
	public void BonusPopupDismissedWhileFadingInStaysFadedOut()
	{
		Program.Game();
		// Dismissed 0.2 s into the fade-in, both images must still end fully transparent.
		Host.Play(0.2f);
		Click(400, 240, 1.5f);
		Assert.Equal(new[] { 0f, 0f }, Alphas());
	}

	// Find sees active objects only.
	static bool[] Store()
	{
		Program.Store();
		// 0.1 s is five frames, enough for Start and the first updates.
		Host.Play(0.1f);
		return BuyButtonsShown();
	}

	static bool[] BuyButtonsShown()
	{
		return new[] { "buyNoAds", "buyAllBows", "buyAllBowsLevels" }.Select(name => GameObject.Find(name) != null).ToArray();
	}

	[Fact]
	public void StoreHidesWhatIsUnlocked()
	{
		PlayerPrefs.SetString(gameEnum.NoAds, "true");
		PlayerPrefs.SetInt("archerylocks", 15);
		for (int i = 2; i <= 6; i++) PlayerPrefs.SetInt("bow" + i + "buy", 1);
		Assert.Equal(new[] { false, false, false }, Store());
		// NewScene clears all prefs, so the second store sees only archerylocks 12, and no-ads and
		// all-bows-and-levels are expected shown, all-bows hidden.
		NewScene();
		PlayerPrefs.SetInt("archerylocks", 12);
		Assert.Equal(new[] { true, false, true }, Store());
	}

	[Fact]
	public void UnpaidPurchaseFailsAndCanBeAskedAgain()
	{
		Store();
		var failures = new List<string>();
		int inventories = 0;
		GoogleIABManager.purchaseFailedEvent += failures.Add;
		GoogleIABManager.queryInventorySucceededEvent += (purchases, skus) => inventories++;
		WebViewTest.ismoreGamesShowing = true;
		// The point 200,100 is expected to hit the no-ads button, since the failure must name
		// NoAdsSku.
		Click(200, 100, 0.1f);
		Assert.Empty(failures);

		WebViewTest.ismoreGamesShowing = false;
		Click(200, 100, 0.1f);
		Assert.Contains(NoAdsSku, Assert.Single(failures));
		// Exactly one inventory answer is expected to arrive after the handlers are attached.
		Assert.Equal(1, inventories);
		Assert.True(BuyButtonsShown()[0]);
		Click(200, 100, 0.1f);
		Assert.Equal(2, failures.Count);
	}

	[Fact]
	public void PaidPurchaseUnlocksBowsAndLevels()
	{
		Store();
		// The purchase answer is queued and delivered in a later frame's Update, hence the 0.1 s
		// of play.
		GoogleIABManager.deliverPurchase("com.calvivia.archery3dpro.unlockallbowsandlevels");
		Host.Play(0.1f);
		Assert.Equal(15, PlayerPrefs.GetInt("archerylocks"));
		Assert.All(Enumerable.Range(2, 5), i => Assert.Equal(1, PlayerPrefs.GetInt("bow" + i + "buy")));
		Assert.False(BuyButtonsShown()[2]);
	}

	[Fact]
	public void RestoredNoAdsHidesItsButton()
	{
		Store();
		GoogleIABManager.deliverInventory(NoAdsSku);
		Host.Play(0.1f);
		Assert.Equal("true", PlayerPrefs.GetString(gameEnum.NoAds));
		Assert.Equal(new[] { false, true, true }, BuyButtonsShown());
	}

	[Fact]
	public void HomeLoadsTheMenuAndLeavesBilling()
	{
		Store();
		// 0.02 s is one frame: the home click and the level load both happen within it.
		Click(350, 30, 0.02f);
		Assert.Equal("menupage", Application.loadedLevelName);
		// A new billing manager after the scene change; a purchase delivered now must leave NoAds
		// unset, which reads as "".
		GoogleIAB.init("");
		GoogleIABManager.deliverPurchase(NoAdsSku);
		Host.Play(0.1f);
		Assert.Equal("", PlayerPrefs.GetString(gameEnum.NoAds));
	}
}
