/*
 * Loads the player preferences, then shows the stored handover passcode in the input field with a
 * hyphen inserted every four characters.
 */
using System.Collections;

public class GeneralHandover : GeneralRoom
{
  public IEnumerator Start()
  {
	var prefs = new PlayerPreference(true);
	yield return StartCoroutine(prefs);

	string code = ((string)prefs["handover_passcode"]).InsertEvery(4, "-");
	UIInput input = transform.Find("Container/Input").GetComponent<UIInput>();
	input.value = code;
  }
}
