/*
 * Reads the deck list, where each deck maps positions to zenmaroids that have four part slots.
 * GetCost sums retention_cost over the parts, and IsAssigned searches the slots for a solid_id.
 * IsAssembling and IsOperable classify a zenmaroid by how many of its four slots are filled.
 */
using System.Collections.Generic;

/// <summary>
/// デッキ一覧。Data[デッキ番号][位置] がゼンマロイドで、body/arm1/arm2/arm3 に装着中のユニットが入る。
/// </summary>
public class PlayerDecks : ServerData
{
	private static readonly string[] Parts = { "body", "arm1", "arm2", "arm3" };

	public PlayerDecks(bool download = true) : base(download) { }

	public new FuzzyValue this[int deckNo] { get { return Data[deckNo]; } }

	public FuzzyValue GetZenmaroid(int deckNo, int position)
	{
		return Data[deckNo][position];
	}

	/// <summary>
	/// 位置 -1 ならデッキ全体のコスト。
	/// </summary>
	public int GetCost(int deckNo, int position)
	{
		int cost = 0;
		foreach (var zenmaroid in Data[deckNo])
		{
			// Keys are compared as strings, so position 2 matches key "2". With -1, every
			// zenmaroid in the deck adds all four part costs.
			if (position >= 0 && zenmaroid.Key != position.ToString()) continue;
			foreach (string part in Parts) cost += (int)zenmaroid.Value[part]["retention_cost"];
		}
		return cost;
	}

	/// <summary>
	/// デッキ番号 -1 なら全デッキから探す。
	/// </summary>
	public bool IsAssigned(int solidId, int deckNo = -1)
	{
		foreach (var deck in Data)
		{
			if (deckNo >= 0 && deck.Key != deckNo.ToString()) continue;
			foreach (var zenmaroid in deck.Value)
				foreach (string part in Parts)
					if ((bool)zenmaroid.Value[part] && (int)zenmaroid.Value[part]["solid_id"] == solidId) return true;
		}
		return false;
	}

	// 組み立て途中: パーツが一部だけ付いている
	public bool IsAssembling(int deckNo, int position)
	{
		int count = PartCount(deckNo, position);
		return 0 < count && count < Parts.Length;
	}

	// 出撃可能: 全パーツが揃っている
	public bool IsOperable(int deckNo, int position)
	{
		return PartCount(deckNo, position) == Parts.Length;
	}

	private int PartCount(int deckNo, int position)
	{
		var zenmaroid = GetZenmaroid(deckNo, position);
		int count = 0;
		foreach (string part in Parts) if ((bool)zenmaroid[part]) count++;
		return count;
	}
}
