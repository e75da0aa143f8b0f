/// <summary>
/// Seven game-state results, numbered implicitly from 0 to 6 in declaration order.
/// </summary>
public enum Q_GAME_STATE_RET
	{
		CONTINUE,
		NEXT,
		WIN,
		LOSE,
		SELECT_ARM_END,
		TUTORIAL_END,
		COMM_ERROR
	}
