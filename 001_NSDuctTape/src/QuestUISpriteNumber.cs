/*
 * Shows an integer as a row of UISprite children, one per decimal place, each using the atlas
 * sprite named by _spriteHead plus the digit. Init builds the children and measures the digit
 * size, Set writes the digits and positions them by justification, and Clear hides them. Update
 * polls _number and _show every frame, so changing those fields redraws the number. The static
 * overloads fetch the component from a GameObject and call the private versions.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UISpriteを使った汎用数字スプライト
/// </summary>

public class QuestUISpriteNumber : MonoBehaviour
{
		//画像描写方向のジャスティファイ
		public enum JUSTIFY{
			/// <summary>
			/// LEFT starts at 0, CENTER centres the digits actually shown, and any other value
			/// (RIGHT) right-aligns them within the width of _maxDigit places.
			/// </summary>
			LEFT,
			RIGHT,
			CENTER,
		};
		//ゼロ埋め方向
		public enum ZERO{
			PADDING,
			SUPPRESS,
		};
	
		public int _number; //表示する数値
		public int _maxDigit; //表示数の最大桁数
		public float _margin; //余白
		public UIAtlas _atlas; //アトラス参照
		public int _depth; //深さ
		public bool _show; //表示状態
		private bool m_bInit = false; //初期化状態
		/// <summary>
		/// Copies of the last drawn number and show state; Update compares against them to detect
		/// changes.
		/// </summary>
		private int m_iNumberBack; //内部で制御する前回の数値
		private bool m_bShowBack; //内部で制御する前回の表示状態
		private List<GameObject> m_goList; //レンダリングオブジェクト
		public Vector2 _forceScale = new Vector2( 0f, 0f ); //スプライトの全てのサイズをここで決めて（0で無視）
		public JUSTIFY _justify = JUSTIFY.CENTER; //表示揃え
		public string _spriteHead = string.Empty; //スプライト名
		private Vector2 m_scaleSprite = Vector2.zero; //スプライト縦横サイズ

		void Start () {
			//数値 Backup
			m_iNumberBack = _number;
		}

		void Update () {

			//値が変わったか
			if( _number != m_iNumberBack )
			{
				//数値更新
				m_iNumberBack = _number;

				//数値が更新されればShowもね
				_show = true;
				// Setting the copy to true here keeps the show-change block below from calling Set
				// a second time.
				m_bShowBack = true;

				//数値の再設定
				Set();
			}

			//表示状態の変化
			if( _show != m_bShowBack )
			{
				m_bShowBack = _show;
				//表示したいなら
				if( _show == true )
				{
					//スプライトサイズが指定されている場合は
					if( _forceScale.x > 0f && _forceScale.y > 0f )
					{
						m_scaleSprite = _forceScale;
					}
	
					Set();
				}
				else
				{
					Clear();
				}
			}
		}

		/// <summary>
		/// セットアップ		
		/// </summary>
		public static void Init( GameObject goUISpriteNumber, int iMaxDigit, float fMargin, Vector2 vec2ForceScale, JUSTIFY justify, string strAtlas, string strSpriteHead, int iDepth )
		{
			QuestUISpriteNumber cThis = goUISpriteNumber.GetComponent<QuestUISpriteNumber>();
			// The atlas is loaded by Resources path; a missing or wrong-typed asset leaves _atlas
			// null.
			UIAtlas atlas = Resources.Load( strAtlas, typeof( UIAtlas ) ) as UIAtlas;

			cThis._maxDigit = iMaxDigit;
			cThis._margin = fMargin;
			cThis._forceScale = vec2ForceScale;
			cThis._justify = justify;
			cThis._atlas = atlas;
			cThis._spriteHead = strSpriteHead;
			cThis._depth = iDepth;

			cThis.Init();
		}
		private void Init()
		{
			//最大桁数のゲームオブジェクト生成
			int i;
			// Child i holds the 10^i place and is named after it ("1", "10", "100"...), with depth
			// _depth + i.
			int digit = 1;
			if( m_goList == null ){
				m_goList = new List<GameObject>();
			}
			m_goList.Clear();
			for( i=0; i<_maxDigit; i++ )
			{
				//そのナンバーから
				GameObject g = new GameObject( string.Empty + digit );
				g.transform.parent = base.gameObject.transform;
				oCommon.SetObjectPos( g, 0f, 0f, 0f );
				oCommon.SetObjectScale( g, 1f, 1f, 1f ); //見えるようにせよ
				g.layer = g.transform.parent.gameObject.layer;

				UISprite sprite = g.AddComponent<UISprite>();
				sprite.atlas = _atlas;
				sprite.spriteName = _spriteHead + 0;
				sprite.depth = _depth + i;

				//次の桁数
				digit *= 10;

				//格納
				m_goList.Add( g );
			}

			//表示サイズ取得
			if( _forceScale.x > 0f && _forceScale.y > 0f )
			{
				m_scaleSprite = _forceScale;
			}
			else
			{
				UISprite s = m_goList[0].GetComponent<UISprite>();
				s.spriteName = _spriteHead + 0;
				// Without a forced size, the pixel-perfect size of the "0" sprite serves as every
				// digit's width when spacing.
				s.MakePixelPerfect();
				m_scaleSprite = new Vector2( s.width, s.height );
			}

			m_bInit = true;
			// A freshly built number starts hidden until Set or a field change shows it.
			Clear();
		}

	/// <summary>
	/// 数値＋表示	
	/// </summary>
	public static void Set( GameObject goUISpriteNumber, int iNum )
	{
		QuestUISpriteNumber cThis = goUISpriteNumber.GetComponent<QuestUISpriteNumber>();
		cThis._number = iNum;
		cThis._show = true;

		cThis.Set();
	}
	private void Set()
	{
		//念のため
		if( m_bInit == false ){
			Init();
		}

		// digit_2 is the count of characters in the decimal text of _number.
		int i;
		int digit = 1;
		int digit_2;

		//実桁数取得
		digit_2 = ( string.Empty + _number ).Length;

		//Justifyによる値セット
		float start_position;
		switch( _justify )
		{
			case JUSTIFY.LEFT:
				start_position = 0f;
				break;

			case JUSTIFY.CENTER:
				// E.g. width 20, margin 2, _number 305: digit_2 = 3 and CENTER starts at -(22*3)/2
				// = -33; with _maxDigit 5 the RIGHT branch gives -55 + 44 = -11.
				start_position = - ( ( m_scaleSprite.x + _margin ) * digit_2 ) / 2;
				break;

			default:
				start_position = - ( ( m_scaleSprite.x + _margin ) * _maxDigit ) / 2
					+ ( ( m_scaleSprite.x + _margin ) * ( _maxDigit - digit_2 ) );
				break;
		}

		//表示部
		for( i=0; i<_maxDigit; i++ )
		{
			UISprite sprite = m_goList[i].GetComponent<UISprite>();
			// Shows only places up to the highest non-zero one, plus the ones place always, so 0
			// draws a single "0" and no leading zeros appear.
			if( digit <= _number || digit == 1)
			{
				//表示すべき桁
				int work = ( _number / digit ) % 10;
				sprite.spriteName = _spriteHead + work;
				//サイズをセット
				if( _forceScale.x > 0f && _forceScale.y > 0f )
				{
					sprite.SetRect( 0f, 0f, _forceScale.x, _forceScale.y );
				}
				else
				{
					sprite.MakePixelPerfect();
				}

				//座標
				float w = ( ( m_scaleSprite.x + _margin ) * ( digit_2 - i - 1 ) );
				oCommon.SetObjectPos( m_goList[i], start_position + w, 0f );
				m_goList[i].SetActive( true );
			}
			else
			{
				//不要な桁は表示させない
				sprite.spriteName = string.Empty;
				m_goList[i].SetActive( false );
			}
			//次・桁
			digit *= 10;
		}
	}

	/*
	 *Clear
	 */
	public static void Clear( GameObject goUISpriteNumber )
	{
		QuestUISpriteNumber cThis = goUISpriteNumber.GetComponent<QuestUISpriteNumber>();
		cThis.Clear();
	}
	private void Clear()
	{
		if( m_bInit == false ){
			Init();
		}

		//表示部
		for( int i=0; i<m_goList.Count; i++ )
		{
			UISprite sprite = m_goList[i].GetComponent<UISprite>();
			sprite.spriteName = string.Empty;
			m_goList[i].SetActive( false );
		}
		_show = false;
		// Syncing both copies keeps Update from redrawing on the next frame.
		m_bShowBack = _show;
		m_iNumberBack = _number;
	}

	/*
	 *SetColor
	 */
	public static void SetColor( GameObject goUISpriteNumber, float r, float g, float b, float a )
	{
		QuestUISpriteNumber work = goUISpriteNumber.GetComponent<QuestUISpriteNumber>();

		// Builds the children on demand so coloring works even before the first Set or Clear.
		if( work.m_bInit == false ){
			work.Init();
		}

		for( int i=0; i<work.m_goList.Count; i++ )
		{
			oCommon.SetUISpriteColor( work.m_goList[i], r, g, b, a );
		}
	}
}
