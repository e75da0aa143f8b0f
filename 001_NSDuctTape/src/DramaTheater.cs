/*
 * Plays a scripted conversation. Play fetches the script from the server and PlayText loads a
 * bundled text asset, and both reset state through Ready first. Begin then parses the script into
 * speaker and text pairs plus variables, and shows the first line. Each tap advances through Next.
 * Past the last line, the object is hidden, OnFinish fires, and the object is destroyed. MoveNext
 * returns playing, so a coroutine that yields this object waits until the drama ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 会話劇。台本を一行ずつ "Name" と "Text" に出し、タップで次の行へ進む。
/// 最後の行の次のタップで自分を非表示にして OnFinish を呼び、フレームの終わりに消える。
/// コルーチンとして待つと終わるまで続く。
/// 台本は一行が一場面で「話者：台詞」か「台詞」、台詞中の \n は改行、# で始まる行は注釈。
/// 「@名前=値」の行はドラマ変数 (Drama) になる（値は文字列、"" と "0" が偽）。
/// 内部ドラマ (PlayText) は Resources/Drama/名前、外部ドラマ (Play) はサーバの DataFetch "Drama" の script。
/// </summary>
public class DramaTheater : MonoBehaviour, IEnumerator
{
	public event Action OnFinish;

	private Dictionary<string, object> variables = new Dictionary<string, object>();
	private List<string[]> lines = new List<string[]>();
	private int lineNo = -1;
	private bool playing;

	// ドラマ変数 (例: hook_ending)
	public FuzzyValue Drama { get { return new FuzzyValue(variables); } }

	public void Play(int dramaId)
	{
		Ready();
		var pars = new Dictionary<string, object> {{"data", "Drama"}, {"drama", dramaId}};
		ApiConnector.getInstance().Get("DataFetch", pars, delegate(ApiConnector.Response response) {
			Begin((string)new FuzzyValue(response.data)["script"]);
		});
	}

	public void PlayText(string dramaName)
	{
		Ready();
		Begin(Resources.Load<TextAsset>("Drama/" + dramaName).text);
	}

	// 台本が届くまでも再生中として扱う
	private void Ready()
	{
		playing = true;
		lineNo = -1;
		variables.Clear();
		lines.Clear();
	}

	private void Begin(string script)
	{
		foreach (string raw in script.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			int eq = line.IndexOf('=');
			// A variable line needs a leading '@' and an '=' after it. For example, "@hook_ending
			// = 1" stores "1" under hook_ending, with both sides trimmed.
			if (line.StartsWith("@") && eq > 0)
			{
				variables[line.Substring(1, eq - 1).Trim()] = line.Substring(eq + 1).Trim();
				continue;
			}
			line = line.Replace("\\n", "\n");
			// Splits on the first full-width colon only. For example, "A：B：C" gives speaker A and
			// text "B：C". A line without a colon gets an empty speaker.
			int colon = line.IndexOf('：');
			lines.Add(colon < 0 ? new string[] { string.Empty, line } : new string[] { line.Substring(0, colon), line.Substring(colon + 1) });
		}
		Next();
	}

	private void Next()
	{
		lineNo++;
		if (lineNo < lines.Count)
		{
			Label("Name").text = lines[lineNo][0];
			Label("Text").text = lines[lineNo][1];
			return;
		}
		playing = false;
		gameObject.SetActive(false);
		if (OnFinish != null) OnFinish();
		Destroy(gameObject);
	}

	// 画面のタップ
	void OnClick()
	{
		if (!playing || lineNo < 0) return;
		ManagerSFX.Play(DataSFX.content.s01_btn);
		Next();
	}

	// 表示先のラベル。シーンに無ければ作る
	private UILabel Label(string name)
	{
		Transform t = transform.Find(name);
		if (t == null)
		{
			t = new GameObject(name).transform;
			t.parent = transform;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			t.gameObject.layer = gameObject.layer;
		}
		UILabel label = t.GetComponent<UILabel>();
		return label != null ? label : t.gameObject.AddComponent<UILabel>();
	}

	// implements IEnumerator

	public bool MoveNext() { return playing; }
	public object Current { get { return null; } }
	public void Reset() { }
}
