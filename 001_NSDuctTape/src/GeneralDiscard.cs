/*
 * Runs the screen for scrapping parts. Parts are picked in the UnitChoice room in "discard" mode,
 * then shown in a CardingSlot along with the price from a UnitCarding query. Submit posts
 * UnitDiscard, and on success the choices are cleared and RefreshPanel redraws the empty panel
 * before a confirmation popup.
 */
using UnityEngine;
using System.Collections;

public class GeneralDiscard : GeneralRoom
{
	public GameObject SlotsPrefab;

	public void Start()
	{
		// The slots must exist before RefreshPanel looks up "Panel/Slots".
		BuildChilds();
		StartCoroutine(RefreshPanel());
	}
	public IEnumerator RefreshPanel(System.Action onFinished = null)
	{
		PlayerSolids solids = new PlayerSolids(true);
		// Discard has no base part, so 0 is passed as its id.
		UnitCarding info = new UnitCarding("discard", 0, StateParams["choices"].ToArray<int>());
		yield return StartCoroutine(ServerData.WaitForDownloads());

		transform.Find("Panel/Slots").GetComponent<CardingSlot>().ShowChoices(solids.Data, StateParams["choices"]);
		transform.Find("Panel/Price/Value").GetComponent<UILabel>().text = info["cost"];
        // Enabled only while choices is truthy, so it turns off once the choices are set to null
        // after a discard.
        transform.Find("Command/Submit").GetComponent<UIButton>().isEnabled = StateParams["choices"];
		OpenControl();
		if (onFinished != null)
			onFinished();
	}
	private void BuildChilds()
	{
		UnityEngine.Transform slots = (UnityEngine.Object.Instantiate(SlotsPrefab) as UnityEngine.GameObject).transform;
		slots.name = "Slots";
		slots.SetParentEx(transform.Find("Panel"), false);
		slots.GetComponent<UIRect>().leftAnchor.Set(0, 0);
		slots.GetComponent<UIRect>().rightAnchor.Set(1, 0);
		slots.GetComponent<UIRect>().bottomAnchor.Set(0.5f, 55);
		slots.GetComponent<UIRect>().topAnchor.Set(0.5f, -55);
		slots.GetComponent<UIRect>().SetAnchor(slots.parent);
		slots.GetComponent<CardingSlot>().OnChoiceClick += ChoiceClicked;
	}
	public void ChoiceClicked()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		GeneralTop.Backer.PushBackHistory(null);
		GeneralTop.Instance.ChangeRoom(Room.UnitChoice, new object[] { "mode", "discard", "choices", StateParams["choices"].Value });
	}
	public void SubmitClicked()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		var p = new System.Collections.Generic.Dictionary<string, object>();
		p["solids"] = string.Join(",", StateParams["choices"].ToArray<string>());
		SealControl();
		// The popup is passed as onFinished so it appears only after the panel is redrawn and
		// OpenControl has reopened the controls sealed above.
		ApiConnector.getInstance().Post("UnitDiscard", p, response =>
		{
			GeneralTop.Instance.RefreshStatus();
			stateParams["choices"] = null;
			StartCoroutine(RefreshPanel(()=>{
				GeneralTop.Veil.PopupMessage("パーツを解体しました。","normal");
			}));
		});
	}
	public void CancelClicked()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		GeneralTop.Backer.ExecuteBack();
	}
}
