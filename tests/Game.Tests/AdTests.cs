/*
 * Drives scenes through the Play harness and asserts on the log text, scene tree text and world
 * state that each command returns. The Noah counters are set inside the start callback, so each
 * game begins with its own number of failed connects, failed commits and rewards. ADHandler's
 * static mode and switch are read after frames have run.
 */
using NoahUnity;
using Xunit;

// The ad flow of ADHandler with the ad stand-in, the scrolling texture, and an unpaid purchase in the shop.
public class AdTests
{
	/// <summary>
	/// With the defaults, no connect or commit is set to fail and no reward is set.
	/// </summary>
	static void FreshAds(int failConnects = 0, int failCommits = 0, int rewards = 0)
	{
		Noah.FailConnectsForTest = failConnects;
		Noah.FailCommitsForTest = failCommits;
		Noah.RewardsForTest = rewards;
	}

	/// <summary>
	/// Counts lines that contain the text, not occurrences: two matches on one line count once, so
	/// "a x\nb x" searched for "x" gives 2.
	/// </summary>
	static int Count(string log, string line) { return log.Split('\n').Count(l => l.Contains(line)); }

	[Fact]
	public void BannerShowsOnTitleStopsOnTapAndComesBackAfterRestart()
	{
		var game = Play.Start("DALNORENLogoScene", () => FreshAds());
		Play.World.Handle("Registration", new Dictionary<string, string> { { "nickname", "ヒカル" }, { "inviter", "" } });
		string log = game.Command("until Title") + game.Command("frames 60");
		Assert.Contains("[Noah] connect: ok", log);
		Assert.Contains("[Noah] GUID 100001", log);
		Assert.Contains("[Noah] banner SIZE_FLUCT", log);
		// After the banner is shown, the flow waits on Title in banner_wait.
		Assert.Equal(adtask.banner_wait, ADHandler.ad_task_mode);

		log = game.Command("click Title GameTitle.OnTitleClick") + game.Command("until GameMain") + game.Command("frames 60");
		Assert.Contains("[Noah] banner closed", log);
		Assert.DoesNotContain("[Noah] banner SIZE_FLUCT", log);
		Assert.Equal(adtask.banner_stop, ADHandler.ad_task_mode);

		// Back from the home screen: Title again, and the ads start over.
		log = game.Command("click UI Root (2D)/Frame/Menu/BackButton GeneralTopBacker.OnBackButtonClick") + game.Command("until Title") + game.Command("frames 200");
		Assert.Contains("[Noah] connect: ok", log);
		Assert.Contains("[Noah] banner SIZE_FLUCT", log);
		Assert.Equal(adtask.banner_wait, ADHandler.ad_task_mode);
	}

	[Fact]
	public void FailedConnectsAndCommitsAreRetried()
	{
		// One failed connect is retried; four failed commits give up and go on to the GUID and the banner.
		var game = Play.Start("DALNORENLogoScene", () => FreshAds(1, 4, 1));
		string log = game.Command("until Title") + game.Command("frames 60");
		// With FreshAds(1, 4, 1), one failed connect is followed by one ok. Each of the four
		// commits logs -1 and never 1 or 2, yet the flow still reaches the reward view and the
		// banner.
		Assert.Equal(1, Count(log, "[Noah] connect: failed"));
		Assert.Equal(1, Count(log, "[Noah] connect: ok"));
		Assert.Equal(4, Count(log, "[Noah] commit: -1"));
		Assert.Equal(0, Count(log, "[Noah] commit: 1") + Count(log, "[Noah] commit: 2"));
		Assert.Contains("[Noah] reward view", log);
		Assert.Contains("[Noah] banner SIZE_FLUCT", log);

		// Five failed connects: the flow gives up, and Title's switch shows no banner.
		game = Play.Start("DALNORENLogoScene", () => FreshAds(5));
		log = game.Command("until Title") + game.Command("frames 300");
		Assert.Equal(5, Count(log, "[Noah] connect: failed"));
		// After five failures the mode ends at nop while banner_sw stays true, so the switch alone
		// brings no banner.
		Assert.Equal(adtask.nop, ADHandler.ad_task_mode);
		Assert.True(ADHandler.banner_sw);
		Assert.DoesNotContain("[Noah] banner SIZE_FLUCT", log);
		Assert.DoesNotContain("[Noah] commit", log);
	}

	[Fact]
	public void ScrollingTextureFollowsTime()
	{
		var game = Play.Start("Title");
		game.Command("add Title/Back AnimationScrollTexture Speed_X=0.5 Speed_Y=-2");
		game.Frames(90);
		Assert.Contains("Back [texture offset (", game.Command("tree Title"));
		var offset = UnityEngine.GameObject.Find("Title/Back").renderer.material.mainTextureOffset;
		Assert.True(UnityEngine.Time.time > 1.4f);
		// The offset is minus speed times time. Speed_X 0.5 gives -0.5·t and Speed_Y -2 gives 2·t,
		// so at t = 1.5 the offset is about (-0.75, 3.0). The y check has the wider tolerance.
		Assert.Equal(-0.5f * UnityEngine.Time.time, offset.x, 0.01f);
		Assert.Equal(2f * UnityEngine.Time.time, offset.y, 0.04f);
	}

	[Fact]
	public void UnpaidCoinPurchaseFailsInShop()
	{
		var game = StartTests.AtTitle("ヒカル");
		game.Frames(30);
		game.Command("click Title GameTitle.OnTitleClick");
		Assert.True(game.Until("GameMain"));
		game.Frames(60);
		// The side menu's handler reads which button UIButton.current is.
		game.Command("click UI Root (2D)/Frame/Menu/Menus/MenuButton3 GeneralTop.OnSideButtonClick");
		game.Frames(60);
		// The first shop item shows its price of 120 before it is tapped.
		Assert.Contains("Label [label \"[000000]￥120[-]\"]", game.Command("tree UI Root (2D)/Main/MainFrame/Shop(Clone)/Topbase/TopRight/item0"));
		string log = game.Command("click UI Root (2D)/Main/MainFrame/Shop(Clone)/Topbase/TopRight/item0 GeneralShop.OnClickCoin") + game.Command("frames 10");
		Assert.Contains("[PLPurchase] not paid: coin_1", log);
		Assert.Contains("Failed!! = coin_1", log);
		// After the failed purchase, no loading indicator is left active and the player's coin
		// count stays at 5.
		Assert.Equal(0, GeneralTop.Instance.LoadingIndicator.ActiveCount);
		Assert.Equal(5, (int)Play.World.Get("player")["coin"]);
	}
}
