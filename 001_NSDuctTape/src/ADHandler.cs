/*
 * Drives the NoahUnity ad SDK through a state machine that advances once per frame in Update. It
 * connects with retries, commits NoahHandler.action_id with retries, and sets a GUID taken from a
 * server ping. It then opens the reward view when rewards are pending and shows or hides a banner
 * according to banner_sw. Each waiting state polls flags in NoahHandler (connect_call, reconnect,
 * commit_rt, b_view, BannerClose), and the states also set and reset those flags. All state is
 * static, so the static helpers can change the mode from anywhere. ad_start and ad_restart send
 * the machine back to init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum adtask
{
	init,
	noah_connect,
	noah_connect_wait,
    noah_commit,
    noah_commit_wait,
	set_guid,
    banner_ready,
    banner_on,
    banner_wait,
    banner_off,
    banner_stop,
	rewards_ready,
    rewards_on,
    rewards_wait,
    rewards_off,
    interstitial_ready,
    interstitial_on,
    interstitial_wait,
    nop
}
    
public class ADHandler : MonoBehaviour
{
	/// <summary>
	/// Defaults to init, the first enum member, so Update starts the sequence even if ad_start is
	/// never called. Update has no work for nop and banner_stop, so the machine stays in either one
	/// until ad_start or ad_restart sets init.
	/// </summary>
	public static adtask ad_task_mode;
	public static int connect_ct;
	public static int commit_ct;
	public static Vector2 scrollLogPosition;
	public static string mes= "null";
	public static bool banner_sw;
	public static string guid_dat;
	public static string logText = string.Empty;
	public static ADHandler instance;
	
	void Start()
	{
		instance=this;
		Application.targetFrameRate = 30;
	}
	
  	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
    
    void Update()
	{
		switch (ADHandler.ad_task_mode)
		{
		case adtask.init:
			connect_ct = 0;
		    ADHandler.ad_task_mode=adtask.noah_connect;
		    break;
		case adtask.noah_connect:
			NoahHandler.connect_call = true;
			// connect_call is raised before the delayed Connect starts, and noah_connect_wait
			// moves on only after the flag is false again.
			StartCoroutine("DelayConnection");
	        ADHandler.ad_task_mode = adtask.noah_connect_wait;
			break;
		case adtask.noah_connect_wait:
			if(NoahHandler.connect_call == false)
			{
				if(NoahHandler.reconnect == true)
				{
			        ADHandler.ad_task_mode = adtask.noah_commit;
					commit_ct = 0;
				}
				else
				{
					// The retry check passes while connect_ct is 0 to 3, so a connection gets five
					// attempts in all (the first plus four retries). After the fifth failure the
					// machine stops in nop.
					if(connect_ct < 4)
					{
						AddLogText(connect_ct + "retry connect !! ");
						connect_ct++;
				        ADHandler.ad_task_mode = adtask.noah_connect;
					}
					else
					{
						AddLogText("error connect !! jump nop");
				        ADHandler.ad_task_mode = adtask.nop;
					}
				}
			}
			break;
		case adtask.noah_commit:
			AddLogText("commit call!!");
			NoahHandler.commit_rt=0;
			NoahUnity.Noah.Instance.Commit(NoahHandler.action_id);
		    ADHandler.ad_task_mode=adtask.noah_commit_wait;
		    break;
		case adtask.noah_commit_wait:
			if(NoahHandler.commit_rt == 1)
			{
		        ADHandler.ad_task_mode = adtask.set_guid;
				AddLogText("commit OK!!");
			}
			else if(NoahHandler.commit_rt == 2)
			{
		        ADHandler.ad_task_mode = adtask.set_guid;
				AddLogText("commit over!!");
			}
			else
			{
				if(NoahHandler.commit_rt == -1)
				{
					// commit_ct starts at 0 when the connection succeeds. Failures 1 to 3 retry
					// and the fourth gives up, so Commit is called at most four times, and
					// set_guid runs even if every commit failed.
					commit_ct++;
					if(commit_ct<4)
					{
						AddLogText(commit_ct + " retry commit!! ");
				        ADHandler.ad_task_mode = adtask.noah_commit;
					}
					else
					{
						AddLogText("commit stop!! jump set_guid");
				        ADHandler.ad_task_mode = adtask.set_guid;
					}
				}
			}
			break;
		case adtask.set_guid:
			AddLogText("setGuid NI KITA!!!!!!!!!!!!!!!!!!!!");
			// setGuid only starts a coroutine, so SetGUID is applied later, after the ping
			// finishes and after this state has already moved on.
			setGuid();
			AddLogText("setGuid SITAYO!!!!!!!!!!!!!!!!!!!!");
			ADHandler.ad_task_mode = adtask.banner_ready;
			if(NoahUnity.Noah.Instance.GetRewardNum() > 0)
			{
				new PlayerPackets(false).RemoveCache();
				rewards_on();
			}
			else
			{
				AddLogText("No Rewards");
			}
			break;
		case adtask.banner_ready:
			if(banner_sw == true && NoahHandler.reconnect == true)
			{
		        ADHandler.ad_task_mode=adtask.banner_on;
			}
			break;
		case adtask.banner_on:
			if(NoahHandler.connect_call == false)
			{
				NoahUnity.Noah.Instance.SetBannerEffect(NoahUnity.Noah.BannerEffect.NONE);	// 取得アニメーションなし
				UnityEngine.Vector2 bannerSize = NoahUnity.Noah.Instance.GetBannerSize(NoahUnity.Noah.BannerSize.SIZE_FLUCT);
				// Centres the banner on the bottom edge. For example, a 320x50 banner on a
				// 720x1280 screen goes to x = (720 - 320) / 2 = 200 and y = 1280 - 50 = 1230.
				NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize.SIZE_FLUCT, (Screen.width - bannerSize.x) / 2, Screen.height - bannerSize.y);
				NoahHandler.connect_call = true;
			}
			if(NoahHandler.b_view == 1)
			{
				ADHandler.ad_task_mode = adtask.banner_wait;
				AddLogText("ad_task_mode=adtask.banner_wait");
			}
			else if(NoahHandler.b_view == -1)
			{
				NoahHandler.connect_call = false;
				NoahHandler.b_view = 0;
			}
			break;
		case adtask.banner_wait:
			if(NoahHandler.BannerClose == true)
			{
				NoahHandler.BannerClose = false;
				NoahHandler.connect_call = false;
		        ADHandler.ad_task_mode=adtask.banner_stop;
			}
			// This check comes after BannerClose, so if the switch is off in the same frame,
			// banner_off overrides banner_stop.
			if(banner_sw==false)
			{
		        ADHandler.ad_task_mode=adtask.banner_off;
			}
			break;
		case adtask.banner_off:
			NoahUnity.Noah.Instance.CloseBanner();
			NoahHandler.BannerClose = false;
			NoahHandler.connect_call = false;
		    ADHandler.ad_task_mode=adtask.banner_ready;
			break;
		case adtask.banner_stop:
			break;
		}
	}
	
	public static void AddLogText(string text)
	{
	}
	
	public IEnumerator DelayConnection()
	{
		NoahUnity.Noah.Instance.Suspend();
		
		yield return new WaitForSeconds(1.5f);
		
		NoahUnity.Noah.Instance.Resume();
		NoahUnity.Noah.Instance.Connect(NoahHandler.consumer_key, NoahHandler.secret_key);
	}
		

	void OnGUI()
	{
		scrollLogPosition = GUILayout.BeginScrollView(scrollLogPosition, GUILayout.Width(Screen.width - 10), GUILayout.Height(Screen.height * 0.6f));

		GUILayout.Label(logText, GUILayout.Width(Screen.width - 40));
		GUILayout.EndScrollView();
	}
	
	public void setGuid()
	{
		StartCoroutine(_setGuid());
	}
	
	private IEnumerator _setGuid()
	{

		UserPing pingdata = new UserPing();
		yield return StartCoroutine(pingdata);
		
		guid_dat = (string)pingdata["user_id"];
		NoahUnity.Noah.Instance.SetGUID(guid_dat);
	}
	
	
	public static void ad_start()
	{
		ad_task_mode = adtask.init;
		return;
	}
	
	
	public static void ad_end()
	{
	}
	
	public static void Banner_sw_on()
	{
		banner_sw=true;
	}
	
	
	public static void Banner_sw_off()
	{
		banner_sw=false;
		NoahUnity.Noah.Instance.CloseBanner();
		NoahHandler.BannerClose = false;
		NoahHandler.connect_call = false;
        // banner_stop is a state that Update never leaves, so Banner_sw_on alone does not bring
        // the banner back. Only ad_start or ad_restart restarts the machine.
        ADHandler.ad_task_mode=adtask.banner_stop;
	}
	

	public static void rewards_on()
	{
		NoahUnity.Noah.Instance.SetRewardEffect(NoahUnity.Noah.RewardEffect.SN_NORMAL);	// 取得アニメーション
		Vector2 rewardSize = NoahUnity.Noah.Instance.GetRewardSize();
		NoahUnity.Noah.Instance.ShowRewardView(0f, 0f + rewardSize.y);
	}
	
	
	public static void ad_restart()
	{
		NoahHandler.reconnect = false;
		NoahHandler.connect_call = false;
		connect_ct=0;
        ADHandler.ad_task_mode=adtask.init;
	}
}
