/*
 * Static helpers for Unity scenes and UI label, button, sprite and texture components. Most
 * members come in pairs: a name-based overload resolves the object through Find, which logs an
 * error when nothing matches, and forwards to a GameObject overload that does the work. The
 * position and scale setters read the current local value and write it back only when a component
 * differs. Timing helpers turn elapsed seconds into a fraction, optionally eased by GetPercent,
 * which MoveObject uses to interpolate positions. Other groups load and clone prefabs, set colors
 * and sprites, draw numbers from digit sprites and do angle and distance math.
 */
using UnityEngine;
using System;
using NSDuctTape;

class oCommon
{
	/// <summary>
	/// オブジェクト位置の設定（z は変更しない）
	/// </summary>
	public static void SetObjectPos( string strObj , float x , float y )
	{
		// The name must resolve to an active object, because the GameObject overload reads
		// obj.transform directly; Find has already logged the name if it is missing.
		GameObject obj = oCommon.Find( strObj );
		
		if( obj == null )
		{
		}

		oCommon.SetObjectPos( obj , x , y );
	}
	/// <summary>
	/// オブジェクト位置の設定（z 位置指定可）
	/// </summary>
	public static void SetObjectPos( string strObj , float x , float y , float z )
	{
		GameObject obj = oCommon.Find( strObj );
		
		oCommon.SetObjectPos( obj , x , y , z );
	}
	/// <summary>
	/// オブジェクト位置の設定（z 変更しない）
	/// </summary>
	public static void SetObjectPos( GameObject obj , float x , float y )
	{
		// Passes the current local z back in, so only x and y can change and the four-argument
		// overload sees z as unchanged.
		oCommon.SetObjectPos( obj , x , y , obj.transform.localPosition.z );
	}
	/// <summary>
	/// オブジェクト位置の設定（z 変更も有り）
	/// </summary>
	public static void SetObjectPos( GameObject obj , float x , float y , float z )
	{
		bool bUpdate = false;	// 座標を変更したかどうか
		Vector3 pos;
		
		// localPosition returns a copy of the struct, so edits to pos take effect only through the
		// assignment at the end.
		pos = obj.transform.localPosition;

		if( pos.x != x )
		{
			pos.x = x;
			bUpdate = true;
		}
		
		if( pos.y != y )
		{
			pos.y = y;
			bUpdate = true;
		}
		
		// 動きはないが、将来を考えて実装しておく!
		if( pos.z != z )
		{
			pos.z = z;
			bUpdate = true;
		}
		
		// Skips the transform write when all three components already match exactly, as when the
		// same target is set on every frame.
		if( bUpdate )
		{
			obj.transform.localPosition = pos;
		}
	}
	/// <summary>
	/// オブジェクトを非表示状態にする
	/// </summary>
	public static void HideObject( string strObj )
	{
		GameObject obj = oCommon.Find( strObj );
		
		oCommon.HideObject( obj );
	}
	/// <summary>
	/// オブジェクトを非表示状態にする
	/// </summary>
	public static void HideObject( GameObject obj )
	{
		// Hides the object by moving it to local (10000, 10000) and keeping z. The object stays
		// active, so its scripts keep running and ShowPanel can bring it back by position alone.
		oCommon.SetObjectPos( obj , 10000.0f , 10000.0f );
	}
	
	
	
	
	/// <summary>
	/// オブジェクトスケールの設定（x and y）
	/// </summary>
	public static void SetObjectScale( string strObj , float x , float y )
	{
		GameObject obj = oCommon.Find( strObj );
		
		oCommon.SetObjectScale( obj , x , y );
	}
	/// <summary>
	/// オブジェクトスケールの設定（x and y and z）
	/// </summary>
	public static void SetObjectScale( string strObj , float x , float y , float z )
	{
		GameObject obj = oCommon.Find( strObj );
		
		oCommon.SetObjectScale( obj , x , y , z );
	}
	/// <summary>
	/// オブジェクトスケールの設定（x and y）
	/// </summary>
	public static void SetObjectScale( GameObject obj , float x , float y )
	{
		// Same z-preserving pattern as the two-axis position setter: the current local z is passed
		// through unchanged.
		Vector3 scale = obj.transform.localScale;

		oCommon.SetObjectScale( obj , x , y , scale.z );
	}
	/// <summary>
	/// オブジェクトスケールの設定（x and y and z）
	/// </summary>
	public static void SetObjectScale( GameObject obj , float x , float y , float z )
	{
		bool bUpdate = false;	// 変更したかどうか
		Vector3 scale;
		
		scale = obj.transform.localScale;

		if( scale.x != x )
		{
			scale.x = x;
			bUpdate = true;
		}
		
		if( scale.y != y )
		{
			scale.y = y;
			bUpdate = true;
		}
		
		if( scale.z != z )
		{
			scale.z = z;
			bUpdate = true;
		}

		// Same change-only write as the position setter, working on a copy of localScale.
		if( bUpdate )
		{
			obj.transform.localScale = scale;
		}
	}
	/// <summary>
	/// オブジェクト表面が回転された回転角の設定（x and y and z）
	/// </summary>
	public static void SetObjectRotation( string strObj , float x , float y , float z )
	{
		GameObject obj = oCommon.Find( strObj );
		
		oCommon.SetObjectRotation( obj , x , y , z );
	}
	/// <summary>
	/// オブジェクト表面が回転された回転角の設定（x and y and z）
	/// </summary>
	public static void SetObjectRotation( GameObject obj , float x , float y , float z )
	{
		bool bUpdate = false;	// 変更したかどうか
		Quaternion angle;
		
		angle = obj.transform.localRotation;

		if( angle.x != x )
		{
			bUpdate = true;
		}
		
		if( angle.y != y )
		{
			bUpdate = true;
		}
		
		if( angle.z != z )
		{
			bUpdate = true;
		}

		if( bUpdate )
		{
			// Euler takes degrees and builds a fresh rotation that replaces the old local rotation
			// as a whole.
			obj.transform.localRotation = Quaternion.Euler(x, y, z);
		}
	}
	/// <summary>
	/// オブジェクトの色が変更されたかを判定
	/// </summary>
	public static bool IsObjectColorChanged( Color color , float r , float g , float b , float a )
	{
		bool bUpdate = false;
		
		if( color.r != r )
		{
			bUpdate = true;
		}
		
		if( color.g != g )
		{
			bUpdate = true;
		}
		
		if( color.b != b )
		{
			bUpdate = true;
		}
		
		if( color.a != a )
		{
			bUpdate = true;
		}
		
		// True if any of the four channels differs under exact float comparison; for example,
		// color (1,1,1,1) checked against a = 0.5 returns true.
		return bUpdate;
	}
	/// <summary>
	/// 数字表示UIラベルのテキスト取得
	/// </summary>
	public static string GetUILabelText( GameObject go )
	{
		// go must carry a UILabel; the label setters below have the same requirement for their
		// components.
		UILabel uilabelScript = go.GetComponent<UILabel>();

		return uilabelScript.text;
	}

