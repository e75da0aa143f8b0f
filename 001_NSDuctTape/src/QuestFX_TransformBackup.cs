/*
 * Serializable holder for a local position, rotation and scale, with no behaviour.
 */
using System;
using UnityEngine;

/// <summary>
/// FXのお片づけで戻すTransformの記録
/// </summary>
[Serializable]
public class QuestFX_TransformBackup
{
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
}
