// Stand-in for the Lottery scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Lottery()
		{
			return new[] {
				Obj("UI Root (2D)", C("LotteryScene")),
			};
		}
	}
}