	/// <summary>
	/// 数字表示UIラベルのテキストを設定する
	/// </summary>
	public static void SetUILabelText( GameObject go , string text )
	{
		UILabel uilabelScript = go.GetComponent<UILabel>();

		uilabelScript.text = text;
	}
	/// <summary>
	/// 数字表示UIラベルの色を数値( rgb は byte )で指定して設定する
	/// </summary>
	public static void SetUILabelColor( GameObject go , int r , int g , int b , int a )
	{
		// Converts 0..255 channel values to Color's 0..1 range: 255 gives 1.0 and 128 gives about
		// 0.502. Values outside 0..255 are not clamped here.
		Color color = new Color( r / 255.0f , g / 255.0f , b / 255.0f , a / 255.0f );

		oCommon.SetUILabelColor( go , color );
	}
	/// <summary>
	/// 数字表示UIラベルの色を数値( rgb は float )で指定して設定する
	/// </summary>
	public static void SetUILabelColor( GameObject go , float r , float g , float b , float a )
	{
		Color color = new Color( r , g , b , a );

		oCommon.SetUILabelColor( go , color );
	}
	/// <summary>
	/// 数字表示UIラベルの色を指定して設定する
	/// </summary>
	public static void SetUILabelColor( GameObject go , Color color )
	{
		UILabel uilabelScript = go.GetComponent<UILabel>();

		uilabelScript.color = color;
	}

	/// <summary>
	/// 上位桁＝0 埋めではなく、スペース埋め
	/// </summary>
	public static string Get0SuppressedNumber( int number , int keta )
	{
		// The alignment format {0,keta} right-aligns the number in a field keta characters wide:
		// 42 with keta 5 gives "   42". A wider number is not truncated.
		return string.Format( "{0," + keta + "}" , number );
	}

	/// <summary>
	/// 上位桁＝0 埋め
	/// </summary>
	public static string Get0PaddingNumber( int number , int keta )
	{
		// The D format pads with leading zeros to keta digits: 42 with keta 5 gives "00042", and
		// -42 gives "-00042".
		return string.Format( "{0:D" + keta + "}" , number );
	}

