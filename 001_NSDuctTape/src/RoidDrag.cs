using UnityEngine;

/// <summary>
/// Attached by GeneralHomeRoids to each character's Container; it writes drag state into static
/// fields on GeneralHomeDrag.
/// </summary>
public class RoidDrag : MonoBehaviour
{
	int		mouseSw;
	float	old_x;
	float	mouseX;
	float	mouseY;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// タップ時
	/// </summary>
	void OnPress( bool isDown )
	{
		if( isDown )
		{
			mouseSw = 1;

			// Pressing resets spring_no to 0; releasing picks a value from 1 to 6 based on the
			// angle it ended at.
			GeneralHomeDrag.spring_no = 0;
		}
		else
		{
			mouseSw = 0;

			// The direction of the last drag moves the bucket edges: 20/120/140/240/260 when
			// dragging left, 100/120/220/240/340 when dragging right.
			// Exactly 120 or 240 is already a place, so it matches no bucket and needs no snap.
			if( GeneralHomeDrag.angle_drag_mode )
			{
				if( GeneralHomeDrag.angle_drag_ct < 20.0f)
				{
					GeneralHomeDrag.spring_no = 1;
				}
				if( GeneralHomeDrag.angle_drag_ct >= 20.0f && GeneralHomeDrag.angle_drag_ct < 120.0f)
				{
					GeneralHomeDrag.spring_no = 2;
				}
				if( GeneralHomeDrag.angle_drag_ct > 120.0f && GeneralHomeDrag.angle_drag_ct < 140.0f)
				{
					GeneralHomeDrag.spring_no = 3;
				}

				if( GeneralHomeDrag.angle_drag_ct >= 140.0f && GeneralHomeDrag.angle_drag_ct < 240.0f)
				{
					GeneralHomeDrag.spring_no = 4;
				}
				if( GeneralHomeDrag.angle_drag_ct > 240.0f && GeneralHomeDrag.angle_drag_ct < 260.0f)
				{
					GeneralHomeDrag.spring_no = 5;
				}
				if( GeneralHomeDrag.angle_drag_ct >= 260.0f)
		        {
					GeneralHomeDrag.spring_no = 6;
				}
			}
			else
			{
				if( GeneralHomeDrag.angle_drag_ct < 100.0f)
				{
					GeneralHomeDrag.spring_no = 1;
				}
				if( GeneralHomeDrag.angle_drag_ct >= 100.0f && GeneralHomeDrag.angle_drag_ct < 120.0f)
				{
					GeneralHomeDrag.spring_no = 2;
				}
				if( GeneralHomeDrag.angle_drag_ct > 120.0f && GeneralHomeDrag.angle_drag_ct < 220.0f)
				{
					GeneralHomeDrag.spring_no = 3;
				}

				if( GeneralHomeDrag.angle_drag_ct >= 220.0f && GeneralHomeDrag.angle_drag_ct < 240.0f)
				{
					GeneralHomeDrag.spring_no = 4;
				}
				if( GeneralHomeDrag.angle_drag_ct > 240.0f && GeneralHomeDrag.angle_drag_ct < 340.0f)
				{
					GeneralHomeDrag.spring_no = 5;
				}
				if( GeneralHomeDrag.angle_drag_ct >= 340.0f)
		        {
					GeneralHomeDrag.spring_no = 6;
				}
			}
		}
	}

	/// <summary>
	/// ドラッグ時
	/// </summary>
	void OnDrag()
	{
		// The first drag event after a press only records where the drag starts; the angle begins
		// to change from the second event on.
		if(mouseSw == 1)
		{
			mouseX = Input.mousePosition.x;

			old_x = mouseX;

			mouseSw = 2;
		}
		else
		{
			Vector3	vt = Input.mousePosition;

			mouseX = vt.x;
			mouseY = vt.y;
	
			if( old_x != mouseX)
			{
				if( old_x < mouseX )
				{
					// Dragging right by 30 px changes angle_drag_ct by -30.
					GeneralHomeDrag.angle_drag_ct += ( old_x - mouseX);
					GeneralHomeDrag.angle_drag_mode = false;
				}
				if( old_x > mouseX )
				{
					// Dragging left by 30 px changes the angle by +30.
					GeneralHomeDrag.angle_drag_ct -= ( mouseX - old_x);
					GeneralHomeDrag.angle_drag_mode = true;
				}
				
                old_x = mouseX;

				// This wraps the angle into 0..360 once per event, which holds as long as one
				// event moves it less than 360.
				if(GeneralHomeDrag.angle_drag_ct > 360.0f)
				{
					GeneralHomeDrag.angle_drag_ct -= 360.0f;
				}
				if(GeneralHomeDrag.angle_drag_ct < 0.0f)
				{
					GeneralHomeDrag.angle_drag_ct += 360.0f;
				}
			}
		}
	}
}
