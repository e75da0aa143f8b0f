/*
 * Lottery list screen. The Start coroutine loads the lottery data and requests banner images for
 * lotteries 0 to 4, plus lottery 99 when it exists; it shows either the lot99 slot or the noEvent
 * slot. It then waits for every download and assigns the textures. During the lottery tutorial
 * step it points the cursor at lot2 and calls OpenControl. Each click handler pushes the back
 * history and opens LotteryReady with "lottery_index", the key that GeneralLotteryReady reads from
 * StateParams.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralLotteryTop : GeneralRoom {

	public Texture2D vis0;

	private PlayerStatus status;

	private IEnumerator Start() {

		status = new PlayerStatus(true);

		AppLotteries lotteries = new AppLotteries();
		// The lottery data is run as a coroutine so that it is loaded before any index is read.
		yield return StartCoroutine((IEnumerator)lotteries);

		LateResource res0 = new LateResource((string)lotteries[0]["graph_banner"]);
		LateResource res1 = new LateResource((string)lotteries[1]["graph_banner"]);
		LateResource res2 = new LateResource((string)lotteries[2]["graph_banner"]);
		LateResource res3 = new LateResource((string)lotteries[3]["graph_banner"]);
		LateResource res4 = new LateResource((string)lotteries[4]["graph_banner"]);
		LateResource res5 = null;
		// A missing event lottery is falsy, so res5 stays null and its banner assignment below is
		// skipped.
		if (lotteries[99]) {
			transform.Find("lot99").gameObject.SetActive(true);
			res5 = new LateResource((string)lotteries[99]["graph_banner"]);
		} else {
			transform.Find("noEvent").gameObject.SetActive(true);
		}
		
		// Every LateResource is created before this single wait, so all banners download together.
		yield return StartCoroutine(LateResource.WaitForDownloads());

		transform.Find("lot0/banner").GetComponent<UITexture>().mainTexture = res0.GetGraphic();
		transform.Find("lot1/banner").GetComponent<UITexture>().mainTexture = res1.GetGraphic();
		transform.Find("lot2/banner").GetComponent<UITexture>().mainTexture = res2.GetGraphic();
		transform.Find("lot3/banner").GetComponent<UITexture>().mainTexture = res3.GetGraphic();
		transform.Find("lot4/banner").GetComponent<UITexture>().mainTexture = res4.GetGraphic();
		if (res5 != null) {
			transform.Find("lot99/banner").GetComponent<UITexture>().mainTexture = res5.GetGraphic();
		}

		// チュートリアル
		if((string)status["tutorial_step"] == "Lottery"){

			Debug.Log("がちゃのちゅうとりあるにきた");

			// The cursor targets lot2, which opens the lottery with index 2.
			GeneralTop.Tutorial.ShowCursor(transform.Find("lot2").gameObject, 0f, -7.5f, 12.5f, 3.4f);
			OpenControl();
		}
	}

	public void OnclickLot0(){
		// The history is pushed before the room changes, so Back returns to this list.
		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Instance.ChangeRoom(Room.LotteryReady, "lottery_index", 0);
		ManagerSFX.Play(DataSFX.content.s01_btn);
	}

	public void OnclickLot1(){
		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Instance.ChangeRoom(Room.LotteryReady, "lottery_index", 1);
		ManagerSFX.Play(DataSFX.content.s01_btn);
	}

	public void OnclickLot2(){
		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Instance.ChangeRoom(Room.LotteryReady, "lottery_index", 2);
		ManagerSFX.Play(DataSFX.content.s01_btn);
	}

	public void OnclickLot3(){
		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Instance.ChangeRoom(Room.LotteryReady, "lottery_index", 3);
		ManagerSFX.Play(DataSFX.content.s01_btn);
	}

	public void OnclickLot4(){
		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Instance.ChangeRoom(Room.LotteryReady, "lottery_index", 4);
		ManagerSFX.Play(DataSFX.content.s01_btn);
	}

	public void OnclickLot99(){
		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Instance.ChangeRoom(Room.LotteryReady, "lottery_index", 99);
		ManagerSFX.Play(DataSFX.content.s01_btn);
	}









}