	/// <summary>
	/// パネルを表示させるor非表示させる指定
	/// </summary>
	public static void ShowPanel( GameObject objPanel , bool bShow )
	{
		if( bShow )
		{
			// Shows the panel by placing it at the fixed local coordinates (-320, 480), the
			// counterpart of the far position HideObject uses.
			oCommon.SetObjectPos( objPanel , -320 , 480 );
		}
		else
		{
			oCommon.HideObject( objPanel );
		}
	}
	/// <summary>
	/// パネルを表示させるor非表示させる指定
	/// </summary>
	public static void ShowPanel( string strPanel , bool bShow )
	{
		GameObject objPanel = oCommon.Find( strPanel );

		oCommon.ShowPanel( objPanel , bShow );
	}
	
#region Move
	
	/// <summary>
	/// オブジェクトの指定秒を経過した時間によって座標を指定するための
	/// </summary>
	public static void MoveObject( string strObject , float dNowSec , float dStartSec , float dEndSec , float fStartX , float fStartY , float fEndX , float fEndY )
	{
		GameObject obj = oCommon.Find( strObject );

		oCommon.MoveObject( obj , dNowSec , dStartSec , dEndSec , fStartX , fStartY , fEndX , fEndY );
	}
	/// <summary>
	/// オブジェクトの指定秒を経過した時間によって座標を指定するための
	/// </summary>
	public static void MoveObject( GameObject obj , float dNowSec , float dStartSec , float dEndSec , float fStartX , float fStartY , float fEndX , float fEndY )
	{
		// Elapsed time as a fraction of the span: start 0, end 2, now 1 gives 0.5. Only the upper
		// end is clamped, so a time before the start gives a negative fraction and places the
		// object on the far side of the start point.
		float fPercent = (float)( dNowSec - dStartSec ) / (float)( dEndSec - dStartSec );
		
		if( fPercent > 1 )
		{
			fPercent = 1;
		}
		
		oCommon.MoveObject( obj , fPercent , fStartX , fStartY , fEndX , fEndY );
	}
	
	/// <summary>
	/// オブジェクトの指定秒を経過した時間によって座標を指定するための
	/// </summary>
	public static void MoveObject( string strObject , float fPercent , float fStartX , float fStartY , float fEndX , float fEndY )
	{
		GameObject obj = oCommon.Find( strObject );
		
		oCommon.MoveObject( obj , fPercent , fStartX , fStartY , fEndX , fEndY );
	}
	/// <summary>
	/// オブジェクトの指定秒を経過した時間によって座標を指定するための
	/// </summary>
	public static void MoveObject( GameObject obj , float fPercent , float fStartX , float fStartY , float fEndX , float fEndY )
	{
		// Linear interpolation: start (0,0), end (100,50) and fPercent 0.5 place the object at
		// (50,25), with z kept.
		oCommon.SetObjectPos( obj , fStartX + ( fEndX - fStartX )*fPercent , fStartY + ( fEndY - fStartY )*fPercent );
	}
	
	/// <summary>
	/// オブジェクトの指定秒を経過した時間によって座標を指定するための
	/// </summary>
	public static void MoveObject( string strObject , float fPercentX , float fPercentY , float fStartX , float fStartY , float fEndX , float fEndY )
	{
		GameObject obj = oCommon.Find( strObject );
		
		oCommon.MoveObject( obj , fPercentX , fPercentY , fStartX , fStartY , fEndX , fEndY );
	}
	/// <summary>
	/// オブジェクトの指定秒を経過した時間によって座標を指定するための
	/// </summary>
	public static void MoveObject( GameObject obj , float fPercentX , float fPercentY , float fStartX , float fStartY , float fEndX , float fEndY )
	{
		// Separate fractions per axis let x and y progress at different rates, for example two
		// GetPercent results with different easing.
		oCommon.SetObjectPos( obj , fStartX + ( fEndX - fStartX )*fPercentX , fStartY + ( fEndY - fStartY )*fPercentY );
	}
#endregion


	/// <summary>
	/// タイマーが指定秒の間にあるかどうかを判定
	/// </summary>
	public static bool IsTimerBetween( float fTimerSec , float fFromSec )
	{
		// Open-ended check: true from fFromSec onward, with no upper bound.
		if( fTimerSec >= fFromSec )
		{
			return true;	
		}

		return false;
	}

