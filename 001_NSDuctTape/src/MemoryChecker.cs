/*
 * The first Toggle creates a persistent object with GUIText and ShowMemory attached. The next call
 * destroys it, and further calls keep alternating.
 */
using UnityEngine;

/// <summary>
/// メモリ使用量の表示 (ShowMemory) を出したり消したりする。シーンをまたいで残る。
/// </summary>
public static class MemoryChecker
{
	private static GameObject checker;

	public static void Toggle()
	{
		if (checker != null)
		{
			Object.Destroy(checker);
			checker = null;
			return;
		}
		checker = new GameObject("MemoryChecker", typeof(GUIText), typeof(ShowMemory));
		checker.transform.position = new Vector3(0, 1, 0); // 画面左上
		Object.DontDestroyOnLoad(checker);
	}
}
