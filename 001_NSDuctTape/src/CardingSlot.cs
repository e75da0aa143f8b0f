/*
 * Manages a row of five slots, each holding a UnitThumbnail. Awake gives Slot0 a thumbnail, clones
 * it into Slot1 to Slot4 anchored in fifths of the width, and adds a larger "Visual" thumbnail
 * under Content. ShowChoices and ShowRecipe fill the slots from data and set displayMode, which
 * decides whether a slot click opens a detail popup. GetMaterials gathers the data of the filled
 * slots, and ChoiceClicked raises OnChoiceClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class CardingSlot : MonoBehaviour
{
	private string displayMode;

	public GameObject ThumbnailPrefab;

	public List<Sprite> FreeSprites;

	public event Action OnChoiceClick;

	public void ShowChoices(FuzzyValue solids, FuzzyValue choices)
	{
		this.displayMode = "solids";
		// Each choices[i] is an index into solids, and a false entry hides that slot's thumbnail.
		// The backgrounds use FreeSprites 0 to 4, one per slot.
		for (int i = 0; i < 5; i++)
		{
			this.transform.Find("Slot" + i).GetComponent<UI2DSprite>().sprite2D = this.FreeSprites[i];
			Transform thumbnail = this.transform.Find("Slot" + i + "/Thumbnail");
			thumbnail.gameObject.SetActive(choices[i]);
			thumbnail.GetComponent<UnitThumbnail>().Data = solids[(int)choices[i]];
		}
	}

	public void ShowRecipe(FuzzyValue solids, FuzzyValue recipe)
	{
		this.displayMode = "recipe";
		for (int i = 0; i < 5; i++)
		{
			// Slots inside the recipe length get FreeSprites[5] and slots past it get
			// FreeSprites[6]; a 3-item recipe gives 5,5,5,6,6.
			int index = (i >= recipe.Count) ? 6 : 5;
			this.transform.Find("Slot" + i).GetComponent<UI2DSprite>().sprite2D = this.FreeSprites[index];
			Transform thumbnail = this.transform.Find("Slot" + i + "/Thumbnail");
			thumbnail.gameObject.SetActive(recipe[i]);
			thumbnail.GetComponent<UnitThumbnail>().Data = recipe[i];
			// An entry with no solid_id is shown veiled.
			thumbnail.GetComponent<UnitThumbnail>().Veiled = !recipe[i]["solid_id"];
		}
		// Recipe mode hides Choice, and ShowChoices does not show it again.
		this.transform.Find("Choice").gameObject.SetActive(false);
	}

	public FuzzyValue GetMaterials()
	{
		List<object> list = new List<object>();
		for (int i = 0; i < 5; i++)
		{
			UnitThumbnail thumbnail = this.transform.Find("Slot" + i + "/Thumbnail").GetComponent<UnitThumbnail>();
			// Only slots whose Data is truthy contribute, so the list keeps slot order and may
			// hold fewer than five items.
			if (thumbnail.Data)
			{
				list.Add(thumbnail.Data.Value);
			}
		}
		return new FuzzyValue(list);
	}

	private void Awake()
	{
		// The thumbnail goes into Slot0 before the cloning, so every copied slot carries its own
		// Thumbnail child.
		Transform thumbnail = (UnityEngine.Object.Instantiate(this.ThumbnailPrefab) as GameObject).transform;
		thumbnail.name = "Thumbnail";
		thumbnail.SetParentEx(this.transform.Find("Slot0"), false);
		thumbnail.localPosition = Vector3.zero;
		thumbnail.GetComponent<UIWidget>().width = 100;
		thumbnail.GetComponent<UIWidget>().height = 100;
		thumbnail.GetComponent<UnitThumbnail>().Clickable = true;
		thumbnail.GetComponent<UnitThumbnail>().OnClick += new Action<UnitThumbnail>(this.SlotClicked);
		Transform slot0 = this.transform.Find("Slot0");
		for (int i = 1; i < 5; i++)
		{
			Transform slot = (UnityEngine.Object.Instantiate(slot0.gameObject) as GameObject).transform;
			slot.name = "Slot" + i;
			slot.SetParentEx(this.transform, false);
			// Slot i spans 0.2*i to 0.2*(i+1) of the parent, so slot 2 covers 0.4 to 0.6; Slot0
			// keeps its own anchors.
			slot.GetComponent<UIRect>().leftAnchor.relative = 0.2f * i;
			slot.GetComponent<UIRect>().rightAnchor.relative = 0.2f * (i + 1);
			slot.GetComponent<UIRect>().SetAnchor(this.transform);
			slot.Find("Thumbnail").GetComponent<UnitThumbnail>().Clickable = true;
			// The handler is attached again on each clone, because Instantiate does not copy C#
			// event subscriptions.
			slot.Find("Thumbnail").GetComponent<UnitThumbnail>().OnClick += new Action<UnitThumbnail>(this.SlotClicked);
		}
		// This larger thumbnail under Content is what SlotClicked shows as a popup and fills in.
		Transform visual = (UnityEngine.Object.Instantiate(this.ThumbnailPrefab) as GameObject).transform;
		visual.name = "Visual";
		visual.SetParentEx(this.transform.Find("Content"), false);
		visual.localPosition = new Vector3(0f, 10f, 0f);
		visual.GetComponent<UIWidget>().width = 180;
		visual.GetComponent<UIWidget>().height = 180;
	}

	private void SlotClicked(UnitThumbnail clicked)
	{
		// In "solids" mode a slot click does nothing.
		if (this.displayMode == "recipe")
		{
			ManagerSFX.Play(DataSFX.content.s01_btn);
			GameObject popup = GeneralTop.Veil.PopupWindow(this.transform.Find("Content").gameObject, true, null);
			popup.transform.Find("Name").GetComponent<UILabel>().text = (string)clicked.Data["unit_name"];
			popup.transform.Find("Visual").GetComponent<UnitThumbnail>().Data = clicked.Data;
		}
	}

	public void ChoiceClicked()
	{
		if (this.OnChoiceClick != null)
		{
			this.OnChoiceClick();
		}
	}
}
