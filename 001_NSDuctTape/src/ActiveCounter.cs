/*
 * Keeps the game object active only while ActiveCount is above zero, reapplying that after every
 * write and on Start.
 */
using UnityEngine;

public class ActiveCounter : MonoBehaviour {

	public int	ActiveCount {
		get {
			return m_activeCount;
		}
		set {
			// Negative writes clamp to zero.
			if( value < 0 )	{
				value = 0;
			}
			
			m_activeCount = value;
			
			RefreshActiveness();
		}
	}

	
	// メンバ変数
	private int		m_activeCount = 0;
	
	
	// Use this for initialization
	public void Start () {
		// Applies the initial count of zero on Start.
		RefreshActiveness();
	}

	// ActiveCount の状態に応じて、オブジェクトの有効状態を設定する
	private void RefreshActiveness() {
		this.gameObject.SetActive( m_activeCount > 0 );
	}

}
