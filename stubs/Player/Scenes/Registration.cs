// Stand-in for the Registration scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Registration()
		{
			return new[] {
				Obj("Registration", C("RegistrationScene")),
			};
		}
	}
}
