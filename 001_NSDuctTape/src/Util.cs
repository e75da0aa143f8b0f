/*
 * Logging helpers over Unity's Debug log. A failed app_assert only logs an error prefixed with
 * "assert:" and execution carries on.
 */
using UnityEngine;

/// <summary>
/// アプリ内の検査とログ.
/// </summary>
public static class Util
{
	public static void app_assert(bool condition, string message)
	{
		if (!condition) Debug.LogError("assert: " + message);
	}

	public static void app_error(string message)
	{
		Debug.LogError(message);
	}

	public static void app_warning(string message)
	{
		Debug.LogWarning(message);
	}
}
