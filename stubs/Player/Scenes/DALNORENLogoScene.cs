// Stand-in for the DALNORENLogoScene scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Logo()
		{
			return new[] {
				Obj("DALNORENLogoScene", C("DALNORENLogoScene"),
					Obj("Logo", C("UI2DSprite")),
					Obj("LogoBack", C("UI2DSprite"))),
				Obj("ADSupport", C("ADHandler")),
				// The game's first scene sets the frame rate (after the ad handler's own 30).
				Obj("AppStart", C("AppStart")),
			};
		}
	}
}
