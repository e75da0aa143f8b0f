// Stand-in for the Registration scene (scene files are engine assets, not in the repository).
namespace Player
{
	public static partial class SceneTable
	{
		static SceneObject[] Registration()
		{
			return new[] {
				Obj("Registration", C("RegistrationScene"),
					Obj("RegisterNew", null,
						// The name input enables the submit button only for a non-empty name.
						Obj("Name", null, Obj("Input", C("ImeInput")).Ref("SubmitButton", "Registration/RegisterNew/Submit")),
						Obj("Invite", null, Obj("Input", C("UIInput"))),
						Obj("Submit", C("UIButton"))),
					Obj("Handover", null, Obj("Passcode", null, Obj("Input", C("UIInput"))), B("Submit"))),
			};
		}
	}
}
