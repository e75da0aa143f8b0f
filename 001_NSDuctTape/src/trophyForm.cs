/// <summary>
/// Fills one trophy row. State "0", compared as a string, dims the row to 0.3 alpha and shows a
/// grey lock texture. Any other state makes the row opaque and picks the rank texture for
/// difficulty "1", "2" or "3", leaving the prefab texture for other values. The name and
/// requirement are always written with black and white NGUI colour tags.
/// </summary>
public class trophyForm : UnityEngine.MonoBehaviour {
  private int trophyID;
  
  public UnityEngine.Texture2D rank1Texture;
  public UnityEngine.Texture2D rank2Texture;
  public UnityEngine.Texture2D rank3Texture;
  public UnityEngine.Texture2D lockTexture;
  
  public void SetForm(FuzzyValue data) {

	//state ?
	if((string)data["state"] == "0"){ //未達成
	  transform.Find("mother").GetComponent<UIWidget>().color = new UnityEngine.Color(0.0F,0.0F,0.0F,0.3F);
	  
	  transform.Find("mother/Texture").GetComponent<UITexture>().mainTexture = lockTexture;
	  transform.Find("mother/Texture").GetComponent<UITexture>().color = new UnityEngine.Color(0.8F,0.8F,0.8F,1F);
	}else{
	  transform.Find("mother").GetComponent<UIWidget>().color = new UnityEngine.Color(0.0F,0.0F,0.0F,1F);
	  
	  if((string)data["difficulty"]=="1"){
	  transform.Find("mother/Texture").GetComponent<UITexture>().mainTexture = rank1Texture;
	  }
	  if((string)data["difficulty"]=="2"){
	  transform.Find("mother/Texture").GetComponent<UITexture>().mainTexture = rank2Texture;
	  }
	  if((string)data["difficulty"]=="3"){
	  transform.Find("mother/Texture").GetComponent<UITexture>().mainTexture = rank3Texture;
	  }
	}
	
	transform.Find("mother/trophyLabel").GetComponent<UILabel>().text = "[000000]" + (string)data["mission_name"]+"[-]";
	transform.Find("mother/requirementBar/requirementLabel").GetComponent<UILabel>().text = "[FFFFFF]" + (string)data["mission_specify"]+"[-]";
	
  }
}
