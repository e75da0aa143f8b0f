/*
 * Drives the shop and the lottery from Home. AtHome registers a player, taps the title and waits
 * for GameMain. Side opens a room from the side menu, and DrawOne carries one purchase through
 * LotteryReady into the Lottery scene. Saved reads the player record the server world holds, so
 * tests check coins, stamina and garage space after each step. In these tests a purchase is paid
 * only after ApproveNextPurchaseForTest with Play.World.AcceptPurchases on; otherwise the click
 * prints "not paid". Confirmations and warnings appear on the veil and are dismissed through
 * Message/OK.
 */
using System.Text.Json.Nodes;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Paths of the main frame, of the shop room and of the lottery's ready room.
	/// </summary>
	const string Main = "UI Root (2D)/Main/MainFrame", Shop = Main + "/Shop(Clone)", Ready = Main + "/LotteryReady(Clone)";
	/// <summary>
	/// Coin is the label showing the player's coin count in the status frame.
	/// </summary>
	const string Veil = "UI Root (2D)/TopVeil", Coin = "UI Root (2D)/Frame/Status/Params/FourParams/Coin";

	// What the server kept of the player.
	static JsonNode Saved { get { return Play.World.Get("player"); } }

	/// <summary>A registered player taps the title screen and reaches Home.</summary>
	static Player.Game AtHome(Action setup = null)
	{
		var game = Play.Start("Title");
		Play.World.Handle("Registration", new Dictionary<string, string> { { "nickname", "Tester" } });
		// setup runs after Registration, so it acts on the registered player before Home loads.
		if (setup != null) setup();
		game.Frames(30);
		game.Command("click Title GameTitle.OnTitleClick");
		Assert.True(game.Until("GameMain"));
		// The 120 frames let Home finish loading after the scene change.
		game.Frames(120);
		return game;
	}

	/// <summary>
	/// Presses side-menu button n and returns the main frame's tree. These tests use 1 for the
	/// garage, 3 for the shop and 4 for the lottery.
	/// </summary>
	static string Side(Player.Game game, int button)
	{
		game.Command("click UI Root (2D)/Frame/Menu/Menus/MenuButton" + button + " GeneralTop.OnSideButtonClick");
		game.Frames(120);
		return game.Command("tree " + Main);
	}

	static string Tap(Player.Game game, int frames)
	{
		// Presses the mouse button as a tap on the Lottery scene, then returns the whole tree
		// after the given frames.
		game.Command("key Mouse0");
		game.Frames(frames);
		return game.Command("tree");
	}

	// One draw from LotteryTop's lottery n through the Lottery scene: what its first tap shows.
	static string DrawOne(Player.Game game, int n, string buy)
	{
		Side(game, 4);
		game.Command("click " + Main + "/LotteryTop(Clone)/lot" + n + " GeneralLotteryTop.OnclickLot" + n);
		game.Frames(60);
		game.Command("click " + Ready + "/formRight/" + buy + " GeneralLotteryReady.Click" + buy);
		// Waits for the Lottery scene. The first tap comes 5 frames after it loads.
		Assert.True(game.Until("Lottery"));
		game.Frames(5);
		return Tap(game, 400);
	}

	[Fact]
	public void ShopListsCoinsRefusesUnpaidPurchaseAndUsesCoins()
	{
		var game = AtHome();
		NoahUnity.Noah.Instance.Connect("", "");	// the ad SDK is connected, as after the logo
		string shop = Side(game, 3);
		Assert.Contains("Label [label \"[000000]6個[-]\"]", shop);
		Assert.Contains("Label [label \"[000000]￥9,800[-]\"]", shop);
		Assert.Contains("Label [label \"[FEEE01]28[-][FFFFFF]個", shop);
		Assert.Contains("offerBt [button enabled]", shop);
		Assert.Contains("syouhiBt1 [button enabled]", shop);
		Assert.Contains("syouhiBt3 [button disabled]", shop);	// stamina is full

		// The store answers unpaid: nothing is posted and no coin is added.
		Assert.Contains("[PLPurchase] not paid: coin_6", game.Command("click " + Shop + "/Topbase/TopRight/item1 GeneralShop.OnClickCoin"));
		game.Frames(30);
		Assert.Contains("Coin [label \"5\"]", game.Command("tree " + Coin));
		// The count stays at 5 on screen and on the server.
		Assert.Equal(5, (int)Saved["coin"]);

		game.Command("click " + Shop + "/Syouhibase/koumoku1/syouhiBt1 GeneralShop.OnClickGarage");
		Assert.Contains("ガレージx5の拡張を行います", game.Command("tree " + Veil));
		game.Command("click " + Veil + "/Message/OK");
		game.Frames(30);
		Assert.Contains("拡張を行いました！", game.Command("tree " + Veil));
		Assert.Equal(55, (int)Saved["garage_space"]);
		// One garage expansion costs one coin: 5 − 1 = 4, and space grows by 5 to 55.
		Assert.Equal(4, (int)Saved["coin"]);
		game.Command("click " + Veil + "/Message/OK");

		game.Command("click " + Shop + "/Topbase/agreementBt GeneralShop.agreement_OnClick");
		Assert.Contains("特定商取引法に基づく表記", game.Command("tree " + Veil + "/TermsWindow"));
		// The offer wall's log line shows it opened.
		Assert.Contains("[Noah] offer wall for", game.Command("click " + Shop + "/Topbase/offerBt GeneralShop.offer_OnClick"));
	}

	// A quest started and given up spends 5 stamina (as the server's own API does it).
	static void SpendStamina()
	{
		// QuestStart returns the march, and the giveup update ends it; the stamina stays spent.
		var march = Play.World.Handle("QuestStart", new Dictionary<string, string> { { "quest", "1" }, { "deck", "0" } })["march"];
		Play.World.Handle("MarchUpdate", new Dictionary<string, string> { { "march", march.ToString() }, { "update", "giveup" } });
	}

	[Fact]
	public void ShopRecoversStaminaAddsAnApprovedPurchaseAndRefusesShortCoins()
	{
		// The stamina spent in setup enables the recovery button, which was disabled at full
		// stamina.
		var game = AtHome(SpendStamina);
		Assert.Contains("syouhiBt3 [button enabled]", Side(game, 3));
		game.Command("click " + Shop + "/Syouhibase/koumoku3/syouhiBt3 GeneralShop.OnClickRecovery");
		Assert.Contains("スタミナ回復を行いますか?", game.Command("tree " + Veil));
		game.Command("click " + Veil + "/Message/OK");
		game.Frames(30);
		Assert.Equal(20, (int)Saved["stamina"]);
		// Recovery refills stamina to 20 and costs one coin, so 5 drops to 4.
		Assert.Equal(4, (int)Saved["coin"]);

		// Only a purchase that the test approves is paid; the server then adds that product's coins.
		try
		{
			PLPurchase.ApproveNextPurchaseForTest();
			Play.World.AcceptPurchases = true;
			// The click's output and the output of the next 30 frames are joined, so the report
			// may come from either.
			Assert.Contains("PaymentReport Start", game.Command("click " + Shop + "/Topbase/TopRight/item2 GeneralShop.OnClickCoin") + game.Command("frames 30"));
		}
		finally { Play.World.AcceptPurchases = false; }
		// item2 is coin_12, so 4 + 12 = 16.
		Assert.Equal(16, (int)Saved["coin"]);
		Assert.Contains("Coin [label \"16\"]", game.Command("tree " + Coin));
		// The approval covers one purchase only, so the same item is not paid a second time.
		Assert.Contains("[PLPurchase] not paid: coin_12", game.Command("click " + Shop + "/Topbase/TopRight/item2 GeneralShop.OnClickCoin"));

		// A player with no coin: each use is refused before anything is posted.
		game = AtHome(() => { SpendStamina(); for (int i = 0; i < 5; i++) Play.World.Handle("CoinUse", new Dictionary<string, string> { { "use", "garage" } }); });
		Side(game, 3);
		Assert.Contains("Coin [label \"0\"]", game.Command("tree " + Coin));
		foreach (string use in new[] { "koumoku1/syouhiBt1 GeneralShop.OnClickGarage", "koumoku2/syouhiBt2 GeneralShop.OnClickGenerosity", "koumoku3/syouhiBt3 GeneralShop.OnClickRecovery" })
		{
			// use holds both the path under Syouhibase and the handler to call.
			game.Command("click " + Shop + "/Syouhibase/" + use);
			string veil = game.Command("tree " + Veil);
			Assert.Contains("Message [sprite window_warning]", veil);
			Assert.Contains("キューブが不足しています", veil);
			game.Command("click " + Veil + "/Message/OK");
		}
		game.Frames(30);
		Assert.Equal(10, (int)Saved["generosity"]);
		Assert.Equal(75, (int)Saved["garage_space"]);
		// Values are unchanged by the three refusals: generosity 10, garage 75 and stamina 15.
		Assert.Equal(15, (int)Saved["stamina"]);
	}

	[Fact]
	public void LotteryDrawShowsEachPrizeWithItsEffectAndAddsUnits()
	{
		var game = AtHome();
		string top = Side(game, 4);
		// Each machine shows its own banner on its banner child.
		for (int i = 0; i < 5; i++) Assert.Matches("lot" + i + "\\s+banner \\[texture ", top);
		Assert.Contains("noEvent", top);
		Assert.DoesNotContain("lot99", top);

		game.Command("click " + Main + "/LotteryTop(Clone)/lot1 GeneralLotteryTop.OnclickLot1");
		game.Frames(60);
		string ready = game.Command("tree " + Ready);
		Assert.Contains("lotteryExplain [label \"ミックスレトロガチャを回す。\"]", ready);
		Assert.Contains("myGoldLabel [label \"200\"]", ready);
		// Machine 1 has 200 points, the price of one draw is 200, and the form shows 2回.
		Assert.Contains("number [label \"2回\"]", ready);
		Assert.Contains("priceLabel [label \"200\"]", ready);

		// Two draws: a plain prize, then one whose glass breaks into a better (new) unit.
		game.Command("click " + Ready + "/formRight/NormalStockUp GeneralLotteryReady.ClickNormalStockUp");
		Assert.True(game.Until("Lottery"));
		game.Frames(5);
		string scene = game.Command("tree");
		Assert.Contains("Background [texture lottery1_green]", scene);
		// The first tap opens the capsule door.
		string door = Tap(game, 150);
		Assert.Contains("FX_Gacha_Door", door);
		Assert.Contains("Door_Top [sprite shutter_yellow]", door);
		game.Frames(200);
		Assert.Contains("Label [label \"ガトリングアーム\"]", game.Command("tree UI Root (2D)/Board_right"));
		Assert.Contains("Label [label \"ジャンクボディ\"]", Tap(game, 300));
		// The first prize is not new to the player, so no MarkerNew is shown.
		Assert.DoesNotContain("MarkerNew", game.Command("tree UI Root (2D)/Board_right"));
		// The next tap breaks the glass, and the prize changes.
		string broken = Tap(game, 100);
		Assert.Contains("FX_Gacha_Shattered", broken);
		Assert.Contains("BreakMediocrity [texture ", broken);
		Assert.Contains("Label [label \"ガードボディ\"]", Tap(game, 300));
		Assert.Contains("MarkerNew", game.Command("tree UI Root (2D)/Board_right"));

		// A final tap leaves the Lottery scene for GameMain.
		game.Command("key Mouse0");
		Assert.True(game.Until("GameMain"));
		game.Frames(120);
		ready = game.Command("tree " + Ready);
		Assert.Contains("myGoldLabel [label \"0\"]", ready);
		// Machine 1's points are spent down to 0.
		Assert.Equal(0, (int)Saved["lottery_pts"]["1"]);

		// A material prize is shown on the treasure's thumbnail and kept.
		string material = DrawOne(game, 4, "NormalOneBuy");
		Assert.Contains("Label [label \"ネジ\"]", material);
		// A newline right after the name means the thumbnail node prints no bracketed attributes.
		Assert.Contains("UnitThumbnail\n", material);
		game.Command("key Mouse0");
		Assert.True(game.Until("GameMain"));
		game.Frames(120);
		Side(game, 1);
		// Menu0 opens the garage list whose count is checked next.
		game.Command("click " + Main + "/Garage(Clone)/Menu0 GeneralGarage.OnMenuClick");
		game.Frames(60);
		Assert.Contains("Label [label \"15/50\"]", game.Command("tree " + Main));
	}

	[Fact]
	public void SetLotteryPaysInCoinsSendsShortPlayersToShopAndShortPointsDrawNothing()
	{
		var game = AtHome();
		Side(game, 4);
		game.Command("click " + Main + "/LotteryTop(Clone)/lot0 GeneralLotteryTop.OnclickLot0");
		game.Frames(60);
		string ready = game.Command("tree " + Ready);
		Assert.Contains("priceLabel [label \"1個\"]", ready);
		Assert.Contains("priceLabel [label \"10個\"]", ready);
		// The set machine charges coins: 1 for one draw and 10 for ten, against the 5 the player
		// holds.
		Assert.Contains("myGoldLabel [label \"5\"]", ready);
		game.Command("click " + Ready + "/formRight/setLotDetailsBt GeneralLotteryReady.OnClickPopup");
		string odds = game.Command("tree " + Veil);
		Assert.Contains("Label [label \"レアセット　☆1～2\"]", odds);
		Assert.Contains("Label [label \"30％\"]", odds);
		// Clicking the veil closes the odds window.
		game.Command("click " + Veil);

		// Ten draws cost 10 coins: the player with 5 is asked to go to the shop.
		game.Command("click " + Ready + "/formRight/SetStockUp GeneralLotteryReady.ClickSetStockUp");
		Assert.Contains("キューブが不足しています。ショップに行きますか？", game.Command("tree " + Veil));
		game.Command("click " + Veil + "/Message/OK");
		game.Frames(120);
		Assert.Contains("Shop(Clone)", game.Command("tree " + Main));

		// One draw of a set: the whole zenmaroid is shown and its four units are kept.
		string set = DrawOne(game, 0, "SetOneBuy");
		Assert.Contains("Background [texture lottery1_red]", set);
		Assert.Contains("Label [label \"スクールボディ\"]", set);
		Assert.Contains("No [texture rarity1]", set);
		Assert.Contains("Arm3 [texture", set);
		game.Command("key Mouse0");
		Assert.True(game.Until("GameMain"));
		game.Frames(120);
		Assert.Contains("myGoldLabel [label \"4\"]", game.Command("tree " + Ready));
		Assert.Equal(4, (int)Saved["coin"]);
		// Registration gives 12 units, and one set adds its four.
		Assert.Equal(12 + 4, Play.World.Get("solids").AsObject().Count);

		// A machine without points shows its closed forms; a draw there is refused by the server and nothing is drawn.
		Side(game, 4);
		game.Command("click " + Main + "/LotteryTop(Clone)/lot3 GeneralLotteryTop.OnclickLot3");
		game.Frames(60);
		// Without points the forms show their closed state.
		Assert.Contains("Close", game.Command("tree " + Ready + "/formRight/NormalOneBuy"));
		// The refused draw logs a failed LotteryDraw, the scene stays GameMain and no unit is
		// added.
		Assert.Contains("API LotteryDraw failed", game.Command("click " + Ready + "/formRight/NormalOneBuy GeneralLotteryReady.ClickNormalOneBuy") + game.Command("frames 30"));
		Assert.Equal("GameMain", game.Command("scene").Trim());
		Assert.Equal(12 + 4, Play.World.Get("solids").AsObject().Count);
	}
}
