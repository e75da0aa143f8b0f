/*
 * Loops a finger sprite around a saved base local position. A Play call sets the mode, resets the
 * timer and shows the object. Each frame, Update works out the press state and slide offset from
 * the timer modulo that mode's period.
 */
using UnityEngine;

/// <summary>
/// チュートリアルの指。置かれた位置で、タップ・長押し・横スライドの動きを繰り返す。
/// </summary>
public class ThumbAnimation : MonoBehaviour
{
	enum MODE
	{
		TAP,                // 押して離す
		LONG_TAP,           // 押したまま止まる
		SLIDE_HORIZONTAL,   // 押したまま右へ滑らせる
	}

	const float TAP_SEC = 0.8f;
	const float LONG_TAP_SEC = 2.0f;
	const float SLIDE_SEC = 1.5f;
	const float SLIDE_X = 200.0f;
	const float PRESS_Y = -10.0f;     // 押している間に沈む量
	const float PRESS_SCALE = 0.9f;

	private MODE m_eMode = MODE.TAP;
	private float m_fTimerSec;
	private Vector3 m_posBase;

	void Awake()
	{
		m_posBase = transform.localPosition;
	}

	// 対象のオブジェクトの位置に置く
	public void SetPosition(GameObject goTarget)
	{
		transform.position = goTarget.transform.position;
		m_posBase = transform.localPosition;
	}

	// ローカル座標で置く
	public void SetPosition(Vector2 pos)
	{
		m_posBase = new Vector3(pos.x, pos.y, transform.localPosition.z);
		transform.localPosition = m_posBase;
	}

	public void PlayTap(GameObject goTarget)
	{
		SetPosition(goTarget);
		Play(MODE.TAP);
	}

	public void PlayLongTap(GameObject goTarget)
	{
		SetPosition(goTarget);
		Play(MODE.LONG_TAP);
	}

	public void PlaySlideHorizontal()
	{
		// Keeps the current base position, so the slide starts wherever the finger was last
		// placed.
		Play(MODE.SLIDE_HORIZONTAL);
	}

	private void Play(MODE eMode)
	{
		m_eMode = eMode;
		m_fTimerSec = 0;
		gameObject.SetActive(true);
	}

	void Update()
	{
		m_fTimerSec += Time.deltaTime;

		bool bPress = false;
		float fSlide = 0;
		switch (m_eMode)
		{
			case MODE.TAP:
				// Pressed in the second half of each 0.8 s cycle: at 0.5 s, 0.5 % 0.8 = 0.5 > 0.4,
				// so it is pressed.
				bPress = m_fTimerSec % TAP_SEC > TAP_SEC / 2;
				break;
			case MODE.LONG_TAP:
				// Pressed for the last three quarters of each 2 s cycle, from 0.5 s until 2 s.
				bPress = m_fTimerSec % LONG_TAP_SEC > LONG_TAP_SEC / 4;
				break;
			case MODE.SLIDE_HORIZONTAL:
				bPress = true;
				// Moves right linearly from 0 to 200 units over 1.5 s, then jumps back to the
				// start. At 0.75 s the offset is 100.
				fSlide = SLIDE_X * (m_fTimerSec % SLIDE_SEC) / SLIDE_SEC;
				break;
		}

		transform.localPosition = m_posBase + new Vector3(fSlide, bPress ? PRESS_Y : 0, 0);
		float fScale = bPress ? PRESS_SCALE : 1.0f;
		transform.localScale = new Vector3(fScale, fScale, 1);
	}
}
