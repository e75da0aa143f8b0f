/*
 * Plays a timed cut-in for the LB move, with a longer variant when bSuperLB is set. Init converts
 * fixed offsets from the current quest time into absolute timestamps, prepares the panel objects
 * and copies the player's unit textures into the cut-in frames. Do is then called every frame. It
 * runs two independent checks against the timer: one moves the frame screens in, shakes them,
 * holds them and moves them out; the other flashes and fades the logos. In the super variant the
 * second check adds a relight and glass-shatter phase and keeps the logo on longer. Do returns
 * NEXT on every call once the move-out has ended.
 */
using UnityEngine;

public class QuestShowCutin_LB {

	/// <summary>
	/// These fields hold absolute quest-timer seconds set by Init, not durations.
	/// </summary>
	static float	m_fScreenMoveInStartSec;
	static float	m_fScreenMoveInEndSec;
	static float	m_fScreenShakeEndSec;
	static float	m_fLogoLBStartSec;
	static float	m_fLogoLBFlashLightEndSec;
	static float	m_fLogoLBFlashDarkStartSec;
	static float	m_fLogoLBFlashDarkEndSec;
	static float	m_fLogoLBFlashReLightStartSec;
	static float	m_fLogoLBFlashReLightEndSec;
	static float	m_fSEShattered2StartSec;
	static float	m_fShatteredEndSec;
	static float	m_fLogoEndSec;
	static float	m_fScreenMoveOutStartSec;
	static float	m_fScreenMoveOutEndSec;
	/// <summary>
	/// One-shot flags, so each sound and each object swap fires only once per cut-in.
	/// </summary>
	static bool		m_bCutinSEDone;
	static bool		m_bFXShutteredDone;
	static bool		m_bSEShuttered2Done;
	static bool		m_bLBBGShowDone;
	static bool		m_bSuperLB;


	public static void Init(bool bSuperLB){

		m_bSuperLB = bSuperLB;

		m_fScreenMoveInStartSec			= QuestCommon.m_fTimerSec +	0.0f;
		m_fScreenMoveInEndSec			= QuestCommon.m_fTimerSec +	0.5f;
		m_fScreenShakeEndSec			= QuestCommon.m_fTimerSec +	1.5f;
		m_fLogoLBStartSec				= QuestCommon.m_fTimerSec +	0.5f;
		m_fLogoLBFlashLightEndSec		= QuestCommon.m_fTimerSec +	0.6f;
		m_fLogoLBFlashDarkStartSec		= QuestCommon.m_fTimerSec +	0.6f;
		m_fLogoLBFlashDarkEndSec		= QuestCommon.m_fTimerSec +	1.2f;
		// Normal LB: the logo ends 0.8 s after the dark flash ends, at start + 2.0 s. Super LB:
		// relight runs from 2.0 to 2.1 s, the second shatter sound plays at 2.3 s, the shatter
		// ends at 3.1 s and the logo ends at 4.6 s.
		if(!m_bSuperLB){
			m_fLogoEndSec				= m_fLogoLBFlashDarkEndSec +0.8f;
		}
		else{
			m_fLogoLBFlashReLightStartSec	= m_fLogoLBFlashDarkEndSec +	0.8f;
			m_fLogoLBFlashReLightEndSec		= m_fLogoLBFlashDarkEndSec +	0.9f;
			m_fSEShattered2StartSec			= m_fLogoLBFlashDarkEndSec +	1.1f;
			m_fShatteredEndSec				= m_fLogoLBFlashDarkEndSec +	1.9f;
			m_fLogoEndSec					= m_fLogoLBFlashDarkEndSec +	3.4f;
		}
		// The screens move out as soon as the logo ends, over 0.5 s; that is 2.0 to 2.5 s for
		// normal and 4.6 to 5.1 s for super.
		m_fScreenMoveOutStartSec		= m_fLogoEndSec;
		m_fScreenMoveOutEndSec			= m_fLogoEndSec +			0.5f;

		QuestObj.goPanelCutin.SetActive(true);
		QuestObj.goCutinLBBase.SetActive(true);
		QuestObj.goCutinLBScreenBase.SetActive(true);

		// カットイン厚紙枠の表示
		for(int i=0; i < 3; i++){
			for(int j=0; j < 4; j++){

				if(!QuestDebug.noCutinZenmaroidLoad){
					int iZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder(0, i);
					if(iZenmaroidIdx == -1) continue;	// 3機未満で出撃した場合の空き枠
					UITexture	goDstTex	= QuestObj.goZenmaroidParts[0, iZenmaroidIdx, j].GetComponent<UITexture>();

					if(!QuestDebug.noCutinZenmaroidShow){
						UITexture	goSrcTex	= QuestObj.goCutinLBParts[i, j].GetComponent<UITexture>();
						goSrcTex.mainTexture = goDstTex.mainTexture;
						goSrcTex.depth = goDstTex.depth;
					}
				}
			}
		}

		if(!QuestDebug.noCutinCharacterLoad){
			// The pilot face texture is assigned only when the resource is complete as soon as it
			// is created; the face object is activated either way.
			LateResource	late = new LateResource(QuestData.pilot_graphic_lb);
			if(late.Complete){
				if(!QuestDebug.noCutinCharacterShow)
					QuestObj.goCutinLBFace.GetComponent<UITexture>().mainTexture = (Texture)late.GetGraphic();
			}
		}
		QuestObj.goCutinLBFace.SetActive(true);

		for(int i=0; i < 4; i++){
			if(!QuestDebug.noCutinFrameShow)
				QuestObj.goCutinLBScreen[i].SetActive(true);
			// Every screen starts at its off-screen start position, with the white, shatter and
			// super background layers hidden.
			oCommon.SetObjectPos(QuestObj.goCutinLBScreen[i], QuestObj.posCutinLBScreenStart[i].x, QuestObj.posCutinLBScreenStart[i].y);
			QuestObj.goCutinLBWhite[i].SetActive(false);
			QuestObj.goCutinLBShattered[i].SetActive(false);
			QuestObj.goCutinLBBG[i].SetActive(true);
			QuestObj.goCutinLBBGSuper[i].SetActive(false);
		}
		QuestObj.goCutinLBLogoLB.SetActive(false);
		QuestObj.goCutinLBLogoLBFlash.SetActive(false);
		QuestObj.goCutinLBLogoSLB.SetActive(false);
		// Flash alpha is reset so that a cut-in replayed after an earlier one does not inherit a
		// faded value.
		oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLBFlash, 1f, 1f, 1f, 1f);

