// Stand-in for NGUI's UIGrid (the real library is not in the repository).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Reposition lays the active children out in name order, one cell apart.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
			if (transform.GetChild(i).gameObject.activeSelf) list.Add(transform.GetChild(i));
		int n = 0;
		foreach (Transform t in list.OrderBy(t => t.name, System.StringComparer.Ordinal))
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * n, 0f, z) : new Vector3(0f, -cellHeight * n, z);
			++n;
		}
	}
}
