/*
 * Fills one packet row from a server entry and keeps that entry, so the row's receive button can
 * pass the packet id back to the owning GeneralPacket. Show writes the remaining time, the item
 * name and icon chosen by the article class, and the reason text. GeneralPacket sets controller
 * and calls Show before the row is used.
 */
using UnityEngine;
using System;

public class PacketEntry : MonoBehaviour {

	/// <summary>
	/// Set by GeneralPacket.packet_init; PacketGetButton calls back through it.
	/// </summary>
	public GeneralPacket	controller;
	/// <summary>
	/// Icons chosen by article class in Show; the unit class also uses ThumbnailPrefab.
	/// </summary>
	public Texture2D		GoldTexture;
	public Texture2D		CoinTexture;
	public Texture2D		Lottery1Texture;
	public Texture2D		Lottery2Texture;
	public Texture2D		Lottery3Texture;
	public Texture2D		Lottery4Texture;
	public Texture2D		UnitTexture;
	public GameObject		ThumbnailPrefab;
	FuzzyValue data;
	static int packet_set_count=0;

	public void Show(FuzzyValue entry)
	{
		GameObject	RemainingTime = transform.Find ("RemainingTime/RLabel").gameObject;			// 期限
		UILabel label_RemainingTime = RemainingTime.GetComponent<UILabel>();

        // The expiry string is parsed and compared with local time; an expiry already past gives a
        // negative span, which falls into the last band and shows 0 minutes.
        DateTime expire = DateTime.Parse((string)entry["expire_at"]);
		Debug.Log(entry["expire_at"]);
        DateTime now = DateTime.Now;
		Debug.Log(now);

        TimeSpan diff = expire - now;   // 差分を取る

        // The bands are checked from largest to smallest and use whole units, truncated: 30.5 h
        // shows 1 day and 5.9 h shows 5 hours. Under 1 minute shows 0 minutes.
        if (diff.TotalHours > 23.9999)
        {  // 24hより大きい場合
            label_RemainingTime.text = "[ffffff]あと\n" + (int)diff.TotalDays + "日[-]";
        } else if ((diff.TotalHours < 23.9999) && (diff.TotalHours > 0.9999))
        { // 24～1h未満の場合
            label_RemainingTime.text = "[ffffff]あと\n" + (int)diff.TotalHours + "時間[-]";
        } else if ((diff.TotalMinutes < 60) && (diff.TotalMinutes > 0.9999))
        { // 1h～1min未満の場合
            label_RemainingTime.text = "[ffffff]あと\n" + (int)diff.TotalMinutes + "分[-]";
        } else if (diff.TotalMinutes < 1)
        {
            label_RemainingTime.text = "[ffffff]あと\n" + "0分[-]";
        }

		GameObject	ItemName = transform.Find ("ItemName").gameObject;			// アイテム名
		UILabel label_itemname = ItemName.GetComponent<UILabel>();
		// Default name line; the class checks below overwrite it, so an unknown class keeps this
		// text and the row's existing texture.
		label_itemname.text = "[000000]" + (string)entry["article"]["name"] + "[-]";
		// Each class is tested on its own, and the name lines differ only in suffix: coin adds 個
		// after the count, gold, lottery2 and lottery3 add 枚, and lottery1 and lottery4 add the
		// count alone.
		if ((string)entry["article"]["class"] == "coin") {			// コイン
			label_itemname.text = "[000000]" + (string)entry["article"]["name"] + (string)entry["article"]["num"] + "個[-]";
			this.transform.Find ("ItemTexture").GetComponent<UITexture> ().mainTexture = CoinTexture as Texture;
		}
		if ((string)entry["article"]["class"] == "gold") {			// ゴールド			
			label_itemname.text = "[000000]" + (string)entry["article"]["name"] + (string)entry["article"]["num"] +"枚[-]";
			this.transform.Find ("ItemTexture").GetComponent<UITexture> ().mainTexture = GoldTexture as Texture;
		}
		if ((string)entry["article"]["class"] == "lottery1") {			// ルーレット			
			label_itemname.text = "[000000]" + (string)entry["article"]["name"] + (string)entry["article"]["num"] +"[-]";
			this.transform.Find ("ItemTexture").GetComponent<UITexture> ().mainTexture = Lottery1Texture as Texture;
		}
		if ((string)entry["article"]["class"] == "lottery2") {			// ルーレット			
			label_itemname.text = "[000000]" + (string)entry["article"]["name"] + (string)entry["article"]["num"] +"枚[-]";
			this.transform.Find ("ItemTexture").GetComponent<UITexture> ().mainTexture = Lottery2Texture as Texture;
		}
		if ((string)entry["article"]["class"] == "lottery3") {			// ルーレット			
			label_itemname.text = "[000000]" + (string)entry["article"]["name"] + (string)entry["article"]["num"] +"枚[-]";
			this.transform.Find ("ItemTexture").GetComponent<UITexture> ().mainTexture = Lottery3Texture as Texture;
		}
		if ((string)entry["article"]["class"] == "lottery4") {			// ルーレット			
			label_itemname.text = "[000000]" + (string)entry["article"]["name"] + (string)entry["article"]["num"] +"[-]";
			this.transform.Find ("ItemTexture").GetComponent<UITexture> ().mainTexture = Lottery4Texture as Texture;
		}
		if ((string)entry["article"]["class"] == "unit") {			// ユニット
			label_itemname.text = "[000000]" + (string)entry["article"]["name"] + "[-]";
			this.transform.Find ("ItemTexture").GetComponent<UITexture> ().mainTexture = UnitTexture as Texture;
			// create FinalThumbnail
			GameObject thum = (GameObject)Instantiate (ThumbnailPrefab);
			thum.SetParentEx (this.transform.Find ("ItemTexture").gameObject, false);
			thum.transform.localPosition = new Vector3 (0f, 0f, 0f);
			thum.transform.localScale = new Vector3 (0.32f, 0.32f, 1f);
			thum.GetComponent<UnitThumbnail> ().Data = entry["article"]["unit"];
		}
		// garage
		if ((string)entry["article"]["class"] == "garage") {
			label_itemname.text = "[000000]" + (string)entry["article"]["name"]+ "+"+(string)entry["article"]["num"] + "[-]";
			// A garage row shows the name with +count and hides the icon altogether.
			this.transform.Find ("ItemTexture").gameObject.SetActive(false);
		}

		GameObject	ItemType = transform.Find ("ItemType").gameObject;			// アイテム種名
		UILabel label_ItemType = ItemType.GetComponent<UILabel>();
		label_ItemType.text = "[000000]" + (string)entry["reason_text"] + "[-]";

        Debug.Log(entry["packet_id"]);
		Debug.Log(entry["article"]["class"]);
		Debug.Log(entry["article"]["name"]);
		Debug.Log(entry["article"]["num"]);
		Debug.Log(entry["reason_text"]);

		// Kept for PacketGetButton, so the button works only after Show has run.
		data = entry;

		packet_set_count++;
	}
	
	public void PacketGetButton()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// packet_id is cast to int and handed to the controller, which posts the receive and then
		// rebuilds the list.
		int packetId = (int)data["packet_id"];
		controller.ReceiveOne(packetId);
		
	}
}
