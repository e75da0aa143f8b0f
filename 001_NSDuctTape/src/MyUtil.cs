using UnityEngine;
using System;

/// <summary>
/// ユーティリティー
/// </summary>
public static class MyUtil
{
	/// <summary>
	/// 入力文字列の前後のホワイトスペースを削除し, 制御文字を '_' に置き換えて返す。
	/// </summary>
	/// <param name="input">文字列</param>
	/// <param name="multiLine">改行を含むかどうか</param>
	public static string Sanitize(string input, bool multiLine = false)
	{
		// Normalize and Trim run first, so the index loop only sees the trimmed text; a null input
		// throws here.
		var sanitized = new System.Text.StringBuilder(input.Normalize().Trim());
		for (int i = 0; i < sanitized.Length; i++)
		{
			// In multi-line mode CR and LF are kept and every other control character still
			// becomes '_'.
			if (multiLine && (sanitized[i] == '\r' || sanitized[i] == '\n'))
				continue;
			if (Char.IsControl(sanitized[i]))
				sanitized[i] = '_';
		}
		return sanitized.ToString();
	}
}
