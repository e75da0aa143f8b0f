using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 拡張メソッド.
/// </summary>
public static class Extensions
{
	/// <summary>
	/// 親を付け替える. worldPositionStays が true ならワールドでの位置・回転・大きさを, false ならローカルの値を保つ.
	/// </summary>
	public static void SetParentEx(this Transform self, Transform parent, bool worldPositionStays = true)
	{
		self.SetParent(parent, worldPositionStays);
	}

	public static void SetParentEx(this Transform self, GameObject parent, bool worldPositionStays = true)
	{
		self.SetParent(parent == null ? null : parent.transform, worldPositionStays);
	}

	public static void SetParentEx(this GameObject self, Transform parent, bool worldPositionStays = true)
	{
		self.transform.SetParentEx(parent, worldPositionStays);
	}

	public static void SetParentEx(this GameObject self, GameObject parent, bool worldPositionStays = true)
	{
		self.transform.SetParentEx(parent, worldPositionStays);
	}

	/// <summary>
	/// 自分と子孫すべてのレイヤーを変える.
	/// </summary>
	public static void SetLayerRecursive(this GameObject self, int layer)
	{
		self.layer = layer;
		foreach (Transform child in self.transform) child.gameObject.SetLayerRecursive(layer);
	}

	/// <summary>
	/// 自分と子孫すべての NGUI ウィジェットの色を変える.
	/// </summary>
	public static void SetColorRecursive(this GameObject self, Color color)
	{
		foreach (UIWidget w in self.GetComponentsInChildren<UIWidget>(true)) w.color = color;
	}

	/// <summary>
	/// 自分と子孫すべての NGUI ウィジェットの depth を delta だけずらす.
	/// </summary>
	public static void MoveDepthRecursive(this Transform self, int delta)
	{
		foreach (UIWidget w in self.GetComponentsInChildren<UIWidget>(true)) w.depth += delta;
	}

	/// <summary>
	/// 子をすべて外して破棄する (外すので, すぐ後に作る子の順番と数がずれない).
	/// </summary>
	public static void DestroyAllChildren(this Transform self)
	{
		var children = new List<Transform>();
		foreach (Transform child in self) children.Add(child);
		foreach (Transform child in children)
		{
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// y だけ置き換えた値を返す.
	/// </summary>
	public static Vector3 SetY(this Vector3 self, float y)
	{
		self.y = y;
		return self;
	}

	/// <summary>
	/// 右から span 文字ごとに separator を入れる ("1234567" -> "1,234,567"). null はそのまま.
	/// </summary>
	public static string InsertEvery(this string self, int span, string separator)
	{
		if (self == null) return null;
		var sb = new System.Text.StringBuilder(self);
		for (int i = self.Length - span; i > 0; i -= span) sb.Insert(i, separator);
		return sb.ToString();
	}

	/// <summary>
	/// src のキーと値をすべて写す (同じキーは上書き).
	/// </summary>
	public static void Import(this Dictionary<string, object> self, IDictionary<string, object> src)
	{
		foreach (KeyValuePair<string, object> kv in src) self[kv.Key] = kv.Value;
	}

	/// <summary>
	/// 先頭の1文字を大文字にする ("arm1" -> "Arm1"). null と空文字はそのまま.
	/// </summary>
	public static string HeadUpper(this string self)
	{
		if (string.IsNullOrEmpty(self)) return self;
		return char.ToUpperInvariant(self[0]) + self.Substring(1);
	}
}