	public static bool IsTimerBetween( float fTimerSec , float fFromSec , float fToSec )
	{
		// Half-open interval [from, to): true exactly at from and false exactly at to, so adjacent
		// intervals never both match.
		if( fTimerSec >= fFromSec && fTimerSec < fToSec)
		{
			return true;	
		}
		
		return false;
	}
	
#region Percent
	/// <summary>
	/// 指定秒の全体時間から、現在所の経過した進捗状況を返す
	/// </summary>
	public static float GetPercent( float fNowSec , float fStartSec , float fEndSec , ACCEL eAccel , int iAccelValue = 0 )
	{
		int i;
		
		// fSub is the elapsed time and fTime the total span; REDUCE below replaces fSub with the
		// remaining time.
		float fSub = fNowSec - fStartSec;
		float fTime = fEndSec - fStartSec;
		
		float min = 1.0f;
		float max = 1.0f;
		
		// The fraction is the area under a speed line that rises from min to max, divided by the
		// full area. NONE keeps min = max = 1, a constant speed, so its result is plain
		// elapsed/total.
		if( eAccel == ACCEL.GAIN )
		{
			min = 0.0f;
		}
		else if( eAccel == ACCEL.REDUCE )
		{
			min = 0.0f;

			fSub = fTime - ( fNowSec - fStartSec );
		}

		// y is the speed at the current moment. For GAIN with start 0, end 2 and now 1: fSub is 1
		// and y is 0.5.
		float y = min + ( max - min )*(fSub/fTime);

		// Trapezoid area under the speed line up to fSub; in the example, 0*1 + 0.5*1/2 = 0.25.
		float area = min * fSub + y*fSub/2.0f;
		
		// Area over the whole span: 0*2 + 1*2/2 = 1, so the example gives 0.25. With min 0 the
		// result is always (fSub/fTime) squared.
		float fFullTime = min * fTime + max * fTime/2.0f;
		float fPercent = area / fFullTime;

		// Clamps to [0, 1] before easing, which covers times outside the span.
		if( fPercent < 0.0f )
		{
			fPercent = 0.0f;
		}
		
		if( fPercent > 1.0f )
		{
			fPercent = 1.0f;
		}
		
		if( eAccel == ACCEL.GAIN || eAccel == ACCEL.REDUCE )
		{
			float fBase = fPercent;
			
			// Raises the fraction to the power iAccelValue + 1. The example's 0.25 with
			// iAccelValue 1 becomes 0.0625, so larger values keep the motion slow for longer at
			// the start.
			for( i = 0 ; i < iAccelValue ; i++ )
			{
				fPercent *= fBase;
			}
			
			// 現在 - 徐々に遅くする 時
			if( eAccel == ACCEL.REDUCE )
			{
				// REDUCE measured the remaining time, so this flip turns it into progress that is
				// fast at first and slows near the end: start 0, end 2 and now 1 give 1 - 0.25 =
				// 0.75.
				fPercent = 1.0f - fPercent;
			}
		}

		return fPercent;
	}
#endregion

