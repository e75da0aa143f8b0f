/*
 * Shows "cost/max" in its Value label, with "---" for either value while it is still -1. Start
 * fetches the player status and sets Max from its sustainability. Through IEnumerator another
 * coroutine can yield on this component, because MoveNext stays true until Max has left -1.
 */
using System.Collections;
using UnityEngine;
public class CostDisplayer : MonoBehaviour, IEnumerator
{
	private int max = -1;

	private int cost = -1;

	public int Max
	{
		get
		{
			return this.max;
		}
		set
		{
			this.max = value;
			this.Refresh();
		}
	}

	public int Cost
	{
		get
		{
			return this.cost;
		}
		set
		{
			this.cost = value;
			this.Refresh();
		}
	}

	public bool MoveNext()
	{
		// True means keep waiting, which lasts until Start has set Max.
		return this.max == -1;
	}

	public object Current
	{
		get
		{
			return null;
		}
	}

	public void Reset()
	{
	}

	public IEnumerator Start()
	{
		this.Refresh();
		PlayerStatus status = new PlayerStatus(true);
		yield return base.StartCoroutine(status);
		this.Max = (int)status["sustainability"];
		yield break;
	}

	private void Refresh()
	{
		string str = (this.cost != -1) ? this.cost.ToString() : "---";
		string str2 = (this.max != -1) ? this.max.ToString() : "---";
		this.transform.Find("Value").GetComponent<UILabel>().text = str + "/" + str2;
	}
}
