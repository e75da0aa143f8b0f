/*
 * Turns horizontal mouse drags into a rotation of three roids around an ellipse and springs the
 * ring to a resting angle of 0, 120 or 240 on release. OnDrag adds the x movement to angle_drag_ct
 * and records the direction in angle_drag_mode. OnPress stops or chooses a spring from those two
 * values, and FixedUpdate eases the angle, then sets each roid's position, depth, scale and tint.
 * All ring state is static, so every instance shares it.
 */
using System;
using UnityEngine;

public class GeneralHomeDrag : MonoBehaviour
{
    	
    /// <summary>
    /// Screen x of the previous drag sample.
    /// </summary>
    float old_x = default(int);
    float mouseX = default(int);
    float mouseY = default(int);
    /// <summary>
    /// 0 after release, 1 after a press and before the first drag, 2 while dragging.
    /// </summary>
    int mouseSw = default(int);

    public Transform target;

    void Start()
    {
        // Base angles in degrees of the three roids; angle_drag_ct is added to each.
        roid_drag_angle[0]= 270;
        roid_drag_angle[1] = 150;
        roid_drag_angle[2] = 20;
    }

    
    public static float[] roid_drag_x = new float[3];
    public static float[] roid_drag_y = new float[3];
    public static float[] roid_drag_angle = new float[3];
    public static float angle_drag_ct = 0;
    public static bool angle_drag_mode = true;
    /// <summary>
    /// 0 means no easing; 1 to 6 pick the easing target handled in FixedUpdate.
    /// </summary>
    public static int spring_no = 0;

    void FixedUpdate (){

        switch (spring_no) {
            case 0:
                break;
            case 1://360側から戻る
                // Each fixed step closes 1/16 of the gap to the target, e.g. 16 becomes 15, then
                // about 14.06.
                angle_drag_ct -= angle_drag_ct / 16;
                if (angle_drag_ct < 0) {
                    angle_drag_ct = 0;
                    spring_no = 0;
                }
            
                break;
            case 2://0-120
                // Eases up toward 120, e.g. from 40 the first step gives 45.
                angle_drag_ct += (120 - angle_drag_ct) / 16;
                if (angle_drag_ct > 120) {
                    angle_drag_ct = 120;
                    spring_no = 0;
                }
                break;
            case 3://120-0
                // Eases down toward 120 from above, e.g. 136 becomes 135.
                angle_drag_ct -= (angle_drag_ct - 120) / 16;
                if (angle_drag_ct < 120) {
                    angle_drag_ct = 120;
                    spring_no = 0;
                }
                break;
            case 4://120-240
                angle_drag_ct += (240 - angle_drag_ct) / 16;
                if (angle_drag_ct > 240) {
                    angle_drag_ct = 240;
                    spring_no = 0;
                }
                break;
            case 5://240-120
                angle_drag_ct -= (angle_drag_ct - 240) / 16;
                if (angle_drag_ct < 240) {
                    angle_drag_ct = 240;
                    spring_no = 0;
                }
                break;
            case 6://240-360
                angle_drag_ct += (360 - angle_drag_ct) / 16;
                if (angle_drag_ct > 360) {
                    // Past 360 the angle resets to 0, the same spot on the circle.
                    angle_drag_ct = 0;
                    spring_no = 0;
                }
                break;            

        }

        for(int j=0; j<3; j++){
            // Degrees become radians via 3.14. x is -cos times 230 and y is sin times 95 plus 95,
            // so y spans 0 to 190; e.g. roid 0 at ct 0 sits at 270 degrees, giving y near 0.
            float angle1 = (float)((roid_drag_angle[j] + angle_drag_ct) * 3.14 / 180);
            roid_drag_x[j] = (float)(Math.Cos(angle1) * 230) * -1;
            roid_drag_y[j] = (float)(Math.Sin(angle1) * 95) + 95;
        }

        if (GameObject.Find("Roids/Roid0") != null){
            GameObject Dname = transform.Find("../Roids/Roid0").gameObject;
            Dname.transform.localPosition = new Vector3(roid_drag_x[0],roid_drag_y[0],0);
            // Depth is 5 minus y/40 rounded down, scale is 1 minus y/400, and only depth 5 (y
            // below 40) is tinted white; e.g. y 190 gives depth 1, scale 0.525 and gray.
            Dname.GetComponent<UIPanel>().depth = 5 - (int)(roid_drag_y[0] / 40);
            Dname.transform.localScale = new Vector3(1 - roid_drag_y[0] / 400, 1 - roid_drag_y[0] / 400, 1);
            Dname.gameObject.SetColorRecursive(5 - (int)(roid_drag_y[0] / 40) == 5 ? Color.white: Color.gray);
        }
        if (GameObject.Find("Roids/Roid1") != null)
        {
            GameObject Dname2 = transform.Find("../Roids/Roid1").gameObject;
            Dname2.transform.localPosition = new Vector3(roid_drag_x[1], roid_drag_y[1], 0);
            Dname2.GetComponent<UIPanel>().depth = 5 - (int)(roid_drag_y[1] / 40);
            Dname2.transform.localScale = new Vector3(1 - roid_drag_y[1] / 400, 1 - roid_drag_y[1] / 400, 1);
            Dname2.gameObject.SetColorRecursive(5 - (int)(roid_drag_y[1] / 40) == 5 ? Color.white : Color.gray);
        }
        if (GameObject.Find("Roids/Roid2") != null)
        {
            GameObject Dname3 = transform.Find("../Roids/Roid2").gameObject;
            Dname3.transform.localPosition = new Vector3(roid_drag_x[2], roid_drag_y[2], 0);
            Dname3.GetComponent<UIPanel>().depth = 5 - (int)(roid_drag_y[2] / 40);
            Dname3.transform.localScale = new Vector3(1 - roid_drag_y[2] / 400, 1 - roid_drag_y[2] / 400, 1);
            Dname3.gameObject.SetColorRecursive(5 - (int)(roid_drag_y[2] / 40) == 5 ? Color.white : Color.gray);
        }
    }

