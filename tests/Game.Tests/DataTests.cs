using Xunit;

// Server data classes: the helper rules that the unit rooms rest on, and the cache life.
public class DataTests
{
	static T Fetch<T>(Player.Game game, T data) where T : ServerData
	{
		for (int i = 0; i < 100 && !data.Complete; i++) game.Frames(1);
		Assert.True(data.Complete);
		return data;
	}

	// Title pings the server as it starts: the test begins and ends with no request waiting (a waiting one
	// would outlive the game and hold ServerData.WaitForDownloads in the next test).
	static Player.Game Start()
	{
		var game = Play.Start("Title");
		game.Frames(1);
		Settle(game);
		return game;
	}

	static void Settle(Player.Game game)
	{
		var wait = ServerData.WaitForDownloads();
		for (int i = 0; i < 100 && wait.MoveNext(); i++) game.Frames(1);
		Assert.False(wait.MoveNext());
	}

	static void World(string api, params string[] pairs)
	{
		var p = new Dictionary<string, string>();
		for (int i = 0; i < pairs.Length; i += 2) p[pairs[i]] = pairs[i + 1];
		Play.World.Handle(api, p);
	}

	// Seed: deck 0 has a full leader (cost 15) and a body with one arm (cost 7); deck 1 shares the leader.
	[Fact]
	public void PlayerDecksCostAssignmentAndOperabilityFollowTheirData()
	{
		var game = Start();
		var decks = Fetch(game, new PlayerDecks());
		Assert.Equal(22, decks.GetCost(0, -1));
		Assert.Equal(15, decks.GetCost(0, 0));
		Assert.Equal(7, decks.GetCost(0, 1));
		Assert.Equal(0, decks.GetCost(2, -1));
		Assert.Equal("スクールボディ", (string)decks.GetZenmaroid(0, 0)["body"]["unit_name"]);

		Assert.True(decks.IsAssigned(6));
		Assert.True(decks.IsAssigned(6, 0));
		Assert.False(decks.IsAssigned(6, 1));
		Assert.True(decks.IsAssigned(1, 1));
		Assert.False(decks.IsAssigned(12));

		Assert.True(decks.IsOperable(0, 0));
		Assert.False(decks.IsAssembling(0, 0));
		Assert.False(decks.IsOperable(0, 1));
		Assert.True(decks.IsAssembling(0, 1));
		Assert.False(decks.IsOperable(0, 2));
		Assert.False(decks.IsAssembling(0, 2));
		Settle(game);
	}

	// A changed server is not seen until an event that touches the class drops its cache; a new instance
	// is then not complete until the new fetch arrives.
	[Fact]
	public void DataIsFetchedOnceAndServedFromCacheUntilOnDataUpdateDropsIt()
	{
		var game = Start();

		Fetch(game, new PlayerDecks());
		World("DeckEdit", "deck", "0", "position", "1", "solid", "body");
		ServerData.OnDataUpdate("UnitDiscard", null);
		var cached = new PlayerDecks();
		Assert.True(cached.Complete);
		Assert.Equal(7, cached.GetCost(0, 1));
		ServerData.OnDataUpdate("DeckEdit", null);
		var fresh = new PlayerDecks();
		Assert.False(fresh.Complete);
		Assert.Equal(3, Fetch(game, fresh).GetCost(0, 1));

		bool locked = false;
		foreach (string name in new[] { "UnitEnhance", "UnitEvolve", "UnitBuild", "UnitDiscard", "LotteryDraw", "PacketReceive", "MarchUpdate" })
		{
			Fetch(game, new PlayerSolids());
			locked = !locked;
			World("UnitProtect", "solid", "7", "safety", locked ? "on" : "off");
			ServerData.OnDataUpdate("DeckEdit", null);
			ServerData.OnDataUpdate("MarchUpdate", new Dictionary<string, object> { { "update", "continue" } });
			Assert.Equal(!locked, (bool)new PlayerSolids()["7"]["safety_lock"]);
			ServerData.OnDataUpdate(name, new Dictionary<string, object> { { "update", "goal" } });
			var solids = new PlayerSolids();
			Assert.False(solids.Complete);
			Assert.Equal(locked, (bool)Fetch(game, solids)["7"]["safety_lock"]);
		}

		// Status is dropped after every event, whatever its name.
		Fetch(game, new PlayerStatus());
		World("CoinUse", "use", "garage");
		Assert.Equal(5, (int)new PlayerStatus()["coin"]);
		ServerData.OnDataUpdate("SomethingElse", null);
		Assert.Equal(4, (int)Fetch(game, new PlayerStatus())["coin"]);

		// Carding info is never cached: each instance asks again.
		Fetch(game, new UnitCarding("enhance", 11, new[] { 7 }));
		var again = new UnitCarding("enhance", 11, new[] { 7 });
		Assert.False(again.Complete);
		Assert.Equal(20, (int)Fetch(game, again)["exp"]);
		Settle(game);
	}

	// A failed call reaches the error handler's NetworkError with the server's code, and its callback is not run;
	// a call that succeeds runs the callback.
	[Fact]
	public void FailedCallReachesNetworkErrorWithItsCode()
	{
		var game = Start();
		game.Command("add Title/Api ApiTest2");
		game.Frames(1);
		bool called = false;
		ApiConnector.getInstance().Get("Echo", new Dictionary<string, object> { { "mode", "error" } }, r => called = true);
		string log = game.Command("frames 2");
		Assert.Contains("エラーコード: 900", log);
		Assert.Equal(900, ApiConnector.getInstance().getErrorCode());
		Assert.False(called);
		ApiConnector.getInstance().Get("Echo", null, r => called = true);
		game.Frames(2);
		Assert.True(called);
	}
}
