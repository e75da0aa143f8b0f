/*
 * Lists the player's pending packets as cloned rows and lets them be received one at a time or all
 * at once. packet_init downloads the packets and builds one PacketEntry row for each entry. A
 * receive posts to the server, and its callback deletes the rows and rebuilds the list. The static
 * packetform_old carries the row count from one build to the next, so the deletion can find the
 * rows by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralPacket : GeneralRoom {

	public GameObject packetform_cl;

	private FuzzyValue list;
	bool garageFull;

	int packetform_max=1;
	/// <summary>
	/// Static, so it is shared by every instance and outlives a single screen.
	/// </summary>
	static int packetform_old=0;
	// Use this for initialization
	public void Start ()
	{
		StartCoroutine(packet_init());
	}

	public IEnumerator packet_init()
	{
		var packets = new PlayerPackets(syncNow: true);
		// The list is read only after all downloads have finished.
		yield return StartCoroutine(ServerData.WaitForDownloads());

		list = packets.Data;
		packetform_max = list.Count;
		// make list

		if (packetform_max > 0) {
			packetform_old = packetform_max;
			transform.Find ("NoPacketPanel").gameObject.SetActive (false);
			GameObject[] clones = new GameObject[packetform_max];
			for (int i = 0; i < packetform_max; i++) {
				// instantiate
				clones [i] = (GameObject)Instantiate (transform.Find ("ScrollView/Grid/PacketForm").gameObject);
				// The names packet0, packet1, … are what packetform_all_del looks up; with 3
				// packets the rows sit at y 0, -100 and -200.
				clones [i].transform.name = "packet" + i;
				clones [i].SetParentEx (transform.Find ("ScrollView/Grid").gameObject, false);
				clones [i].SetActive (true);
				clones [i].transform.localPosition = new Vector3 (0f, -100 * i, 0f);
				clones [i].GetComponent<PacketEntry> ().controller = this;
				clones [i].GetComponent<PacketEntry> ().Show (list [i]);
			}
			transform.Find ("ScrollView").GetComponent<UIScrollView> ().ResetPosition ();
		} else {
			// With no packets it shows the empty panel and disables the receive-all button.
			packetform_old = 0;
			transform.Find("NoPacketPanel").gameObject.SetActive(true);
			UIButton all_packet_bt = transform.Find("AllGet").gameObject.GetComponent<UIButton>();
			all_packet_bt.isEnabled = false;
		}
	}

	public void ReceiveOne(int packetId)
	{
		// The receive post runs asynchronously, so the reload runs only once it has completed.
		ReceivePacket(packetId, reload_after_receive);
	}

	private void reload_after_receive()
	{
		packetform_all_del();
		GeneralTop.Instance.RefreshStatus();
		StartCoroutine(packet_init());
	}

	public void PacketAllGetButton()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// -1 asks the server to receive every packet at once.
		// Old rows are deleted before the reload, since the new rows reuse the same names.
		ReceivePacket(-1, reload_after_receive);
	}

	private void packetform_all_del()
	{
		// deleate prev formitem
		for (int i = 0; i < packetform_old; i++) {
			Transform pf = transform.Find ("ScrollView/Grid/packet" + i);
			if( ( pf != null ) && ( pf.gameObject != null ) ) {
				Destroy (pf.gameObject);
			}
		}
	}

	public void ReceivePacket(int packetId, System.Action done)
	{
		var data = new Dictionary<string, object>();
		data.Add("packet", packetId);

		ApiConnector.Callback cb = delegate(ApiConnector.Response response) {
			// done runs whether or not the garage was full, so the list reloads after every
			// response.
			if((string)new FuzzyValue(response.data)["result"] == "garage_full") {
				GeneralTop.Veil.PopupMessage("パーツ所持数が最大のため、\nパーツは受け取ることができませんでした。", "warning");
			} else {
				ManagerSFX.Play(DataSFX.content.s33_getPrice);
			}
			done();
		};
		ApiConnector.getInstance().Post("PacketReceive", data, cb);
	}
}
