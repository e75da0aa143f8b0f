/*
 * Darkens the screen around a rectangle with four bars and four rounded corners, leaving the
 * target open. The Show overloads narrow down in steps: a target object gives a size from its
 * sprite type, a world position and size become a rectangle in the panel's local space through a
 * hidden dummy object, and the rectangle sets each bar's size, position and collider. Coordinates
 * assume a 980 by 660 area centered on the origin with y pointing up. Init caches the sprite and
 * collider components once and hides the dummy.
 */
using UnityEngine;

//==============
[System.Serializable]
public class TutorialSpotLight : MonoBehaviour
//==============
{
	//----
	const float				SCREEN_WIDTH = 980.0f;
	const float				SCREEN_HEIGHT = 660.0f;
	//----

	public GameObject	goTop;
	public GameObject	goBottom;
	public GameObject	goLeft;
	public GameObject	goRight;
	public GameObject	goRoundLeftTop;
	public GameObject	goRoundRightTop;
	public GameObject	goRoundLeftBottom;
	public GameObject	goRoundRightBottom;

	public GameObject	goDummyButton;

	UISprite			m_cUISpriteTop; 
	UISprite			m_cUISpriteBottom;
	UISprite			m_cUISpriteLeft; 
	UISprite			m_cUISpriteRight;

	BoxCollider			m_cBoxColliderTop; 
	BoxCollider			m_cBoxColliderBottom; 
	BoxCollider			m_cBoxColliderLeft; 
	BoxCollider			m_cBoxColliderRight; 

	bool				m_bInitDone = false;

	public void Show( 
		GameObject					goButton,
		PICTURE_TYPE	pictureType)
	{
		Vector2					picScale;

		switch( pictureType ){
		case PICTURE_TYPE._UISprite:
			// NGUI widgets give their size in pixels directly.
			picScale.x = (int)goButton.GetComponent<UISprite>().width;
			picScale.y = (int)goButton.GetComponent<UISprite>().height;
			break;
		case PICTURE_TYPE._UI2DSprite:
			picScale.x = (int)goButton.GetComponent<UI2DSprite>().width;
			picScale.y = (int)goButton.GetComponent<UI2DSprite>().height;
			break;
		default:
			//表示はスプライトそのもののサイズ、画像の境界線を触れているか判定しますので、
			//ピクセルサイズは意味がありません
			float PIXEL_PER_UNIT = 100.0f;
			//Spriteの設定画像、実画像、Widthがメモリ上に残りましたので、補正が必要
			picScale.x = 
				goButton.GetComponent<SpriteRenderer>().sprite.rect.width * goButton.transform.localScale.x / PIXEL_PER_UNIT;
			picScale.y = 
				goButton.GetComponent<SpriteRenderer>().sprite.rect.height * goButton.transform.localScale.y / PIXEL_PER_UNIT;
			break;
		}
		
		Show(goButton.transform.position, picScale);
	}

	public void Show( 
		Vector2					worldPosition,
		Vector2						localScale)
	{
		// The dummy converts the world position into this panel's local coordinates.
		goDummyButton.transform.position = worldPosition;

		float					x = goDummyButton.transform.localPosition.x - localScale.x/2;
		// x is the left edge and y the top edge: local (0, 0) with size (100, 60) gives Rect(-50,
		// 30, 100, 60).
		float					y = goDummyButton.transform.localPosition.y + localScale.y/2;

		Show(new Rect(x, y, localScale.x, localScale.y));
	}

	public void Show( Rect		rectParam )
	{
		Debug.Log("TutorialSpotLight.Show(" + rectParam.left + "," + rectParam.top + "," + rectParam.width + "," + rectParam.height + ")" );

		Init();

		// The hole is padded by 16 in each dimension.
		Rect					rectScreenButton = new Rect( 
			rectParam.left,
			rectParam.top,
			rectParam.width+16,
			rectParam.height+16
		);

		// 上下
		m_cUISpriteTop.height		= (int)(SCREEN_HEIGHT/2 - rectScreenButton.top);
		// With top 40 and padded height 76: top bar 330 - 40 = 290, bottom bar 330 + (40 - 76) =
		// 294.
		m_cUISpriteBottom.height	= (int)(SCREEN_HEIGHT/2 + ( rectScreenButton.top - rectScreenButton.height));

		// 左右
		m_cUISpriteLeft.width	= (int)(SCREEN_WIDTH/2 + rectScreenButton.left);
		// Side bars fill the height between top and bottom bars: 660 - (290 + 294) = 76.
		m_cUISpriteLeft.height	= ((int)SCREEN_HEIGHT) - (m_cUISpriteTop.height + m_cUISpriteBottom.height);
		// With left -50 and padded width 116: left bar 490 - 50 = 440, right bar 490 - 66 = 424,
		// and 440 + 116 + 424 = 980.
		m_cUISpriteRight.width	= (int)(SCREEN_WIDTH/2 - ( rectScreenButton.left + rectScreenButton.width ));
		m_cUISpriteRight.height	= ((int)SCREEN_HEIGHT) - (m_cUISpriteTop.height + m_cUISpriteBottom.height);

		// 上下
		oCommon.SetObjectPos( goTop, 
			0.0f,
			SCREEN_HEIGHT/2 - m_cUISpriteTop.height/2.0f + 8.0f
		 );	// 縦幅*1スケールで配置しているので、上下ズレを補正を入れる。
		// Each bar is centered on its own half-height from the screen edge, with the same +8
		// vertical shift as the top bar.
		oCommon.SetObjectPos( goBottom, 
			0.0f, 
		    -SCREEN_HEIGHT/2 + m_cUISpriteBottom.height/2.0f + 8.0f 
		);

		// 左右
		oCommon.SetObjectPos( goLeft, 
		    -SCREEN_WIDTH/2 + m_cUISpriteLeft.width/2.0f - 8.0f, 
		    ((int)SCREEN_HEIGHT/2) - m_cUISpriteTop.height - m_cUISpriteLeft.height/2.0f + 8.0f
		);
		// Vertical center uses the left bar's height; both side bars have the same height.
		oCommon.SetObjectPos( goRight, 
		    SCREEN_WIDTH/2 - m_cUISpriteRight.width/2.0f - 8.0f, 
            ((int)SCREEN_HEIGHT/2) - m_cUISpriteTop.height - m_cUISpriteLeft.height/2.0f + 8.0f
		);

		// 当たり判定
		m_cBoxColliderTop.size		= new Vector2( m_cUISpriteTop.width, m_cUISpriteTop.height );
		// Colliders match the bar sizes so input outside the hole is caught while the hole stays
		// free.
		m_cBoxColliderBottom.size	= new Vector2( m_cUISpriteBottom.width, m_cUISpriteBottom.height );
		m_cBoxColliderLeft.size		= new Vector2( m_cUISpriteLeft.width, m_cUISpriteLeft.height );
		m_cBoxColliderRight.size	= new Vector2( m_cUISpriteRight.width, m_cUISpriteRight.height );

		// 四隅の丸
		oCommon.SetObjectPos( goRoundLeftTop, 
		    -SCREEN_WIDTH/2 + m_cUISpriteLeft.width + 8.0f - 8.0f,
		    ((int)SCREEN_HEIGHT/2) - m_cUISpriteTop.height - 8.0f + 8.0f
		 );

		// The right-hand corners sit 16 inside the hole's right edge; the left-hand ones sit on
		// its left edge.
		oCommon.SetObjectPos( goRoundRightTop, 
		    SCREEN_WIDTH/2 - m_cUISpriteRight.width - 8.0f - 8.0f, 
		    ((int)SCREEN_HEIGHT/2) - m_cUISpriteTop.height - 8.0f + 8.0f
		);

		// The bottom corners sit 16 above the hole's bottom edge, measured from the top bar and
		// side bar heights.
		oCommon.SetObjectPos( goRoundLeftBottom, 
		    -SCREEN_WIDTH/2 + m_cUISpriteLeft.width + 8.0f - 8.0f, 
		    ((int)SCREEN_HEIGHT/2) - m_cUISpriteTop.height - m_cUISpriteLeft.height + 8.0f + 8.0f
		);

		oCommon.SetObjectPos( goRoundRightBottom, 
		    SCREEN_WIDTH/2 - m_cUISpriteRight.width - 8.0f - 8.0f, 
		    ((int)SCREEN_HEIGHT/2) - m_cUISpriteTop.height - m_cUISpriteLeft.height + 8.0f + 8.0f
		);

		// Shown only after every piece has been sized and placed.
		gameObject.SetActive(true);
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
		// Show calls this too, so the components are ready even if Show runs before Start.
		if( m_bInitDone == true ){
			return;
		}
		m_bInitDone = true;

		m_cUISpriteTop		= goTop.GetComponent<UISprite>();
		m_cUISpriteBottom	= goBottom.GetComponent<UISprite>();
		m_cUISpriteLeft		= goLeft.GetComponent<UISprite>();
		m_cUISpriteRight	= goRight.GetComponent<UISprite>();
		m_cBoxColliderTop	= goTop.GetComponent<BoxCollider>();
		m_cBoxColliderBottom	= goBottom.GetComponent<BoxCollider>();
		m_cBoxColliderLeft	= goLeft.GetComponent<BoxCollider>();
		m_cBoxColliderRight	= goRight.GetComponent<BoxCollider>();

		// The dummy is used only for its transform, never shown.
		goDummyButton.SetActive( false );
	}
	
	//上下左右の塗りつぶしの時はオブジェクトの座標を取得する
	//Cubeみたいなシルエットがあり、コライダがないImageはオブジェクトのスケールであってるはず？
	//を取っています、なので計算に使わないなら、必要ないです。
	public enum PICTURE_TYPE{
		/// <summary>
		/// Chooses how the first Show reads the target's size: NGUI width and height, or sprite
		/// pixels for any other value.
		/// </summary>
		_UISprite = 0,
		_UI2DSprite,
		_SpriteRenderer,
	}
}
