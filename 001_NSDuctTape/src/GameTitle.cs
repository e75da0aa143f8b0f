/*
 * Runs the title screen: Start plays title audio, pings the server for the user's state and shows
 * the user ID. For users with a nickname, it fills the shop table once from the sale list and
 * waits for purchase setup before enabling the banner. A click sets goNext, and once the ping has
 * completed, Update routes to the active quest, to registration or to the main scene.
 */
using UnityEngine;
using System.Collections;

public class GameTitle : MonoBehaviour {

	private UserPing ping;

	private bool goNext;

	public void Awake() {
		transform.Find("UserID").GetComponent<UILabel>().text = string.Empty;
		transform.Find("Version").GetComponent<UILabel>().text = "Ver:" + MyApplication.VersionName;
	}

	// Use this for initialization
	public IEnumerator Start () {

		BgmSup.mainbgm_play() ;

		ManagerVoice.Play( DataVoice.content.v01_titleCall );

		ping = new UserPing();
		yield return StartCoroutine(ping);

		transform.Find("UserID").GetComponent<UILabel>().text = "ID:" + (string)ping["user_id"];


		if ((bool)ping["nickname"])
		{
			if (!ShopMasterTable.initialized)
			{
				CoinReady crTitle = new CoinReady(true);
				yield return StartCoroutine(crTitle);
				ShopMasterTable.SetMasterID();
				// Rows are matched by index, so shop row i takes its product ID, count and price
				// from sale_list[i].
				for (int i = 0; i < ShopMasterTable.GetShopMasterLength(); i++)
				{
					ShopMasterTable.SetProductID(i, (string)crTitle.Data["sale_list"][i]["product_id"]);
					ShopMasterTable.SetItemNum(i, (int)crTitle.Data["sale_list"][i]["num"]);
					ShopMasterTable.SetPrice(i, (int)crTitle.Data["sale_list"][i]["price"]);
				}
				ShopMasterTable.initialized = ShopMasterTable.CheckShopMaster();
			}
			yield return GirlsMechPurchase.Instance.WaitInit();
		}
		ADHandler.Banner_sw_on();
	}

	public void Update() {
		if (this.goNext && this.ping.Complete) {
			ADHandler.Banner_sw_off();
			if ((bool)ping["marching"]) {
				MyApplication.GotoQuest((int)ping["marching"]);
			} else if (ping["nickname"].IsNull()) {
				MyApplication.LoadLevel("Registration");
			} else {
				MyApplication.LoadLevel("GameMain");
			}
		}
	}

	public void OnTitleClick() {
		ManagerSFX.Play( DataSFX.content.s01_btn );
		this.goNext = true;
		this.transform.Find("LoadingIndicator").gameObject.SetActive(true);
	}
}
