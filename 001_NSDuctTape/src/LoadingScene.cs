/*
 * Shows a random screenshot and tip while it downloads the images a scene needs, then hands over
 * to that scene. SceneParams[0] is either a march ID or a list of image paths, SceneParams[1] is
 * the target scene name, and any further entries are passed on. Given an ID, ScanMarch requests
 * the march data, and its callback replaces SceneParams with the collected paths, "Quest" and the
 * response data.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScene : MonoBehaviour {
	public List<Sprite> Shots;

	private UILabel monitor;

	public IEnumerator Start () {
		this.monitor = transform.Find("Monitor").GetComponent<UILabel>();
		// Random.Range excludes its upper bound, so Shots needs at least one entry.
		int index = UnityEngine.Random.Range(0, Shots.Count);
		transform.Find("Shot").GetComponent<UI2DSprite>().sprite2D = Shots[index];
		transform.Find("Tips").GetComponent<UILabel>().text = DecideTips();

		// Yields on each frame until the request callback swaps index 0 from the ID to the path
		// list.
		if (MyApplication.SceneParams[0] is int) {
			this.ScanMarch((int)MyApplication.SceneParams[0]);
			while (MyApplication.SceneParams[0] is int) {
				yield return true;
			}
		}

		foreach (string path in (IList)MyApplication.SceneParams[0]) {
			LateResource.Ready(path);
		}

		yield return StartCoroutine(LateResource.WaitForDownloads());

		// Drops the path list and scene name. For example, {paths, "Quest", data} loads Quest with
		// {data}.
		var pars = new object[MyApplication.SceneParams.Length - 2];
		Array.Copy(MyApplication.SceneParams, 2, pars, 0, pars.Length);
		MyApplication.LoadLevel((string)MyApplication.SceneParams[1], pars);
	}

	public void Update() {
		monitor.text = LateResource.DownloadingCount>0 ? LateResource.DownloadingCount.ToString() : "wait...";
	}

	private void ScanMarch(int marchId) {
		Dictionary<string, object> pars;
		pars = new Dictionary<string, object> {{"march", marchId}};
		ApiConnector.getInstance().Get("MarchBegin", pars, delegate(ApiConnector.Response response) {
			var result = new FuzzyValue(response.data);
			List<string> paths = new List<string>(100);

			paths.Add((string)result["image_landR"]);
			paths.Add((string)result["image_landL"]);
			paths.Add((string)result["image_sky"]);
			if((bool)result["winning_face"]) {
				paths.Add((string)result["winning_face"]);
			}

			foreach (KeyValuePair<string,FuzzyValue> hero in result["heroes"]) {
				scanZenmaroid(paths, hero.Value);
			}

			paths.Add((string)result["pilot_graphic_skill"]);
			paths.Add((string)result["pilot_graphic_lb"]);

			if ((bool)result["supporter"]) {
				paths.Add((string)result["supporter"]["graphic"]);
			}

			foreach (KeyValuePair<string,FuzzyValue> stage in result["stages"]) {
				if ((bool)stage.Value["pilot_graphic"]) {
					paths.Add((string)stage.Value["pilot_graphic"]);
				}
				foreach (KeyValuePair<string,FuzzyValue> zenmaroid in stage.Value["enemies"]) {
					scanZenmaroid(paths, zenmaroid.Value);
				}
			}
			
			MyApplication.SceneParams = new object[]{paths, "Quest", response.data};
		});
	}

	private void scanZenmaroid(List<string> result, FuzzyValue zenmaroid) {
		// Falsy entries add nothing. Otherwise the body graphic and three arm graphics are added,
		// so each arms list needs at least three entries.
		if (!(bool)zenmaroid) {
			return;
		}
		result.Add((string)zenmaroid["body"]["graph_overall"]);
		result.Add((string)zenmaroid["arms"][0]["graph_overall"]);
		result.Add((string)zenmaroid["arms"][1]["graph_overall"]);
		result.Add((string)zenmaroid["arms"][2]["graph_overall"]);
	}

	private string DecideTips() {
		TextAsset tips = Resources.Load<TextAsset>("Tips");
		// Entries in the Tips text are separated by "====", and the random index can pick any of
		// them.
		string[] tipsList = tips.text.Split(new string[]{"===="}, StringSplitOptions.None);
		int index = UnityEngine.Random.Range(0, tipsList.Length);
		return tipsList[index];
	}
}
