/*
 * Shows the review reward count from the app defines as × plus the number. A click opens the store
 * page and posts ReviewSubmit with no data and no callback.
 */
using System.Collections;
using System.Collections.Generic;

public class GeneralReview : GeneralRoom
{
  private IEnumerator Start()
  {
	var defines = new AppDefines();

	yield return StartCoroutine(ServerData.WaitForDownloads());

	transform.Find("mesWindow/Num").GetComponent<UILabel>().text
	  = "×" + (string)defines["review_prize"]["num"];
  }

  public void OnClick()
  {
	UnityEngine.Application.OpenURL(MyApplication.MarketUrl);
	OnReviewSubmit();
  }

  //レビューを書くボタンが押された
  private void OnReviewSubmit()
  {
	ApiConnector.getInstance().Post("ReviewSubmit", null, null);

  }
}
