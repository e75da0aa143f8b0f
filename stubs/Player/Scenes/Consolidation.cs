// Stand-in for the Consolidation scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Consolidation()
		{
			return new[] {
				Obj("UI Root (2D)", C("ConsolidationScene", "ConsolidationFX")),
			};
		}
	}
}
