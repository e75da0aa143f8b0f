// Stand-in for the AfterDrama scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] AfterDrama()
		{
			return new[] {
				Obj("AfterDrama", C("AfterDrama")),
			};
		}
	}
}