	/// <summary>
	/// オブジェクトの名前を指定して、そのオブジェクトの「BoxCollider」を探し、、、
	/// 　「有効／無効」を指定して管理する
	/// </summary>
	public static void EnableBtn( string strBtn , bool bEnable )
	{
		GameObject objBtn = oCommon.Find( strBtn );
		
		oCommon.EnableBtn( objBtn , bEnable );
	}
	/// <summary>
	/// オブジェクトの名前を指定して、そのオブジェクトの「BoxCollider」を探し、、、
	/// 　「有効／無効」を指定して管理する
	/// </summary>
	public static void EnableBtn( GameObject objBtn , bool bEnable )
	{
		// A null object is ignored silently here, whereas IsBtnEnabled reads the component without
		// checking.
		if( objBtn != null )
		{
			UIButton uibScript = objBtn.GetComponent<UIButton>();

			// false ＝当たり判定無効
			uibScript.isEnabled = bEnable;
		}				
	}
	/// <summary>
	/// 対象が「有効／無効」の判定を取得する
	/// </summary>
	public static bool IsBtnEnabled( GameObject objBtn )
	{
		UIButton uibScript = objBtn.GetComponent<UIButton>();

		return uibScript.isEnabled;
	}
	
#region オブジェクトを読み込み、生成を行う
	/// <summary>
	/// 読み込むプレハブを指定して、指定の親に、情報を指定未実施で登録
	/// </summary>
	public static GameObject LoadPrefab( string strPrefabPath , GameObject goDstParent )
	{	
		// Places the instance at the local origin under the given parent.
		return LoadPrefab( strPrefabPath , goDstParent , 0.0f , 0.0f , 0.0f );
	}
	/// <summary>
	/// 読み込むプレハブを指定して、指定の親に、指定で登録
	/// </summary>
	public static GameObject LoadPrefab( string strPrefabPath , GameObject goDstParent , float x , float y , float z )
	{
		// Resourcesファイル以下から、指定したプレハブを読み込んで
		GameObject goPrefab = Resources.Load( strPrefabPath ) as GameObject;
		
		// 複製した上で、、、
		GameObject goInstance = (GameObject)UnityEngine.Object.Instantiate( goPrefab );
		
		// ファイル名を取得して、付与する感じ
		goInstance.name = goPrefab.name;
		
		// 親を決め付けて、、、
		goInstance.transform.parent = goDstParent.transform;
		
		// 座標を決め付けて、、、
		goInstance.transform.localPosition = new Vector3( x , y , z );
		
		// スケールを決め付けて、、、
		goInstance.transform.localScale = new Vector3( 1.0f , 1.0f , 1.0f );
		
		// 戻り値にする感じ
		return goInstance;
	}
#endregion

#region オブジェクトの複製
	/// <summary>
	/// Looks up the parent by name, then clones its child strSrcGoName under the name strDstGoName.
	/// </summary>
	public static GameObject CloneObject( string strSrcGoPath , string strSrcGoName , string strDstGoName )
	{
		GameObject goParent = oCommon.Find( strSrcGoPath );
		
		return oCommon.CloneObject( goParent , strSrcGoName , strDstGoName );
	}
	/// <summary>
	/// 指定したオブジェクトを複製して指定の親にぶら下げる（複製対象が既に存在した場合は作成しない）
	/// </summary>
	public static GameObject CloneObject( GameObject goParent , string strSrcGoName , string strDstGoName )
	{
		GameObject goSrc = oCommon.FindChild( goParent , strSrcGoName );
		// The error check is off because a missing destination is the normal case that triggers
		// the clone; an existing child with that name is reused instead.
		GameObject goDst = oCommon.FindChild( goParent , strDstGoName , false );

		if( goDst == null )
		{
			// Instantiate yields a root-level copy; SetClone_PosSizeParent below moves it under
			// the source's parent.
			goDst = (GameObject)UnityEngine.Object.Instantiate( goSrc );
			goDst.name = strDstGoName;
		}

		// Runs for both new and reused destinations, so every call resets an existing clone to the
		// source's parent, scale and position.
		oCommon.SetClone_PosSizeParent( goSrc , goDst );
		
		return goDst;
	}
	/// <summary>
	/// オブジェクトのクローンを作成し、そのまま配置する
	/// </summary>
	public static GameObject CloneObject( GameObject go )
	{
		// オブジェクトをクローンし、
		GameObject goClone = (GameObject)UnityEngine.Object.Instantiate( go );

		// クローンオブジェクトに、座標・サイズ・親を設定する
		oCommon.SetClone_PosSizeParent( go , goClone );

		return goClone;
	}
	/// <summary>
	/// クローンオブジェクトに、座標・サイズ・親を設定する
	/// </summary>
	public static void SetClone_PosSizeParent( GameObject obj , GameObject objClone )
	{
		// The parent must be set first. Assigning transform.parent keeps the world pose and
		// rewrites the local values, so a local position copied before reparenting would be
		// changed again.
		oCommon.SetClone_SizeParent( obj , objClone );

		oCommon.SetObjectPos( objClone , obj.transform.localPosition.x , obj.transform.localPosition.y , obj.transform.localPosition.z );
	}
	/// <summary>
	/// クローンオブジェクトに、サイズ・親を設定する
	/// </summary>
	public static void SetClone_SizeParent( GameObject obj , GameObject objClone )
	{
		// クローンオブジェクトを、オリジナルオブジェクトと同じ親の子に設定し
		objClone.transform.parent = obj.transform.parent;
			
		// オリジナルオブジェクトで設定されている、スケールを設定する
		oCommon.SetObjectScale( objClone , obj.transform.localScale.x , obj.transform.localScale.y , obj.transform.localScale.z );
	}
#endregion
	/// <summary>
	/// 数値を全角数字に変換
	/// </summary>
	static string[] STR_NUMBER = { "０", "１", "２", "３",
		"４", "５", "６", "７", "８", "９" };
	
	/// <summary>
	/// Converts each decimal digit of num to its full-width form through STR_NUMBER: 120 gives
	/// "１２０". num must be non-negative, because int.Parse throws on a minus sign.
	/// </summary>
	public static string getZenkakuNumber( int num )
	{
		string retStr = string.Empty;
		
		string temp = string.Empty + num;
		
		for( int i = 0 ; i < temp.Length ; i++ )
		{
			int x = int.Parse( temp.Substring( i , 1 ) );
			retStr += STR_NUMBER[x];
		}	
		
		return retStr;
	}

#region ラジアン＆長さ＆座標
	/// <summary>
	/// 2座標間のラジアンを取得する。
	/// </summary>
	public static float Get2PosRadian( Vector2 pos1 , Vector2 pos2 )
	{
		// Atan2 gives the direction from pos1 to pos2 between -PI and PI, measured from +x: (0,0)
		// to (0,1) gives PI/2.
		float fRad = Mathf.Atan2( pos2.y - pos1.y , pos2.x - pos1.x );

		return fRad;
	}
	
