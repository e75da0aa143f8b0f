using Xunit;

public class StartTests
{
	[Fact]
	public void LogoShowsThenTitleLoads()
	{
		var game = Play.Start("DALNORENLogoScene");
		game.Frames(200);
		string tree = game.Command("tree");
		Assert.Contains("  Logo", tree);
		Assert.Contains("  LogoBack", tree);
		game.Frames(200);
		Assert.Equal("Title", game.Command("scene").Trim());
	}
}
