/*
 * Fills a suit detail screen from the "suit" value in the room's state parameters, which
 * GeneralAlbum.EntryClick passes in. Start copies the name, stats, features, skill and explanation
 * into labels. It then creates two ZenmaroidOverall views of the composition, one in the page and
 * one in a hidden popup, picks a rarity texture and moves the rarity badge into the in-page view.
 * unit_popup_OnClick and ASOnSkillClick later reuse the stored composition and skill data to open
 * popups.
 */
using UnityEngine;

public class GeneralAlbumSuit : GeneralRoom{
	
	public GameObject SkillPrefab;
	public GameObject SuitPrefab;
	public GameObject SuitWindow;
	public GameObject SuitPopup;
	
	/// <summary>
	/// rarity_no values 1 to 6 select rarity1 to rarity6; any other value leaves the texture as it
	/// was.
	/// </summary>
	int rarity;
	public Texture2D rarity1;
	public Texture2D rarity2;
	public Texture2D rarity3;
	public Texture2D rarity4;
	public Texture2D rarity5;
	public Texture2D rarity6;
	
	FuzzyValue list;
	public FuzzyValue graphfile;
	public GameObject[] stars = new GameObject[6];
	
	public void Start(){
		
		list = StateParams["suit"];
		Debug.Log("☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆");
		Debug.Log(StateParams["suit"]);
		Debug.Log("リストの情報の何か　" + (string)StateParams["suit"]["suit_name"]);
		Debug.Log("☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆☆");
		
		UILabel setname = transform.Find("Panel/set_name/Label").GetComponent<UILabel>();
		setname.text = list["suit_name"];
		UILabel totalc = transform.Find("Panel/totalcost/Label2").GetComponent<UILabel>();
		totalc.text = list["total_cost"];
		UILabel durability = transform.Find("Panel/durability/Label2").GetComponent<UILabel>();
		durability.text = list["durability"];
		UILabel resilience = transform.Find("Panel/resilience/Label2").GetComponent<UILabel>();
		resilience.text = list["resilience"];
		UILabel features = transform.Find("Panel/features/Label2").GetComponent<UILabel>();
		// The feature values are joined with "、" and no separator after the last one; for example,
		// three features A, B, C become "A、B、C".
		FuzzyValue FeatureList = new FuzzyValue(list["features"].Values);
		string labeltext = "";
		for (int i=0; i<FeatureList.Count; i++) {
			labeltext += (string)FeatureList[i];
			if(i<FeatureList.Count-1) { labeltext += "、"; }
			Debug.Log(FeatureList[i]);
		}
		features.text = labeltext;
		UILabel skillname = transform.Find("Panel/Lskill_name/Label2").GetComponent<UILabel>();
		skillname.text = list["skill"]["skill_name"];
		UILabel skillinfo = transform.Find("Panel/Lskill_explain/Label").GetComponent<UILabel>();
		skillinfo.text = list["skill"]["skill_explain"];
		
		UILabel suitinfo = transform.Find("Panel/set_explain/Label").GetComponent<UILabel>();
		suitinfo.text = list["explain"];
		
		// The in-page view gets panel depth 41 and the popup copy gets 51, so the popup draws
		// above it.
		SuitWindow = ((GameObject)Instantiate(SuitPrefab));
		SuitWindow.transform.name = "suitwindow";
		SuitWindow.transform.SetParentEx(transform.Find("composition").gameObject , false);
		SuitWindow.transform.localPosition = new Vector3(-212f , 0f , 0);
		SuitWindow.transform.localScale = new Vector3(1f , 1f , 1f );
		SuitWindow.GetComponent<ZenmaroidOverall>().replaceAll( list["composition"] );
		SuitWindow.GetComponent<UIPanel>().depth = 41;
		
		SuitPopup = ((GameObject)Instantiate(SuitPrefab));
		SuitPopup.transform.name = "suitpopupgraph";
		SuitPopup.transform.SetParentEx(transform.Find("unitBdPopup").gameObject , false);
		SuitPopup.transform.localPosition = new Vector3(0f , 0f , 0);
		SuitPopup.transform.localScale = new Vector3(1f , 1f , 1f );
		SuitPopup.GetComponent<ZenmaroidOverall>().replaceAll( list["composition"] );
		SuitPopup.GetComponent<UIPanel>().depth = 51;
		
		// The popup stays hidden until unit_popup_OnClick opens it.
		transform.Find("unitBdPopup").gameObject.SetActive(false);
		
		// The composition is kept so the popup can be refilled each time it opens.
		graphfile = list["composition"];
		
		rarity = list["rarity_no"];
		
		Debug.Log ("星の数は" + rarity);
		
		switch ( rarity )
		{
			case 1:
				transform.Find("rarity").GetComponent<UITexture>().mainTexture = rarity1;
				break;
			case 2:
				transform.Find("rarity").GetComponent<UITexture>().mainTexture = rarity2;
				break;
			case 3:
				transform.Find("rarity").GetComponent<UITexture>().mainTexture = rarity3;
				break;
			case 4:
				transform.Find("rarity").GetComponent<UITexture>().mainTexture = rarity4;
				break;
			case 5:
				transform.Find("rarity").GetComponent<UITexture>().mainTexture = rarity5;
				break;
			case 6:
				transform.Find("rarity").GetComponent<UITexture>().mainTexture = rarity6;
				break;
		}
		
		// This has to run after SuitWindow is created and named "suitwindow", because the reparent
		// path looks it up by that name.
		GameObject rarityObject = transform.Find("rarity").gameObject;
		rarityObject.SetParentEx (transform.Find("composition/suitwindow/").gameObject , false);
		
		GeneralTop.Instance.RoomCaption = "図鑑";
		GeneralTop.Instance.NavigationText = "ゼンマロイドの詳細です";
	}
	
	public void unit_popup_OnClick(){
		ManagerSFX.Play(DataSFX.content.s01_btn);
		Debug.Log ("ポップアップに来た！！");
		// The object returned by PopupWindow is searched for its "suitpopupgraph" child, which is
		// given the stored composition again.
		GameObject target = GeneralTop.Veil.PopupWindow(transform.Find("unitBdPopup").gameObject,true , null);
		target.transform.Find("suitpopupgraph").GetComponent<ZenmaroidOverall>().replaceAll(graphfile);
	}
	
	
	/// <summary>
	/// The skill popup shows the same "skill" value that filled the skill labels in Start.
	/// </summary>
	public void ASOnSkillClick() {
		ManagerSFX.Play(DataSFX.content.s01_btn);
		GameObject dialog = GeneralTop.Veil.PopupWindow(SkillPrefab, true, null);
		dialog.GetComponent<SkillDisplayer>().Show(list["skill"]);
	}
}