    /// <summary>
    /// A press halts any spring; a release picks one.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            mouseSw = 1;
            spring_no = 0;
        }
        else
        {
            mouseSw = 0;
            // Exactly 120 or 240 is already a place, so it matches no branch and needs no snap.
            if (angle_drag_mode)
            {
                // After an increasing drag, going 20 past a stop is enough to advance, e.g. 30
                // springs to 120 but 130 falls back to 120.
                if (angle_drag_ct < 20)
                {
                    spring_no = 1;
                }
                if (angle_drag_ct >= 20 && angle_drag_ct < 120)
                {
                    spring_no = 2;
                }
                if (angle_drag_ct > 120 && angle_drag_ct < 140)
                {
                    spring_no = 3;
                }
                if (angle_drag_ct >= 140 && angle_drag_ct < 240)
                {
                    spring_no = 4;
                }
                if (angle_drag_ct > 240 && angle_drag_ct < 260)
                {
                    spring_no = 5;
                }
                if (angle_drag_ct >= 260)
                {
                    spring_no = 6;
                }
            }
            else
            {
                // After a decreasing drag, going 20 below a stop is enough to drop back, e.g. 110
                // springs up to 120 but 90 falls to 0.
                if (angle_drag_ct < 100)
                {
                    spring_no = 1;
                }
                if (angle_drag_ct >= 100 && angle_drag_ct < 120)
                {
                    spring_no = 2;
                }
                if (angle_drag_ct > 120 && angle_drag_ct < 220)
                {
                    spring_no = 3;
                }
                if (angle_drag_ct >= 220 && angle_drag_ct < 240)
                {
                    spring_no = 4;
                }
                if (angle_drag_ct > 240 && angle_drag_ct < 340)
                {
                    spring_no = 5;
                }
                if (angle_drag_ct >= 340)
                {
                    spring_no = 6;
                }
            }
        }


    }
    void OnDrag()
    {
        // The first drag after a press only records x, so the jump from an earlier position is not
        // added.
        if(mouseSw == 1){
            mouseX = Input.mousePosition.x;
            old_x = mouseX;

            mouseSw = 2;
            Debug.Log(mouseX);
        }else{
            mouseX = Input.mousePosition.x;
            mouseY = Input.mousePosition.y;
            if (old_x != mouseX) {
                if (old_x < mouseX) {
                    // A right drag lowers the angle by the x movement; a left drag (below) raises it
                    // by as much.
                    angle_drag_ct += (old_x - mouseX);
                    angle_drag_mode = false;
                    Debug.Log("左回り処理");
                }
                if (old_x > mouseX) {
                    angle_drag_ct -= (mouseX - old_x);
                    angle_drag_mode = true;
                    Debug.Log("右周り処理");
                }
                old_x = mouseX;
                // Wraps the angle, e.g. 365 becomes 5 and -3 becomes 357; exactly 360 is kept.
                if (angle_drag_ct > 360) {
                    angle_drag_ct -= 360;
                }
                if (angle_drag_ct < 0) {
                    angle_drag_ct += 360;
                }
            }
        }
    }
   
}