	/// <summary>
	/// 2座標間の距離を取得する。
	/// </summary>
	public static float Get2PosDistance( Vector2 pos1 , Vector2 pos2 )
	{
		// 三平方の定理から算出している
		
		float len = Mathf.Sqrt( Mathf.Pow( pos2.y - pos1.y , 2 ) + Mathf.Pow( pos2.x - pos1.x , 2 ) );
		
		if( len < 0 )
		{
			len *= -1;
		}

		return len;
	}
	
	/// <summary>
	///	指定の座標から、ラジアンの方向へ、指定の長さ移動した座標を取得
	/// </summary>
	public static Vector2 GetPos( Vector2 pos1 , float fRad , float fLength )
	{
		Vector2 pos;
		// Polar offset in radians, matching Get2PosRadian: from (0,0) with fRad PI/2 and length 3
		// the result is about (0,3).
		pos = new Vector2(
            pos1.x + fLength * Mathf.Cos(fRad),
            pos1.y + fLength * Mathf.Sin(fRad)
		);
	
		return pos;
	}
	
	/// <summary>
	///	指定の座標から、方向へ、指定の長さ移動した座標を取得
	/// </summary>
	public static Vector2 GetPos( Vector3 posStart , Vector3 dir , float fLength )
	{
		// The Vector3 is cut to x and y on return.
		Vector3 pos = posStart + dir.normalized * fLength;

		// Because dir is normalized, only its direction counts: dir (0,5,0) with length 2 from the
		// origin gives (0,2). A zero dir leaves the start point unchanged.
		return pos;
	}
#endregion

#region 反射角取得
	/// <summary>
	/// ラジアンを用いて算出する
	/// </summary>
	public static float GetReflectRadian( float fBallInRadian , float fBlockRadian )
	{
		// Reflect = 2*block - PI - ballIn. For example, block 0 and ballIn PI/4 give -5PI/4, which
		// the loops below wrap to 3PI/4.
		float fReflectRad = fBlockRadian - ( Mathf.PI - fBlockRadian + fBallInRadian );
		
		// Wraps the result into (-PI, PI] by adding or removing whole turns.
		for( ; fReflectRad > Mathf.PI ; )
		{
			fReflectRad -= 2 * Mathf.PI;
		}
		
		for( ; fReflectRad <= -Mathf.PI ; )
		{
			fReflectRad += 2 * Mathf.PI;
		}

		return fReflectRad;
	}	
#endregion

#region カラー
	/// <summary>
	/// UISpriteに、色(rgbは255ベース)指定
	/// </summary>
	public static void SetUISpriteColor( GameObject obj , int r , int g , int b , int a )
	{
		// Same 0..255 to 0..1 conversion as SetUILabelColor; the texture, 2D sprite and renderer
		// variants below repeat it.
		Color color = new Color( r / 255.0f , g / 255.0f , b / 255.0f , a / 255.0f );

		oCommon.SetUISpriteColor( obj , color );
	}
	/// <summary>
	/// UISpriteに、色(rgbは1.0ベース)指定
	/// </summary>
	public static void SetUISpriteColor( GameObject obj , float r , float g , float b , float a )
	{
		Color color = new Color( r , g , b , a );

		oCommon.SetUISpriteColor( obj , color );
	}
	/// <summary>
	/// UISpriteに、色指定
	/// </summary>
	public static void SetUISpriteColor( GameObject obj , Color color )
	{
		UISprite uiscrScript = obj.GetComponent<UISprite>();

		uiscrScript.color = color;
	}

	public static void SetUISprite( string strObj , string strSpriteName )
	{
		GameObject objSprite = oCommon.Find( strObj );
		
		oCommon.SetUISprite( objSprite , strSpriteName );
	}