		m_bCutinSEDone = false;
		m_bFXShutteredDone = false;
		m_bSEShuttered2Done = false;
		m_bLBBGShowDone = false;


		// The hit combo display is hidden while the cut-in plays and shown again when it ends.
		if(QuestCommon.m_iLaunchLevelNow > 0){
			QuestObj.goHitComboBase.SetActive(false);
		}

		QuestCommon.ShowZenmaroidStatusPos(false);

		QuestCommon.m_iTotalLB++;
	}
	public static Q_GAME_STATE_RET Do(){

		int					i;
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.CONTINUE;
		float				fPercent;

		// Only the first matching window in this chain runs each frame, so each screen phase
		// excludes the others.
		if(QuestTimer.IsBetween(m_fScreenMoveInStartSec, m_fScreenMoveInEndSec)){

			// fPercent is the progress through the current window and drives the move from the
			// start positions to the on-screen positions.
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fScreenMoveInStartSec, m_fScreenMoveInEndSec, oCommon.ACCEL.NONE, 1);
			for(i=0; i < QuestObj.goCutinLBScreen.Length; i++){
				oCommon.MoveObject(QuestObj.goCutinLBScreen[i], fPercent, QuestObj.posCutinLBScreenStart[i].x, QuestObj.posCutinLBScreenStart[i].y, QuestObj.posCutinLBScreen[i].x, QuestObj.posCutinLBScreen[i].y);
			}

			if(!m_bCutinSEDone){
				m_bCutinSEDone = true;
				ManagerSFX.Play(DataSFX.content.s17_cutin);
			}
		}
		else if(QuestTimer.IsBetween(m_fScreenMoveInEndSec, m_fScreenShakeEndSec)){

			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fScreenMoveInEndSec, m_fScreenShakeEndSec, oCommon.ACCEL.NONE, 1);
			for(i=0; i < QuestObj.goCutinLBScreen.Length; i++){
				oCommon.SetObjectPos(QuestObj.goCutinLBScreen[i], QuestObj.posCutinLBScreen[i].x, QuestObj.posCutinLBScreen[i].y);
			}

			// The shake range shrinks as the window runs. At 0% it is ±10, at 50% ±5, and at 100%
			// it reaches 0, after the int cast.
			QuestShowShake.Do(QuestObj.goCutinLBScreenBase, -(int)((1f - fPercent) * 10), (int)((1f - fPercent) * 10), -(int)((1f - fPercent) * 10), (int)((1f - fPercent) * 10));

			if(!m_bLBBGShowDone){
				m_bLBBGShowDone = true;

				// The stage background is swapped for the LB background only once, on the first
				// shake frame; the boss and normal stages hide different objects.
				if(!QuestCommon.m_bBossBG){
					QuestObj.goBGGround[0].SetActive(false);
					QuestObj.goBGGround[1].SetActive(false);
					QuestObj.goBGSky.SetActive(false);
				}
				else{
					QuestFX.goBossBG[1].SetActive(false);
				}
				QuestFX.goLBBG.SetActive(true);
			}
		}
		else if(QuestTimer.IsBetween(m_fScreenShakeEndSec, m_fScreenMoveOutStartSec)){

			// Stops the shake and holds the frames still until the move-out begins.
			QuestShowShake.End(QuestObj.goCutinLBScreenBase);
		}
		else if(QuestTimer.IsBetween(m_fScreenMoveOutStartSec, m_fScreenMoveOutEndSec)){

			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fScreenMoveOutStartSec, m_fScreenMoveOutEndSec, oCommon.ACCEL.NONE, 1);
			for(i=0; i < QuestObj.goCutinLBScreen.Length; i++){
				oCommon.MoveObject(QuestObj.goCutinLBScreen[i], fPercent, QuestObj.posCutinLBScreen[i].x, QuestObj.posCutinLBScreen[i].y, QuestObj.posCutinLBScreenStart[i].x, QuestObj.posCutinLBScreenStart[i].y);
			}
		}
		else if(QuestTimer.IsBetween(m_fScreenMoveOutEndSec)){

			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fScreenMoveOutEndSec, m_fScreenShakeEndSec, oCommon.ACCEL.NONE, 1);
			for(i=0; i < QuestObj.goCutinLBScreen.Length; i++){
				oCommon.SetObjectPos(QuestObj.goCutinLBScreen[i], QuestObj.posCutinLBScreenStart[i].x, QuestObj.posCutinLBScreenStart[i].y);
			}
			// Restores everything Init changed. This branch runs on every call after the move-out,
			// so Do keeps returning NEXT.
			QuestObj.goCutinLBScreenBase.SetActive(false);

			QuestObj.goCutinLBBase.SetActive(false);
			QuestObj.goPanelCutin.SetActive(false);
			QuestCommon.ShowZenmaroidStatusPos(true);

			if(QuestCommon.m_iLaunchLevelNow > 0){
				QuestObj.goHitComboBase.SetActive(true);
			}
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		// ロゴ表示
		if(QuestTimer.IsBetween(m_fLogoLBStartSec, m_fLogoLBFlashLightEndSec)){
			QuestObj.goCutinLBLogoLB.SetActive(true);
			QuestObj.goCutinLBLogoLBFlash.SetActive(true);
			// The ramp is measured from 0.2 s before the window opens, so the flash does not begin
			// at zero opacity.
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fLogoLBStartSec - 0.2f, m_fLogoLBFlashLightEndSec, oCommon.ACCEL.NONE, 0);
			oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLB, 1f, 1f, 1f, 1f);
			oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLBFlash, 1f, 1f, 1f, fPercent);
		}
		else if(QuestTimer.IsBetween(m_fLogoLBFlashLightEndSec, m_fLogoLBFlashDarkStartSec)){
			oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLBFlash, 1f, 1f, 1f, 1f);
		}
		else if(QuestTimer.IsBetween(m_fLogoLBFlashDarkStartSec, m_fLogoLBFlashDarkEndSec)){
			// The flash fades out between 0.6 and 1.2 s, using the GAIN curve instead of the
			// linear one.
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fLogoLBFlashDarkStartSec, m_fLogoLBFlashDarkEndSec, oCommon.ACCEL.GAIN, 1);
			oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLBFlash, 1f, 1f, 1f, 1f - fPercent);
		}
		if(!m_bSuperLB){
			// Normal LB: the flash stays transparent until the logo ends, and then both logo
			// objects are hidden.
			if(QuestTimer.IsBetween(m_fLogoLBFlashDarkEndSec, m_fLogoEndSec)){
				oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLBFlash, 1f, 1f, 1f, 0f);
			}
			else if(QuestTimer.IsBetween(m_fLogoEndSec)){
				QuestObj.goCutinLBLogoLB.SetActive(false);
				QuestObj.goCutinLBLogoLBFlash.SetActive(false);
			}
		}
		else{
			if(QuestTimer.IsBetween(m_fLogoLBFlashDarkEndSec, m_fLogoLBFlashReLightStartSec)){
				oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLBFlash, 1f, 1f, 1f, 0f);
			}
			else if(QuestTimer.IsBetween(m_fLogoLBFlashReLightStartSec, m_fLogoLBFlashReLightEndSec)){
				// Super LB: the LB logo and flash come back and fade in again, starting 0.2 s
				// early as in the first flash.
				QuestObj.goCutinLBLogoLBFlash.SetActive(true);
				QuestObj.goCutinLBLogoLB.SetActive(true);
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fLogoLBFlashReLightStartSec - 0.2f, m_fLogoLBFlashReLightEndSec, oCommon.ACCEL.NONE, 0);
				oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLBFlash, 1f, 1f, 1f, fPercent);
			}
			else if(QuestTimer.IsBetween(m_fLogoLBFlashReLightEndSec, m_fShatteredEndSec)){

				// On the first frame of the shatter phase, the break sound starts, white overlays
				// cover each screen, the shatter effects start, and each background switches to
				// its super version.
				if(!m_bFXShutteredDone){
					m_bFXShutteredDone = true;
					ManagerSFX.Play(DataSFX.content.s37_glassBreakStart);

					for(i=0; i < 4; i++){

						QuestObj.goCutinLBWhite[i].SetActive(true);
						oCommon.SetUISpriteColor(QuestObj.goCutinLBWhite[i], 1f, 1f, 1f, 1f);
						QuestFX.Activate(QuestObj.goCutinLBShattered[i], true);
						QuestObj.goCutinLBBG[i].SetActive(false);
						QuestObj.goCutinLBBGSuper[i].SetActive(true);
					}
				}
				// The second break sound plays once, 1.1 s after the dark flash ends.
				if(QuestTimer.IsBetween(m_fSEShattered2StartSec) && !m_bSEShuttered2Done){
					m_bSEShuttered2Done = true;
					ManagerSFX.Play(DataSFX.content.s38_glassBreakEnd);
				}

				QuestObj.goCutinLBLogoSLB.SetActive(true);
				// The LB logo, the flash and the white overlays fade out while the super logo
				// fades in, all over the shatter window.
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fLogoLBFlashReLightEndSec, m_fShatteredEndSec, oCommon.ACCEL.NONE, 0);
				oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLBFlash, 1f, 1f, 1f, 1f - fPercent);
				oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoLB, 1f, 1f, 1f, 1f - fPercent);
				oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoSLB, 1f, 1f, 1f, fPercent);
				for(i=0; i < 4; i++){
					oCommon.SetUISpriteColor(QuestObj.goCutinLBWhite[i], 1f, 1f, 1f, 1f - fPercent);
				}
			}
			else if(QuestTimer.IsBetween(m_fShatteredEndSec, m_fLogoEndSec)){
				// After the shatter, the effects stop, the super logo is fully opaque, and the old
				// LB logos are hidden.
				for(i=0; i < 4; i++){
					QuestFX.Activate(QuestObj.goCutinLBShattered[i], false);
				}
				oCommon.SetUISpriteColor(QuestObj.goCutinLBLogoSLB, 1f, 1f, 1f, 1f);
				QuestObj.goCutinLBLogoLBFlash.SetActive(false);
				QuestObj.goCutinLBLogoLB.SetActive(false);
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fShatteredEndSec, m_fLogoEndSec, oCommon.ACCEL.NONE, 0);
			}
			else if(QuestTimer.IsBetween(m_fLogoEndSec)){
				// After the logo end, every logo object stays hidden for the move-out and
				// afterward.
				QuestObj.goCutinLBLogoLBFlash.SetActive(false);
				QuestObj.goCutinLBLogoLB.SetActive(false);
				QuestObj.goCutinLBLogoSLB.SetActive(false);
			}
		}
		return eRet;
	}
}
