/*
 * Walks the start of the game from the logo scene through Title, Registration, Handover and the
 * Prologue by sending text commands to the game object and waiting on scene changes with Until.
 * Registration state is read from the world's player record through Nickname, which stays null
 * until a nickname is posted. AtTitle is the shared start. Given a nickname, it registers the
 * player in the world before Title loads, and that changes where a tap on Title leads: to
 * GameMain, or through Loading to Quest while a march is under way. AtRegistration builds on
 * AtTitle for an unregistered player and taps through to the Registration scene.
 */
using Xunit;

public class StartTests
{
	/// <summary>
	/// Input and button paths of the registration scene. SubmitClick and HandoverClick also name
	/// the handler each tap is expected to reach.
	/// </summary>
	const string Name = "Registration/RegisterNew/Name/Input", Invite = "Registration/RegisterNew/Invite/Input", Submit = "Registration/RegisterNew/Submit";
	const string SubmitClick = "click " + Submit + " RegistrationScene.OnNicknameSubmit";
	const string Passcode = "Registration/Handover/Passcode/Input", HandoverClick = "click Registration/Handover/Submit RegistrationScene.OnHandoverClick";

	/// <summary>
	/// Null while the player has not registered. Several tests assert on that to prove that nothing
	/// was posted.
	/// </summary>
	static string Nickname { get { return (string)Play.World.Get("player")["nickname"]; } }

	/// <summary>From the logo to Title; a registered player gets a nickname first.</summary>
	public static Player.Game AtTitle(string nickname = null)
	{
		var game = Play.Start("DALNORENLogoScene");
		// The registration is posted straight to the world with an empty inviter, after the logo
		// scene has started and before Title loads.
		if (nickname != null) Play.World.Handle("Registration", new Dictionary<string, string> { { "nickname", nickname }, { "inviter", "" } });
		Assert.True(game.Until("Title"));
		return game;
	}

	static Player.Game AtRegistration()
	{
		var game = AtTitle();
		game.Frames(30);
		game.Command("click Title GameTitle.OnTitleClick");
		Assert.True(game.Until("Registration"));
		game.Frames(30);
		return game;
	}

	[Fact]
	public void LogoShowsThenTitleLoads()
	{
		var game = Play.Start("DALNORENLogoScene");
		// 200 frames for the logo to show, then another 200 for Title to take over.
		game.Frames(200);
		string tree = game.Command("tree");
		Assert.Contains("  Logo", tree);
		Assert.Contains("  LogoBack", tree);
		Assert.Equal(60, UnityEngine.Application.targetFrameRate);	// AppStart's, after ADHandler's 30
		game.Frames(200);
		Assert.Equal("Title", game.Command("scene").Trim());
	}

	[Fact]
	public void TitleShowsIdThenTapGoesToRegistration()
	{
		var game = AtTitle();
		game.Frames(30);
		string tree = game.Command("tree");
		// Title shows the id without the dot that Invitation adds.
		Assert.Contains("UserID [label \"ID:100001\"]", tree);
		Assert.Contains("Version [label \"Ver:1.0.29\"]", tree);
		Assert.Contains("b01_menu", tree);
		Assert.Contains("v01_titleCall", tree);
		Assert.True(ADHandler.banner_sw);
		game.Command("click Title GameTitle.OnTitleClick");
		// The tap first puts up a loading indicator under Title; only then does the scene change.
		Assert.Contains("  LoadingIndicator", game.Command("tree Title"));
		Assert.True(game.Until("Registration"));
	}

	[Fact]
	public void TitleLoadsShopForRegisteredAndResumesMarch()
	{
		// The shop table is reset and its product ids are blanked. The asserts after AtTitle
		// therefore prove that Title refilled them for a registered player.
		ShopMasterTable.initialized = false;
		for (int i = 0; i < ShopMasterTable.GetShopMasterLength(); i++) ShopMasterTable.SetProductID(i, string.Empty);
		var game = AtTitle("ヒカル");
		game.Frames(30);
		Assert.True(ShopMasterTable.initialized);
		// Entry 1 is coin_6, and the lookup by product id gives its price of 600.
		Assert.Equal("coin_6", ShopMasterTable.GetShopMaster(1).product_id);
		Assert.Equal(600, ShopMasterTable.GetShopMaster("coin_6").price);
		// The banner switch goes on only once billing's init has been waited for.
		Assert.True(GirlsMechPurchase.Instance.Initialized);
		Assert.True(ADHandler.banner_sw);
		game.Command("click Title GameTitle.OnTitleClick");
		Assert.True(game.Until("GameMain"));

		// A player in a march goes back to the quest through the Loading scene.
		game = AtTitle("ヒカル");
		// QuestStart puts the registered player into a march. The next tap on Title then passes
		// through Loading into Quest instead of GameMain.
		Play.World.Handle("QuestStart", new Dictionary<string, string> { { "quest", "1" }, { "supporter", "200001" }, { "deck", "0" } });
		game.Frames(30);
		game.Command("click Title GameTitle.OnTitleClick");
		Assert.True(game.Until("Loading"));
		Assert.True(game.Until("Quest"));
	}