	public static void SetUISprite( GameObject obj , string strSpriteName )
	{
		UISprite uiscrScript = obj.GetComponent<UISprite>();
		
		uiscrScript.spriteName = strSpriteName;
	}
	
	
	/// <summary>
	/// UITextureに、色(rgbは255ベース)指定
	/// </summary>
	public static void SetUITextureColor( GameObject obj , int r , int g , int b , int a )
	{
		Color color = new Color( r / 255.0f , g / 255.0f , b / 255.0f , a / 255.0f );
		
		oCommon.SetUITextureColor( obj , color );
	}
	/// <summary>
	/// UITextureに、色(rgbは1.0ベース)指定
	/// </summary>
	public static void SetUITextureColor( GameObject obj , float r , float g , float b , float a )
	{
		Color color = new Color( r , g , b , a );
		
		oCommon.SetUITextureColor( obj , color );
	}
	/// <summary>
	/// UITextureに、色指定
	/// </summary>
	public static void SetUITextureColor( GameObject obj , Color color )
	{
		UITexture uitexScript = obj.GetComponent<UITexture>();

		uitexScript.color = color;
	}
	
	
	/// <summary>
	/// UI2DSpriteに、色(rgbは255ベース)指定
	/// </summary>
	public static void SetUI2DSpriteColor( GameObject obj , int r , int g , int b , int a )
	{
		Color color = new Color( r / 255.0f , g / 255.0f , b / 255.0f , a / 255.0f );
		
		oCommon.SetUI2DSpriteColor( obj , color );
	}
	/// <summary>
	/// UI2DSpriteに、色(rgbは1.0ベース)指定
	/// </summary>
	public static void SetUI2DSpriteColor( GameObject obj , float r , float g , float b , float a )
	{
		Color color = new Color( r , g , b , a );
		
		oCommon.SetUI2DSpriteColor( obj , color );
	}
	/// <summary>
	/// UI2DSpriteに、色指定
	/// </summary>
	public static void SetUI2DSpriteColor( GameObject obj , Color color )
	{
		UI2DSprite ui2dscrScript = obj.GetComponent<UI2DSprite>();
		
		ui2dscrScript.color = color;
	}

	
	/// <summary>
	/// SpriteRendererに、色(rgbは255ベース)指定
	/// </summary>
	public static void SetSpriteRendererColor( GameObject obj , int r , int g , int b , int a )
	{
		Color color = new Color( r / 255.0f , g / 255.0f , b / 255.0f , a / 255.0f );
		
		oCommon.SetSpriteRendererColor( obj , color );
	}
	/// <summary>
	/// SpriteRendererに、色(rgbは1.0ベース)指定
	/// </summary>
	public static void SetSpriteRendererColor( GameObject obj , float r , float g , float b , float a )
	{
		Color color = new Color( r , g , b , a );

		oCommon.SetSpriteRendererColor( obj , color );
	}
	/// <summary>
	/// SpriteRendererに、色指定
	/// </summary>
	public static void SetSpriteRendererColor( GameObject obj , Color color )
	{
		SpriteRenderer uiscrScript = (SpriteRenderer)obj.GetComponent("SpriteRenderer");
		
		uiscrScript.color = color;
	}
	

	public static void SetSpriteRenderer( string strObj , Sprite[] arraySprite , int idx )
	{
		GameObject obj = oCommon.Find( strObj );
		
		oCommon.SetSpriteRenderer( obj , arraySprite , idx );
	}
	public static void SetSpriteRenderer( GameObject obj , Sprite[] arraySprite , int idx )
	{
		SpriteRenderer uiscrScript = (SpriteRenderer)obj.GetComponent("SpriteRenderer");
		
		// idx must lie within arraySprite. DrawNumber passes digit values 0..9 for non-negative
		// numbers, so its array holds one sprite per digit, in order.
		uiscrScript.sprite = arraySprite[idx];
	}
#endregion

#region オブジェクトに SpriteRenderer を持たせ、生成する
	/// <summary>
	/// オブジェクトに、SpriteRenderer を持たせて生成する
	/// </summary>
	public static GameObject CreateObject( Sprite[] spriteArray , int iSpriteIdx , string strName )
	{
		return oCommon.CreateObject( spriteArray[ iSpriteIdx ] , strName );
	}
	
	/// <summary>
	/// オブジェクトに、SpriteRenderer を持たせて生成する
	/// </summary>
	public static GameObject CreateObject( Sprite sprite , string strName )
	{
		// オブジェクトを生成し
		GameObject obj = new GameObject( strName );
		
		// A new object sits at the scene root, so these local values are also world values.
		oCommon.SetObjectPos( obj , 0.0f , 0.0f , 0.0f );
		oCommon.SetObjectScale( obj , 1.0f , 1.0f , 1.0f );
		
		// SpriteRenderer を使って画像を設定し
		SpriteRenderer scrSpriteRenderer = (SpriteRenderer)obj.AddComponent( "SpriteRenderer" );
		scrSpriteRenderer.sprite = sprite;
		
		// 戻り値として返す
		return obj;
	}
#endregion

#region Debug Draw 用
	/// <summary>
	/// デバッグログへ、指定文字列＋Vector2情報を表示する
	/// </summary>
	public static string GetVector2String( Vector2 pos )
	{
		// These helpers only build the text; callers do the logging themselves.
		return "(" + pos.x + "," + pos.y + ")";
	}
	/// <summary>
	/// デバッグログへ、指定文字列＋Vector3情報を表示する
	/// </summary>
	public static string GetVector3String( Vector3 pos )
	{
		return "(" + pos.x + "," + pos.y + "," + pos.z + ")";
	}
	/// <summary>
	/// デバッグログへ、指定文字列＋Rect情報を表示する
	/// </summary>
	public static string GetRectString( Rect rect )
	{
		return "(" + rect.xMin + "," + rect.yMin + ")-(" + rect.xMax + "," + rect.yMax + ")";
	}
	
