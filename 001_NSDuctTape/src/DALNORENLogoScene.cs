/*
 * Plays a timed logo intro from a per-frame seconds counter: the backdrop appears, the logo fades
 * in over it, both hold, then both darken before the "Title" scene loads. Start hides both
 * children and zeroes the timer, and Update picks one branch per frame from the elapsed time.
 */
using UnityEngine;

public class DALNORENLogoScene : MonoBehaviour
{
	private float m_fTimerSec;
	private GameObject m_goLogo;
	private GameObject m_goLogoBack;

	void Start()
	{
		// Both children must exist under this object with these exact names, or reading
		// .gameObject from a null Find result throws.
		m_goLogo = transform.Find("Logo").gameObject;
		m_goLogoBack = transform.Find("LogoBack").gameObject;

		m_goLogo.SetActive(false);
		m_goLogoBack.SetActive(false);

		m_fTimerSec = 0;
		ADHandler.ad_start();
	}

	void Update()
	{
		m_fTimerSec += Time.deltaTime;

		// Branches are tested in order, so the 1–3 branch only gets frames that the 1–2 branch has
		// not taken. No branch names the 3–4 span, so the colours set earlier stay as they are
		// then.
		if(oCommon.IsTimerBetween(m_fTimerSec, 0f, 1f))
		{
			m_goLogoBack.SetActive(true);
		}
		else if(oCommon.IsTimerBetween(m_fTimerSec, 1f, 2f))
		{
			m_goLogo.SetActive(true);
			float fAlpha = oCommon.GetPercent(m_fTimerSec, 1f, 2f, oCommon.ACCEL.NONE, (int)0);

			oCommon.SetUI2DSpriteColor(m_goLogo, 1f, 1f, 1f, fAlpha);
			oCommon.SetUI2DSpriteColor(m_goLogoBack, 1f, 1f, 1f, 1f);
		}
		else if(oCommon.IsTimerBetween(m_fTimerSec, 1f, 3f))
		{
			oCommon.SetUI2DSpriteColor(m_goLogo, 1f, 1f, 1f, 1f);
		}
		else if(oCommon.IsTimerBetween(m_fTimerSec, 4f, 5f))
		{
			float fAlpha = oCommon.GetPercent(m_fTimerSec, 4f, 5f, oCommon.ACCEL.NONE, (int)0);

			// RGB drops by the returned fraction while alpha stays 1, so both sprites darken
			// rather than turn transparent.
			oCommon.SetUI2DSpriteColor(m_goLogo, 1f - fAlpha, 1f - fAlpha, 1f - fAlpha, 1f);
			oCommon.SetUI2DSpriteColor(m_goLogoBack, 1f - fAlpha, 1f - fAlpha, 1f - fAlpha, 1f);
		}
		else if(oCommon.IsTimerBetween(m_fTimerSec, 5f))
		{
			m_goLogo.SetActive(false);
			m_goLogoBack.SetActive(false);

			Application.LoadLevel("Title");
		}
	}
}
