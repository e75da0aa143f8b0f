/*
 * A cycling button over a dictionary of code-to-label entries. Index selects the entry, Current
 * maps it to and from its key, and the Label shows the entry's label with an order suffix when
 * Reversable. Click steps through the entries, showing each one first in normal order and then
 * reversed when Reversable. Click and Switch raise OnSwitch, while Initialize does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class ListSwitch : MonoBehaviour
{
	public Dictionary<string, string> Entries;

	public int Index;

	public bool Reversable;

	public bool Reverse;

	public event Action<ListSwitch> OnSwitch;

	public string Caption
	{
		set
		{
			this.transform.Find("Caption").GetComponent<UILabel>().text = value;
		}
	}

	public string Current
	{
		get
		{
			// ElementAt uses the dictionary's enumeration order, the same order the setter walks.
			return this.Entries.ElementAt(this.Index).Key;
		}
		set
		{
			int index = 0;
			foreach (string key in this.Entries.Keys)
			{
				if (key == value)
				{
					this.Index = index;
					this.RefreshLabel();
					return;
				}
				index++;
			}
		}
	}

	public void Initialize(Dictionary<string, string> entries, string initial = null)
	{
		this.Entries = entries;
		this.Reverse = false;
		this.Index = 0;
		if (initial != null)
		{
			this.Current = initial;
		}
		this.RefreshLabel();
	}

	public void Switch(string code, bool reverse = false)
	{
		this.Current = code;
		this.Reverse = reverse;
		this.Refresh();
	}

	public void Click()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// With two entries the order is A, A reversed, B, B reversed, and then A again.
		if (this.Reversable && !this.Reverse)
		{
			this.Reverse = true;
		}
		else
		{
			this.Index++;
			if (this.Index >= this.Entries.Count)
			{
				this.Index = 0;
			}
			this.Reverse = false;
		}
		this.Refresh();
	}

	private void Refresh()
	{
		this.RefreshLabel();
		if (this.OnSwitch != null)
		{
			this.OnSwitch(this);
		}
	}

	private void RefreshLabel()
	{
		string label = this.Entries.ElementAt(this.Index).Value;
		string order = string.Empty;
		if (this.Reversable)
		{
			order = ((!this.Reverse) ? "順" : "逆順");
		}
		this.transform.Find("Label").GetComponent<UILabel>().text = label + order;
	}
}
