// Stand-in for the Title scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Title()
		{
			return new[] {
				Obj("Title", C("GameTitle")),
			};
		}
	}
}
