/*
 * Builds a vertical list of DelMessageForm rows under "ScrollView", one per data entry, spaced 86
 * units apart. Each row is named "form"+index so that refreshDelList can find it again by name.
 * After a delete, that row is hidden and the remaining active rows are moved up to close the gap.
 */
using UnityEngine;

// Formを追加し並び順を決める処理を行うクラス
public class DelMessageList : MonoBehaviour {

	public GameObject mesformPrefab;
	private int form_max;

	//リストを作る処理を行う
	//data フォームに表示させるデータ
	public void SetWindow (FuzzyValue data, int profSW) {
		// form_max counts the rows built and bounds the lookups in refreshDelList.
		form_max = 0;
		GameObject[] mesform = new GameObject[data.Count];
		for(int i = 0; i < data.Count; i++){
			// プレファブのクローン作成
			mesform[i] = (GameObject)Instantiate(mesformPrefab);
			// インスタンスの配置
			mesform[i].transform.localPosition = new Vector3(0f, 0 - (86 * i), 0f);
			// インスタンスの名前設定
			mesform[i].transform.name = ("form" + i);
			// 修正したオブジェクトを指定
			mesform[i].SetParentEx(transform.Find("ScrollView").gameObject);    
			// アクティブに設定
			mesform[i].SetActive(true);
			// 渡されたデータを渡す
			mesform[i].GetComponent<DelMessageForm>().SetForm(data[i], i, profSW);
			// The controller is set after SetForm returns, so SetForm itself cannot use it.
			mesform[i].GetComponent<DelMessageForm>().controller = this;
			// 数を記録する
			form_max++;
		}

		// スクロールビューの位置を中央に
		transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
	}
	
	// リストを並び替える
	public void refreshDelList(int delID){
		
		// yset counts the visible rows placed so far and gives each its slot.
		int yset = 0;
		GameObject[] orgForm = new GameObject[form_max];
		for(int i = 0; i < form_max; i++){
			orgForm[i] = transform.Find("ScrollView/form" + i).gameObject;
			// Example with three rows and delID 1: row 0 stays at y 0, row 1 is hidden, and row 2
			// moves to y -86. Rows hidden by earlier deletes fail activeSelf and are skipped, so
			// repeated deletes keep the list packed.
			if(delID == i){
				orgForm[i].SetActive(false);
			}
			else if(orgForm[i].activeSelf) {
				orgForm[i].transform.localPosition = new Vector3(0f, (0 - (86 * yset)), 0f);
				yset++;
			}
		}
	}
	
}
