// Stand-in for the Loading scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Loading()
		{
			return new[] {
				Obj("Loading", C("LoadingScene")),
			};
		}
	}
}
