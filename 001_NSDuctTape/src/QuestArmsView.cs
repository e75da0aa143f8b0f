/*
 * Controls a weapon panel laid out as three bars of three slots each, held flat in armList.
 * SetArmBtn sets one slot's sprite and ammo display, SetFace sets a bar's portrait, and
 * UseForQuest turns slot buttons on. Init runs once, from Start or from the first public call, and
 * leaves every button and collider disabled and the overlays, particle and dark layers hidden, so
 * buttons stay inert until UseForQuest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------
public class QuestArmsView : MonoBehaviour
//------------------------------------------
{
	public List<QuestArmsViewObjs>		armList;
	public List<GameObject>				goFace;

	public GameObject					goDark;
	public GameObject					goParticle;

	bool								m_bInitDone = false;

	//-------------------------------
	public void SetArmBtn( 
		int					iBarIdx, 
		int					iArmIdx, 
		Q_WEAPON_TYPE		eWeaponType, 
		Q_COLOR_CODE		eColorCode, 
		int					iBullets )
	//-------------------------------
	{
		Init();

		QuestArmsViewObjs	arm = GetArm( iBarIdx, iArmIdx );

		if( eWeaponType != Q_WEAPON_TYPE.none ){
			// The sprite name is built from the enum names, e.g. "btn_weapon_" + color + "_" +
			// weapon type.
			string	strSpriteName = "btn_weapon_" + eColorCode.ToString() + "_" + eWeaponType.ToString();
			oCommon.SetUISprite( arm.goBtnArm, strSpriteName );

			// A count of -1 means unlimited ammo and shows the infinity mark in place of the
			// number.
			if( iBullets != -1 ){
				arm.goArmBase.SetActive(	true );
				QuestUISpriteNumber.Set(	arm.goBulletNum, iBullets );
				arm.goBulletNum.SetActive(	true );
				arm.goInfinite.SetActive(	false );
			}else{
				arm.goArmBase.SetActive(	true );
				arm.goBulletNum.SetActive(	false );
				arm.goInfinite.SetActive(	true );
			}
		}else{
			// An empty slot hides the whole base. The other branches turn the base back on for
			// both finite and unlimited ammo.
			arm.goArmBase.SetActive(	false );
		}
	}

	//-------------------------------
	public void SetFace( int iBarIdx, Texture texture )
	//-------------------------------
	{
		// goFace has one entry per bar, indexed by iBarIdx.
		UITexture	picture = goFace[iBarIdx].GetComponent<UITexture>();

		picture.mainTexture = texture;
	}

	//-------------------------------
	QuestArmsViewObjs GetArm( int iBarIdx, int iArmIdx )
	//-------------------------------
	{
		// Row-major index: bar 2, slot 1 gives 2*3 + 1 = 7, so armList needs nine entries.
		return( armList[ iBarIdx*3 + iArmIdx ] );
	}

	//-------------------------------
	void Start()
	//-------------------------------
	{
		Init();
	}

	//-------------------------------
	void Init()
	//-------------------------------
	{
		// Guard that lets Start and every public method call Init safely in any order.
		if( m_bInitDone == true ){
			return;
		}
		m_bInitDone = true;

		for( int i = 0; i < 3; i++ ){
			for( int j = 0; j < 3; j++ ){
				QuestArmsViewObjs	arm = GetArm( i, j );

				UIButton	uiButton = arm.goBtnArm.GetComponent<UIButton>();
				uiButton.enabled = false;
				BoxCollider boxCollider = arm.goBtnArm.GetComponent<BoxCollider>();
				boxCollider.enabled = false;

				arm.goBtnUsed.SetActive(		false );
				arm.goBtnUnable.SetActive(		false );
				arm.goBtnSkillFlash.SetActive(	false );
				arm.goDebugHitNum.SetActive(	false );
			}
		}

		goParticle.SetActive( false );
		goDark.SetActive( false );
	}

	//-------------------------------
	public void UseForQuest()
	//-------------------------------
	{
		Init();

		for( int i = 0; i < 3; i++ ){
			for( int j = 0; j < 3; j++ ){
				QuestArmsViewObjs	arm = GetArm( i, j );

				UIButton	uiButton = arm.goBtnArm.GetComponent<UIButton>();
				uiButton.enabled = true;
				BoxCollider boxCollider = arm.goBtnArm.GetComponent<BoxCollider>();
				boxCollider.enabled = true;
			}
		}
	}
}

//==========================================
[System.Serializable]
public class QuestArmsViewObjs
{
	public GameObject	goArmBase;
	public GameObject	goBtnArm;
	public GameObject	goBtnUsed;
	public GameObject	goBtnUnable;
	public GameObject	goBtnSkillFlash;
	public GameObject	goBulletCircle;
	public GameObject	goBulletNum;
	public GameObject	goInfinite;
	public GameObject	goDebugHitNum;
}
