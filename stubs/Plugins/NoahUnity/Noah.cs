// Stand-in for the NoahUnity ad SDK plug-in (the ad service is not here): connecting and committing succeed (a test may make them fail), nothing is shown.
using System.Collections.Generic;
using UnityEngine;

namespace NoahUnity
{
	public class Noah
	{
		public enum BannerEffect { NONE }
		public enum BannerSize { SIZE_FLUCT }
		public enum Orientation { VERTICAL }
		public enum RewardEffect { SN_NORMAL }

		// As the SDK does, answers go as a message with a string argument to the object of this
		// name; the SDK's prefab brings that object, here it is made at the first answer.
		const string Receiver = "NoahHandler";

		static Noah instance;
		public static Noah Instance { get { if (instance == null) instance = new Noah(); return instance; } }

		// Only tests set these: that many next connects or commits fail; rewards waiting for the player.
		public static int FailConnectsForTest, FailCommitsForTest, RewardsForTest;

		bool connected;
		string guid;
		BannerEffect bannerEffect;
		RewardEffect rewardEffect;
		readonly HashSet<string> committed = new HashSet<string>();

		// There is no session to pause or resume.
		public void Suspend() { }
		public void Resume() { }

		public void Connect(string consumerKey, string secretKey)
		{
			connected = FailConnectsForTest <= 0;
			if (!connected) FailConnectsForTest--;
			Debug.Log("[Noah] connect: " + (connected ? "ok" : "failed"));
			Answer("OnConnect", connected ? "1" : "0");
		}

		/// <summary>Answers 1 for a first commit of the action, 2 for a repeated one, -1 when not connected (or failed by a test).</summary>
		public void Commit(string actionId)
		{
			bool failed = !connected || FailCommitsForTest > 0;
			if (connected && failed) FailCommitsForTest--;
			string rt = failed ? "-1" : committed.Add(actionId ?? string.Empty) ? "1" : "2";
			Debug.Log("[Noah] commit: " + rt);
			Answer("OnCommit", rt);
		}

		public void SetGUID(string guid) { this.guid = guid; Debug.Log("[Noah] GUID " + guid); }

		public int GetRewardNum() { return RewardsForTest; }

		public void SetBannerEffect(BannerEffect effect) { bannerEffect = effect; }
		public Vector2 GetBannerSize(BannerSize size) { return Vector2.zero; }
		public void ShowBannerView(BannerSize size, float x, float y)
		{
			Debug.Log(string.Format("[Noah] banner {0} ({1}) at {2},{3}: nothing is shown", size, bannerEffect, x, y));
			Answer("OnBannerView", "1");
		}
		public void CloseBanner() { Debug.Log("[Noah] banner closed"); }

		public void SetRewardEffect(RewardEffect effect) { rewardEffect = effect; }
		public Vector2 GetRewardSize() { return Vector2.zero; }
		public void ShowRewardView(float x, float y)
		{
			Debug.Log(string.Format("[Noah] reward view ({0}) at {1},{2}: nothing is shown", rewardEffect, x, y));
		}

		// The offer wall is there once the SDK is connected; nothing new is on it.
		public bool GetOfferFlag() { return connected; }
		public bool HasNewOffer() { return false; }
		public void Offer(string guid, Orientation orientation)
		{
			Debug.Log(string.Format("[Noah] offer wall for {0} ({1}): nothing is shown", guid, orientation));
		}

		static void Answer(string method, string arg)
		{
			GameObject go = GameObject.Find(Receiver);
			if (go == null)
			{
				go = new GameObject(Receiver);
				go.AddComponent(Receiver);
			}
			go.SendMessage(method, arg);
		}
	}
}
