/*
 * Reads the player's trophies, then instantiates one trophy window anchored 10 units inside each
 * edge of this room. It fills the window through trophyList and resets its scroll view to the
 * start.
 */
using System.Collections;

public class GeneralTrophy : GeneralRoom
{
  public UnityEngine.GameObject trophywindowPrefab;
  private UnityEngine.GameObject TrophyWindow;
  private IEnumerator Start()
  {
	// データの読み込み
	var trophies = new PlayerTrophies(true);

	yield return StartCoroutine(trophies);

	// ここから先はデータ取得が完了して初めて呼び出される

	TrophyWindow = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(trophywindowPrefab);
	TrophyWindow.GetComponent<UIRect>().SetAnchor(this.gameObject, 10, 10, -10,-10);//anchor上下左右の設定
	   //ここまでで全てstartアンカーの設定
	TrophyWindow.SetParentEx(this.gameObject); // newtagのモデルを親tagの下に貼り付ける。position0になる
	TrophyWindow.GetComponent<trophyList>().SetWindow(trophies.Data);
	TrophyWindow.transform.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();

	UnityEngine.Debug.Log(trophies);
  }
}
