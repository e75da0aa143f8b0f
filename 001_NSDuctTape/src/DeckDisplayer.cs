/*
 * Shows one of the player's decks with six positions. Awake builds six clipped views at fixed
 * places, and Start loads the decks and status and waits for server downloads before the first
 * draw. Setting DeckNo redraws once the decks are complete, and Start covers a DeckNo that was set
 * earlier. Clicks on a view, the slide buttons, the skill button and the arms button play a sound,
 * then switch rooms, cycle decks or open popups built from deck data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class DeckDisplayer : MonoBehaviour
{
	/// <summary>
	/// Null until Start runs; IsOperable, IsSustainable and the click handlers all need both decks
	/// and status.
	/// </summary>
	private PlayerDecks decks;

	private PlayerStatus status;

	/// <summary>
	/// Start draws only when this is 0 or more.
	/// </summary>
	private int deckNo = -1;

	private Transform[] roids = new Transform[6];

	public GameObject SkillPrefab;

	public GameObject ArmsPrefab;

	public GameObject ZenmaroidPrefab;

	public event Action<DeckDisplayer> OnDeckChange;

	public int DeckNo
	{
		get
		{
			return this.deckNo;
		}
		set
		{
			this.deckNo = value;
			if (this.decks != null && this.decks.Complete)
			{
				this.UpdateDisplay();
			}
		}
	}

	public bool IsOperable(int positionNo = -1)
	{
		// With a position, that position alone is checked; without one, the deck counts as
		// operable only if no position is assembling.
		if (positionNo >= 0)
		{
			return this.decks.IsOperable(this.deckNo, positionNo);
		}
		for (int i = 0; i < 6; i++)
		{
			if (this.decks.IsAssembling(this.deckNo, i))
			{
				return false;
			}
		}
		return true;
	}

	public bool IsSustainable()
	{
		return this.decks.GetCost(this.deckNo, -1) <= (int)this.status["sustainability"];
	}

	private void Awake()
	{
		for (int i = 0; i < 6; i++)
		{
			Transform roid = (UnityEngine.Object.Instantiate(this.ZenmaroidPrefab) as GameObject).transform;
			roid.SetParentEx(this.transform, false);
			roid.name = "Roid" + i;
			// Each view has its own panel with soft clipping but zero softness, so baseClipRegion
			// crops it with a hard edge.
			roid.GetComponent<UIPanel>().depth = 19;
			roid.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
			roid.GetComponent<UIPanel>().clipSoftness = Vector2.zero;
			GameObject container = roid.Find("Container").gameObject;
			container.AddComponent<BoxCollider>();
			// The collider is sized to the container widget so that the added UIButton receives
			// clicks.
			container.GetComponent<UIWidget>().ResizeCollider();
			container.AddComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnZenmaroidClick)));
			// Positions 3 to 5 form the lower row and are drawn at 80% scale.
			if (i >= 3)
			{
				roid.Find("Container").localScale = new Vector3(0.8f, 0.8f, 0.8f);
			}
			this.roids[i] = roid;
		}
		// Positions 0 to 2 sit in the upper row, where the first has a wider clip (216 against
		// 106); positions 3 to 5 sit at y -205.
		this.roids[0].localPosition = new Vector3(-141f, 8f, 0f);
		this.roids[0].GetComponent<UIPanel>().baseClipRegion = new Vector4(30f, 80f, 216f, 207f);
		this.roids[1].localPosition = new Vector3(26f, 9f, 0f);
		this.roids[1].GetComponent<UIPanel>().baseClipRegion = new Vector4(30f, 80f, 106f, 207f);
		this.roids[2].localPosition = new Vector3(136f, 9f, 0f);
		this.roids[2].GetComponent<UIPanel>().baseClipRegion = new Vector4(30f, 80f, 106f, 207f);
		this.roids[3].localPosition = new Vector3(-177f, -205f, 0f);
		this.roids[3].GetComponent<UIPanel>().baseClipRegion = new Vector4(30f, 85f, 143f, 79f);
		this.roids[4].localPosition = new Vector3(-30f, -205f, 0f);
		this.roids[4].GetComponent<UIPanel>().baseClipRegion = new Vector4(30f, 85f, 143f, 79f);
		this.roids[5].localPosition = new Vector3(118f, -205f, 0f);
		this.roids[5].GetComponent<UIPanel>().baseClipRegion = new Vector4(30f, 85f, 143f, 79f);
	}

	private IEnumerator Start()
	{
		this.decks = new PlayerDecks(true);
		this.status = new PlayerStatus(true);
		yield return base.StartCoroutine(ServerData.WaitForDownloads());
		if (this.DeckNo >= 0)
		{
			this.UpdateDisplay();
		}
		yield break;
	}

	public void OnSlideClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// Wraps both ways: with 3 decks, Prev from 0 gives 2 and Next from 2 gives 0.
		int i = this.deckNo + ((!(UIButton.current.name == "Next")) ? -1 : 1);
		if (i < 0)
		{
			i = this.decks.Data.Count - 1;
		}
		else if (this.decks.Data.Count <= i)
		{
			i = 0;
		}
		this.DeckNo = i;
		if (this.OnDeckChange != null)
		{
			this.OnDeckChange(this);
		}
	}

	public void OnZenmaroidClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		GeneralTop.Backer.PushBackHistory(null);
		// The position comes from the parent name set in Awake, e.g. "Roid4" gives 4.
		int position = int.Parse(UIButton.current.transform.parent.name.Replace("Roid", string.Empty));
		GeneralTop.Instance.ChangeRoom(Room.Zenmaroid, new object[]
		{
			"deck",
			this.deckNo,
			"position",
			position
		});
	}

	public void OnSkillClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		// The skill is taken only from the body at position 0.
		FuzzyValue zenmaroid = this.decks.GetZenmaroid(this.DeckNo, 0);
		GameObject popup = GeneralTop.Veil.PopupWindow(this.SkillPrefab, true, null);
		popup.GetComponent<SkillDisplayer>().Show(zenmaroid["body"]["skill"]);
	}

	public void OnArmsClick()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		QuestArmsView armsView = GeneralTop.Veil.PopupWindow(this.ArmsPrefab, true, null).GetComponent<QuestArmsView>();
		armsView.gameObject.SetLayerRecursive(0);
		// Only the first three positions are listed, and an empty position gets no face and no arm
		// buttons.
		for (int i = 0; i < 3; i++)
		{
			FuzzyValue zenmaroid = this.decks.GetZenmaroid(this.DeckNo, i);
			if (zenmaroid)
			{
				armsView.SetFace(i, this.roids[i].Find("Container/Body").GetComponent<UITexture>().mainTexture);
				for (int j = 0; j < 3; j++)
				{
					FuzzyValue arm = zenmaroid["arm" + (j + 1)];
					if (arm)
					{
						string serveType = (string)arm["serve_type"];
						// serve_type and color_code must match enum member names, or Enum.Parse
						// throws.
						Q_WEAPON_TYPE weaponType = (Q_WEAPON_TYPE)Enum.Parse(typeof(Q_WEAPON_TYPE), serveType);
						Q_COLOR_CODE colorCode = (Q_COLOR_CODE)Enum.Parse(typeof(Q_COLOR_CODE), (string)arm["color_code"]);
						armsView.SetArmBtn(i, j, weaponType, colorCode, (int)arm["bullets"]);
					}
					else
					{
						armsView.SetArmBtn(i, j, Q_WEAPON_TYPE.none, Q_COLOR_CODE.none, 0);
					}
				}
			}
		}
	}

	private void UpdateDisplay()
	{
		for (int i = 0; i < 6; i++)
		{
			FuzzyValue zenmaroid = this.decks.GetZenmaroid(this.deckNo, i);
			this.roids[i].GetComponent<ZenmaroidOverall>().replaceAll(zenmaroid);
		}
		this.transform.Find("Switch/DeckNo").GetComponent<UILabel>().text = "デッキ" + (this.deckNo + 1);
		// Shows deck cost over sustainability, e.g. "12/20".
		this.transform.Find("Switch/Cost/Value").GetComponent<UILabel>().text = string.Format("{0}/{1}", this.decks.GetCost(this.deckNo, -1), this.status["sustainability"]);
	}
}
