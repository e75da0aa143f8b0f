/*
 * After the base class handles each arrival, copies stamina_full_at and phantom_appear_at into
 * shared static times.
 */
using System;
using System.Collections.Generic;

public class PlayerStatus : ServerData
{
	// 通知用: スタミナ全快の時刻と、ランダム出現の時刻。最後に受け取った状態から決まる。
	public static DateTime StaminaRecoverTime = DateTime.MinValue;
	public static DateTime PhantomAppearTime = DateTime.MinValue;

	public PlayerStatus(bool download = true) : base(download) { }

	protected override void DataArrival(ApiConnector.Response response)
	{
		base.DataArrival(response);
		var status = new FuzzyValue(data);
		StaminaRecoverTime = status["stamina_full_at"].ToDateTime(null);
		PhantomAppearTime = status["phantom_appear_at"].ToDateTime(null);
	}
}