	[Fact]
	public void RegistrationPostsNicknameThenPrologue()
	{
		var game = AtRegistration();
		Assert.Contains("Remark [label \"(8文字まで)\"]", game.Command("tree Registration"));
		// 11 characters are typed. The stored nickname keeps the first 8, as the Remark label
		// announces.
		game.Command("type " + Name + " ななしろヒカルです１２");
		// The inviter is given in the dotted form that Invitation shows, and registration still
		// succeeds.
		game.Command("type " + Invite + " 200.001");   // as Invitation shows it
		game.Command(SubmitClick);
		Assert.True(game.Until("Prologue"));
		Assert.Equal("ななしろヒカルで", Nickname);
	}

	[Fact]
	public void RegistrationRefusesEmptyNameAndWrongInviterOnce()
	{
		var game = AtRegistration();
		// An empty name leaves the submit button disabled, and a tap on it does nothing.
		Assert.Contains("Submit [button disabled]", game.Command("tree Registration"));
		// Lenient is raised only around this one command, whose miss is expected, and is lowered
		// right after.
		Play.Lenient++;
		Assert.Contains("the touch found nothing", game.Command(SubmitClick));
		Play.Lenient--;
		game.Frames(10);
		Assert.DoesNotContain("VeilDialogue", game.Command("tree Registration"));
		// No dialog and no nickname, so nothing reached the world.
		Assert.Null(Nickname);
		game.Command("type " + Name + " ヒカル");
		Assert.Contains("Submit [button enabled]", game.Command("tree Registration"));
		// Typing a blank again disables the button once more.
		game.Command("type " + Name + " ");
		Assert.Contains("Submit [button disabled]", game.Command("tree Registration"));

		// A wrong inviter id: a warning and no registration; the second tap during the request is ignored.
		game.Command("type " + Name + " ヒカル");
		game.Command("type " + Invite + " 999999");
		game.Command(SubmitClick);
		// The second tap comes while the first request is still open. A single Message line in the
		// tree shows that only one warning was made.
		game.Command(SubmitClick);
		game.Frames(10);
		string tree = game.Command("tree Registration");
		Assert.Contains("Message [sprite window_warning]", tree);
		Assert.Contains("Text [label \"招待ユーザのIDが正しくありません。\"]", tree);
		Assert.Single(tree.Split('\n'), l => l.Contains("Message"));
		// The wrong inviter keeps the scene on Registration and leaves the nickname unset.
		Assert.Equal("Registration", game.Command("scene").Trim());
		Assert.Null(Nickname);
		// OK closes it; a second tap there finds no object and makes none.
		game.Command("click Registration/VeilDialogue/Message/OK");
		game.Frames(1);
		Play.Lenient++;
		// The dialog is gone after one frame, so the repeated OK reports no object and creates
		// nothing.
		Assert.Contains("no object at", game.Command("click Registration/VeilDialogue/Message/OK"));
		Play.Lenient--;
		Assert.DoesNotContain("Message", game.Command("tree Registration"));
	}

	[Fact]
	public void HandoverWithPasscodeReturnsToTitle()
	{
		var game = AtRegistration();
		// Twelve digits that do not match the account's passcode.
		game.Command("type " + Passcode + " 111111111111");
		game.Command(HandoverClick);
		game.Frames(10);
		Assert.Contains("パスコードが間違っています", game.Command("tree Registration"));
		game.Command("click Registration/VeilDialogue/Message/OK");
		game.Frames(2);
		Assert.DoesNotContain("Message", game.Command("tree Registration"));

		// The right passcode drops the cached data of the old account (AppDefines, read by this screen).
		Assert.True(new AppDefines(false).Complete);
		// The right passcode is entered with its dashes.
		game.Command("type " + Passcode + " 1234-5678-9012");   // as the handover screen shows it
		game.Command(HandoverClick);
		game.Frames(10);
		Assert.Contains("データ引き継ぎ処理を行いました。", game.Command("tree Registration"));
		// AppDefines had completed before the handover and no longer does after it.
		Assert.False(new AppDefines(false).Complete);
		// The click output and the output of the next 10 frames are joined, because the GUID line
		// may appear in either.
		Assert.Contains("[Noah] GUID 100001", game.Command("click Registration/VeilDialogue/Message/OK") + game.Command("frames 10"));
		Assert.True(game.Until("Title"));
	}

	[Fact]
	public void ProloguePlaysThroughToGameMain()
	{
		var game = Play.Start("Prologue");
		var seen = new List<string>();
		var dim = new List<float>();   // the backdrop's brightness while the text window slides in
		// Up to 60 taps, each after 60 single frames, while the scene stays Prologue. During those
		// frames the backdrop's red channel is sampled whenever the text window sits below -213.
		for (int i = 0; i < 60 && game.Command("scene").Trim() == "Prologue"; i++)
		{
			for (int f = 0; f < 60; f++, game.Frames(1))
				if (PrologueScene.m_goWindow != null && PrologueScene.m_goWindow.activeSelf && PrologueScene.m_goWindow.transform.localPosition.y < -213f)
					dim.Add(PrologueScene.m_goBG.GetComponent<UI2DSprite>().color.r);
			seen.Add(game.Command("tree UI Root (2D)"));
			// The Mouse0 key advances the prologue text.
			game.Command("key Mouse0");
		}
		Assert.True(game.Until("GameMain"));
		Assert.NotEmpty(dim);
		// Every sample stays between half and full brightness.
		Assert.All(dim, r => Assert.InRange(r, 0.5f, 1f));
		Assert.Contains(seen, t => t.Contains("それは、機械仕掛けの操り人形。"));
		Assert.Contains(seen, t => t.Contains("Executives"));
		Assert.Contains(seen, t => t.Contains("留年回避の大チャンス！"));
	}
}
