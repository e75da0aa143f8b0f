/*
 * Sends one QuestTest POST with march 0 through the ApiConnector singleton and logs fields of the
 * reply. The nested classes describe the expected JSON. convJsonMain is the top-level object, and
 * its heroes array holds Q_ZENMAROID_test items, each with a body and arms. getCallBack builds a
 * convJsonMain from the response data with JsonUtil.Build and logs its fields. NetworkError logs
 * the connector's error code and error stack.
 */
using UnityEngine;
using System.Collections.Generic;

public class apitest_lanvobex : MonoBehaviour {

	public ApiConnector connector;

	public class Q_ZENMAROID_test : JsonBase
	{
		public string	zenmaroid_name;
		public Q_ZENMAROID_BODY_test body;
		public Q_ZENMAROID_ARM_test[]	arms;
	}


	public class Q_ZENMAROID_BODY_test : JsonBase
	{
		public long 	unit_id;
		public string 	color_code;
		public string 	type;
		public List<Q_BODY_FEATURE.TYPE>	features;
		public int 		durability;					//	耐久力
		public int 		resilience;					//	弾力性
		public Q_SKILL	skill;
		public int		durability_now;
	}

	public class Q_ZENMAROID_ARM_test : JsonBase
	{
		public int		unit_id;
		public Q_COLOR_CODE		color_code;
		public Q_WEAPON_TYPE		type;
		public int					rarity_no;
		public int		shots;
		public int		bullets;
		public int		attack;
		public int		graspability;
		public Q_SKILL			skill;
		public Q_SKILL			cornered_skill;
		public int				bullets_now;
	}

	private class convJsonMain : JsonBase
	{
		/// <summary>
		/// Each JsonName attribute names the same key as its field.
		/// </summary>
		[JsonName("boss_music")]
		public string boss_music;

		[JsonName("supporter")]
		public Dictionary<string,object> supporter;

		[JsonName("bg_graphic")]
		public string bg_graphic;

		[JsonName("initial_target")]
		public int initial_target;

		[JsonName("lb_quickly")]
		public bool lb_quickly;

		[JsonName("heroes")]
		public Q_ZENMAROID_test[]	heroes;
	}

	// Use this for initialization
	void Start () {
		ApiConnector.ApiName api = ApiConnector.ApiName.QuestTest;
		connector = ApiConnector.getInstance();
		connector.errorHandlerObject = this.transform.gameObject;
		connector.uid = "YOUR_UID";

		Dictionary<string, object> param = new Dictionary<string, object>();

		param["march"] = 0;
		connector.Post (api, param, getCallBack);
	}

	void getCallBack(ApiConnector.Response callback)
	{
		// The reply data is cast to IDictionary before building, so any other non-null type makes
		// the cast throw.
		convJsonMain ret1 = JsonUtil.Build<convJsonMain>((System.Collections.IDictionary)callback.data);

		Debug.Log( "start" );
		Debug.Log( "got : " + ret1.boss_music );
		// supporter is an untyped dictionary, so attack_color is read by key, and this line throws
		// if the key is absent.
		Debug.Log( "got : " + ret1.supporter["attack_color"] );
		Debug.Log( "got : " + ret1.bg_graphic );
		Debug.Log( "got : " + ret1.initial_target );
		Debug.Log( "got : " + ret1.lb_quickly );
		Debug.Log( "got : " + ret1.heroes.Length );
		Debug.Log( "end" );
	}

	// Update is called once per frame
	void Update () {
	
	}

	void NetworkError()
	{
		Debug.Log("エラーコード: " + connector.getErrorCode());
		foreach(string error in connector.getErrorStack()) Debug.Log(error);
	}
}
