// Stand-in for the Prologue scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Prologue()
		{
			return new[] {
				Obj("Prologue", C("PrologueScene")),
				// PrologueScene finds its screen by the root path "/UI Root (2D)".
				Obj("UI Root (2D)", null),
			};
		}
	}
}
