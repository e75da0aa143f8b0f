/*
 * One row of a user list, HEIGHT pixels tall. Awake builds the Body and Weapon thumbnails anchored
 * at the row's left edge, and the Data setter fills them and the labels from a user value.
 * CustomButton shows or hides an extra button and moves the status area's right edge. A click on
 * the row opens the profile room, while the custom button hands the row's data to OnButtonClick,
 * which UserList subscribes to.
 */
using System;
using UnityEngine;

public class UserEntry : MonoBehaviour
{
	public const int HEIGHT = 67;
	public GameObject UnitPrefab;
	public event Action<FuzzyValue> OnButtonClick;
	
	FuzzyValue data;
	public FuzzyValue Data {
		get {
			return data;
		}
		set {
			this.data = value;
			FuzzyValue body = value["flagship"]["body"];
			// The weapon key comes from the user's own "finish_weapon" value, so the attack shown
			// belongs to that arm.
			FuzzyValue weapon = value["flagship"][(string)value["finish_weapon"]];
			transform.Find("Body").GetComponent<UnitThumbnail>().Data = body;
			transform.Find("Weapon").GetComponent<UnitThumbnail>().Data = weapon;
			transform.Find("Status/UserName/dat").GetComponent<UILabel>().text = value["nickname"];
			var timeDiff = DateTime.Now - DateTime.Parse(value["access_at"]);
			// Under 24 hours shows whole hours, otherwise whole days: 5 hours gives "5時間前", and 30
			// hours gives TotalDays 1.25, shown as "1日前".
			Note = (int)timeDiff.TotalHours >= 24 ? (int)timeDiff.TotalDays + "日前" : (int)timeDiff.TotalHours + "時間前";
			transform.Find("Status/Summary/attack/dat").GetComponent<UILabel>().text = weapon["attack"];
			transform.Find("Status/Summary/durability/dat").GetComponent<UILabel>().text = body["durability"];
			transform.Find("Status/Summary/resilience/dat").GetComponent<UILabel>().text = body["resilience"];
		}
	}
	
	private string customButton = string.Empty;
	public string CustomButton {
		get {
			return customButton;
		}
		set {
			// An unchanged value returns early and skips the anchor reset.
			if (customButton == value) {
				return;
			}
			customButton = value;
			var hasButton = !string.IsNullOrEmpty(value);
			transform.Find("Custom").gameObject.SetActive(hasButton);
			transform.Find("Custom/Label").GetComponent<UILabel>().text = value;
			var rect = transform.Find("Status").GetComponent<UIRect>();
			// The status area ends 200 px from the right with a button and 100 px without.
			rect.rightAnchor.absolute = hasButton ? -200 : -100;
			rect.ResetAnchors();
			rect.UpdateAnchors();
		}
	}
	
	public string Note {
		set {
			// NGUI colour markup wraps the text so it renders in black.
			transform.Find("Status/Note").GetComponent<UILabel>().text = string.Format("[000000]{0}[-]", value);
		}
	}
	
	public string SummaryStyle = "total";
	
	public void InfoClick()
	{
		GeneralTop.Backer.PushBackHistory(null);
		GeneralTop.Instance.ChangeRoom(Room.Profile, "info", Data);
		ManagerSFX.Play(DataSFX.content.s01_btn);
	}
	
	public void CustomClick()
	{
		if (OnButtonClick != null) {
			OnButtonClick(data);
		}
	}
	
	public void Awake()
	{
		var unitBody = (GameObject)Instantiate(UnitPrefab);
		unitBody.transform.name = "Body";
		unitBody.SetParentEx(gameObject, false);
		// Body spans 5 to 62 px from the left and Weapon spans 67 to 124, both inset 5 px top and
		// bottom.
		unitBody.GetComponent<UIWidget>().leftAnchor.Set(0, 5);
		unitBody.GetComponent<UIWidget>().bottomAnchor.Set(0, 5);
		unitBody.GetComponent<UIWidget>().rightAnchor.Set(0, 62);
		unitBody.GetComponent<UIWidget>().topAnchor.Set(1, -5);
		unitBody.GetComponent<UIWidget>().SetAnchor(transform);
		
		var weapon = (GameObject)Instantiate(UnitPrefab);
		weapon.transform.name = "Weapon";
		weapon.SetParentEx(gameObject, false);
		weapon.GetComponent<UIWidget>().leftAnchor.Set(0, 67);
		weapon.GetComponent<UIWidget>().bottomAnchor.Set(0, 5);
		weapon.GetComponent<UIWidget>().rightAnchor.Set(0, 124);
		weapon.GetComponent<UIWidget>().topAnchor.Set(1f, -5);
		weapon.GetComponent<UIWidget>().SetAnchor(transform);
	}
}
