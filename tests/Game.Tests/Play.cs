// Test helper: one server stand-in for the whole run, a fresh world and a fresh game for each test.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static readonly GameServerHost Server;

	static Play()
	{
		Server = GameServerHost.Start(0);
		Environment.SetEnvironmentVariable("NO_PROXY", null);
		Environment.SetEnvironmentVariable("HTTP_PROXY", Server.Url);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
	}

	public static World World { get { return Server.World; } }

	/// <summary>Starts the game at a scene of the scene table on a fresh world.</summary>
	public static Player.Game Start(string scene)
	{
		Server.Reset();
		ServerData.RemoveCacheAll();
		var game = new Player.Game();
		game.Start(scene);
		return game;
	}
}
