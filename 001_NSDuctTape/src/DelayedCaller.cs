/*
 * Runs an action after a given number of frames by yielding once per frame in a coroutine on a
 * MonoBehaviour. With frames at 0 or below, the action runs during the call itself.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 指定フレーム数の後に処理を呼ぶ. 呼び出し元のコルーチンとして動くので, そのオブジェクトが無くなれば呼ばれない.
/// </summary>
public static class DelayedCaller
{
	public static void CallDelayed(this MonoBehaviour self, Action action, int frames)
	{
		self.StartCoroutine(Wait(action, frames));
	}

	public static void CallDelayed(GameObject go, Action action, int frames)
	{
		// Uses the first MonoBehaviour that GetComponent finds on go.
		CallDelayed(go.GetComponent<MonoBehaviour>(), action, frames);
	}

	static IEnumerator Wait(Action action, int frames)
	{
		for (int i = 0; i < frames; i++) yield return null;
		action();
	}
}
