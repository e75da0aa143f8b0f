/*
 * Static holder for the FX_Beam scene object and its ParticleSystem. Init must run first, and it
 * finds the object by name.
 */
using UnityEngine;

public class TestObj
{
	public static string		m_strFX_Beam;
	
	// オブジェクト系
	public static GameObject		goFX_Beam;

	// パーティクル.
	public static ParticleSystem	psFX_Beam;

	//==============================
	//	初期化処理
	//==============================
	public static void Init()
	{
		m_strFX_Beam = "FX_Beam";

		goFX_Beam = GameObject.Find (m_strFX_Beam);
		psFX_Beam = goFX_Beam.GetComponent<ParticleSystem> ();
	}
}
