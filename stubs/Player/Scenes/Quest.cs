// Stand-in for the Quest scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Quest()
		{
			return new[] {
				Obj("Quest", C("QuestMain")),
			};
		}
	}
}