	/// <summary>
	/// 数字描画（プラス）
	/// </summary>
	public static void DrawNumber( GameObject objParent , string strObjectBaseName , Sprite[] arraySprite , int iNum , float fWidth )
	{
		DrawNumber( objParent , strObjectBaseName , arraySprite , iNum , fWidth , true );
	}
	
	/// <summary>
	/// 数字描画（プラスマイナス指定）
	/// </summary>
	public static void DrawNumber( GameObject objParent , string strObjectBaseName , Sprite[] arraySprite , int iNum , float fWidth , bool bPlus )
	{
		GameObject obj;
		
		// i is the place value (1, 10, 100, ...) and also the suffix of the child to fill, as in
		// strObjectBaseName + "1", + "10", + "100". keta counts the digit slot used for spacing.
		int keta = 1;
		int i = 1;
		
		for( ; ; )
		{
			string strChild = strObjectBaseName + i;
			
			// The loop ends at the first missing place-value child, so the set of children fixes
			// the maximum number of digits shown.
			Transform trans = objParent.transform.FindChild( strChild );
			
			if( trans != null )
			{
				obj = objParent.transform.FindChild( strChild ).gameObject;
				
				if( obj != null )
				{
					// Digits above the number's highest place are hidden, so no leading zeros
					// appear, while i == 1 keeps one digit for zero. For iNum 305: the ones child
					// shows 5, the tens child 0, the hundreds child 3, and the thousands child is
					// hidden.
					if( i <= iNum || i == 1 )
					{
						// Extracts the digit at place i: (305 / 10) % 10 = 0.
						int iWk = ( iNum / i ) % 10;
						
						SetSpriteRenderer( obj , arraySprite , iWk );
						
						// Each higher digit moves left by fWidth: with fWidth 20 the ones digit
						// sits at x 0, the tens at -20 and the hundreds at -40.
						SetObjectPos( obj , -fWidth*(keta-1) , 0.0f );
					
						if( bPlus )
						{
							SetSpriteRendererColor( obj , 255 , 255 , 255 , 255 );
						}
						else
						{
							// bPlus false draws the digits in opaque red; otherwise they are
							// opaque white.
							SetSpriteRendererColor( obj , 255 , 0 , 0 , 255 );
						}
					}
					else
					{
						HideObject( obj );
					}
				}
				else
				{
					break;
				}
			}
			else
			{
				break;
			}
			
			i *= 10;
			keta++;
		}
	}
#endregion
	
#region GameObject
	public static GameObject Find( string strObject )
	{
		return oCommon.Find( strObject , true );
	}
	public static GameObject Find( string strObject , bool bErrorCheck )
	{
		// "Game Programmer" is the default tag written after '@' in the not-found log line.
		return oCommon.Find( strObject , bErrorCheck , "Game Programmer" );
	}
	public static GameObject Find( string strObject , bool bErrorCheck , string strTeamMember )
	{
		// GameObject.Find matches active objects only. Objects hidden by HideObject stay active,
		// so they are still found.
		GameObject obj = GameObject.Find( strObject );
		
		if( obj == null && bErrorCheck )
		{
			Debug.LogError( "@" + strTeamMember + " : '" + strObject + "' object not found." );
		}
		
		return obj;
	}
	public static GameObject FindChild( GameObject goParent , string strObject )
	{
		return oCommon.FindChild( goParent , strObject , true );		
	}
	public static GameObject FindChild( GameObject goParent , string strObject , bool bErrorCheck )
	{
		return oCommon.FindChild( goParent , strObject , bErrorCheck , "Game Programmer" );
	}
	public static GameObject FindChild( GameObject goParent , string strObject , bool bErrorCheck , string strTeamMember )
	{
		// Searches only under the parent's transform by name, where a '/' path reaches deeper. It
		// does not search the whole scene, and it finds inactive children too.
		Transform objTrans = goParent.transform.FindChild( strObject );
		
		if( objTrans == null )
		{
			if( bErrorCheck )
			{
				Debug.LogError( "@" + strTeamMember + " : '" + strObject + "' object not found." );
			}
			// Returns null explicitly, since a missing transform has no gameObject to read.
			return null;
		}
		
		return objTrans.gameObject;
	}
#endregion

#region 加速度用
	/// <summary>
	/// Easing modes for GetPercent: NONE is linear, GAIN starts slow and speeds up, and REDUCE
	/// starts fast and slows down.
	/// </summary>
	public enum ACCEL
	{
		NONE ,	
		GAIN ,
		REDUCE ,
	};
#endregion
}
