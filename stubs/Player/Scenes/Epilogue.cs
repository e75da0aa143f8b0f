// Stand-in for the Epilogue scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Epilogue()
		{
			return new[] {
				Obj("Epilogue", C("EpilogueScene")),
			};
		}
	}
}
