/*
 * Collects fixed values for the quest scenes: object and scene names, screen and background sizes,
 * animation times in seconds, limit-break gauge figures, enemy behavior thresholds and a flag for
 * showing enemy HP.
 */
using UnityEngine;

[SerializeField]
public class QuestConst
{
	public const string	QUESTMAIN_OBJECT_PATH					= "/_Scripts/_oGameMain";
	public const string	QUESTMAIN_COMPONENT_NAME				= "QuestMain";
	public const string	SCENE_NAME_AFTER_DRAMA					= "AfterDrama";
	public const string	SCENE_NAME_GAME_MAIN					= "GameMain";

	/// <summary>
	/// Width 640 and height 960, a 2:3 portrait frame.
	/// </summary>
	public const float					SCREEN_W				= 640.0f;
	public const float					SCREEN_H				= 960.0f;
	
	public const string					DESTROY_OBJECT_PREFIX	= "destroy_";
	
	public const float					BG_GROUND_WIDTH			= 1024.0f;
	public const float					BG_SKY_HEIGHT			= 1733.0f;

	public const float					ZENMAROID_MARCH_JUMP_Y	= 50.0f;
	public const float					ZENMAROID_MARCH_BEND_Z	= 5.0f;
	
	public const float					ZENMAROID_MOVE_FORWARD_BACK_SEC	= 0.5f;
	public const float					ZENMAROID_SHAKE_SEC				= 0.4f;
	public const float					ZENMAROID_RED_SEC				= 0.2f;
	
	public const float					SHOW_DAMAGE_NUM_UP_SEC	= 0.25f;
	public const float					SHOW_DAMAGE_NUM_SEC		= 0.5f;

	public const float					LB_GAUGE_GAIN_VALUE				= 6.0f;
	public const float					LB_GAUGE_GAIN_VALUE_QUICKLY		= 9.0f;
	public const float					LIMITBREAK_SEC_MAX				= 15.0f;
	public const float					SUPERLIMITBREAK_SEC_MAX			= 30.0f;
	public const float					SUPERLIMITBREAK_PERCENT			= 5.0f;

	public const int					ENEMY_AIMING_STRATEGY_PERCENT	= 30;
	
	public const int					SUPPORTER_ATTACK_TURN	= 3;

	public const float					CARD_OPEN_WAIT_SEC		= 1.0f;
	public const float					CARD_OPEN_SEC			= 0.5f;

	public const int					ENEMY_CORNERED_TURN			= 7;
	/// <summary>
	/// Percent constants here use different scales: SUPERLIMITBREAK_PERCENT 5.0 and
	/// ENEMY_AIMING_STRATEGY_PERCENT 30 are whole numbers, while this one is 0.25.
	/// </summary>
	public const float					ENEMY_CORNERED_HP_PERCENT	= 0.25f;
	public const bool					SHOW_ENEMY_HP_VALUE			= false;
}
