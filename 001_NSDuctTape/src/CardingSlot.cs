using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Five material slots built at Awake by cloning Slot0; each slot is a fifth of the width.
/// </summary>
public class CardingSlot : MonoBehaviour
{
	private string displayMode;

	public GameObject ThumbnailPrefab;

	public List<Sprite> FreeSprites;

	public event Action OnChoiceClick;

	public void ShowChoices(FuzzyValue solids, FuzzyValue choices)
	{
		this.displayMode = "solids";
		for (int i = 0; i < 5; i++)
		{
			// FreeSprites needs at least seven entries: 0–4 for choice slots, 5 for filled and 6
			// for unused recipe slots.
			this.transform.Find("Slot" + i).GetComponent<UI2DSprite>().sprite2D = this.FreeSprites[i];
			Transform transform = this.transform.Find("Slot" + i + "/Thumbnail");
			transform.gameObject.SetActive(choices[i]);
			// choices[i] is an index into solids; a missing choice hides the thumbnail.
			transform.GetComponent<UnitThumbnail>().Data = solids[(int)choices[i]];
		}
	}

	public void ShowRecipe(FuzzyValue solids, FuzzyValue recipe)
	{
		this.displayMode = "recipe";
		for (int i = 0; i < 5; i++)
		{
			// Slots past the recipe length get the unused-slot sprite.
			int index = (i >= recipe.Count) ? 6 : 5;
			this.transform.Find("Slot" + i).GetComponent<UI2DSprite>().sprite2D = this.FreeSprites[index];
			Transform transform = this.transform.Find("Slot" + i + "/Thumbnail");
			transform.gameObject.SetActive(recipe[i]);
			transform.GetComponent<UnitThumbnail>().Data = recipe[i];
			// Recipe entries with no solid_id are shown veiled.
			transform.GetComponent<UnitThumbnail>().Veiled = !recipe[i]["solid_id"];
		}
		this.transform.Find("Choice").gameObject.SetActive(false);
	}

	public FuzzyValue GetMaterials()
	{
		List<object> list = new List<object>();
		for (int i = 0; i < 5; i++)
		{
			Transform transform = this.transform.Find("Slot" + i);
			UnitThumbnail component = transform.Find("Thumbnail").GetComponent<UnitThumbnail>();
			// Only filled slots are returned, in slot order, so the list may hold fewer than five
			// items.
			if (component.Data)
			{
				list.Add(component.Data.Value);
			}
		}
		return new FuzzyValue(list);
	}

	private void Awake()
	{
		Transform transform = (UnityEngine.Object.Instantiate(this.ThumbnailPrefab) as GameObject).transform;
		transform.name = "Thumbnail";
		// Slot0 gets its thumbnail before being cloned, so every copy carries its own thumbnail.
		transform.SetParentEx(this.transform.Find("Slot0"), false);
		transform.localPosition = Vector3.zero;
		transform.GetComponent<UIWidget>().width = 100;
		transform.GetComponent<UIWidget>().height = 100;
		transform.GetComponent<UnitThumbnail>().Clickable = true;
		transform.GetComponent<UnitThumbnail>().OnClick += new Action<UnitThumbnail>(this.SlotClicked);
		Transform transform2 = this.transform.Find("Slot0");
		for (int i = 1; i < 5; i++)
		{
			Transform transform3 = (UnityEngine.Object.Instantiate(transform2.gameObject) as GameObject).transform;
			transform3.name = "Slot" + i;
			transform3.SetParentEx(this.transform, false);
			// Slot i spans 0.2*i to 0.2*(i+1) of the parent, e.g. slot 2 covers 0.4–0.6.
			transform3.GetComponent<UIRect>().leftAnchor.relative = 0.2f * (float)i;
			transform3.GetComponent<UIRect>().rightAnchor.relative = 0.2f * (float)(i + 1);
			transform3.GetComponent<UIRect>().SetAnchor(this.transform);
			transform3.transform.Find("Thumbnail").GetComponent<UnitThumbnail>().Clickable = true;
			transform3.transform.Find("Thumbnail").GetComponent<UnitThumbnail>().OnClick += new Action<UnitThumbnail>(this.SlotClicked);
		}
		transform = (UnityEngine.Object.Instantiate(this.ThumbnailPrefab) as GameObject).transform;
		transform.name = "Visual";
		transform.SetParentEx(this.transform.Find("Content"), false);
		transform.localPosition = new Vector3(0f, 10f, 0f);
		transform.GetComponent<UIWidget>().width = 180;
		transform.GetComponent<UIWidget>().height = 180;
	}

	private void SlotClicked(UnitThumbnail clicked)
	{
		// Clicks only open a detail popup in recipe mode; in choice mode they do nothing.
		if (this.displayMode == "recipe")
		{
			ManagerSFX.Play(DataSFX.content.s01_btn);
			GameObject gameObject = GeneralTop.Veil.PopupWindow(this.transform.Find("Content").gameObject, true, null);
			gameObject.transform.Find("Name").GetComponent<UILabel>().text = (string)clicked.Data["unit_name"];
			gameObject.transform.Find("Visual").GetComponent<UnitThumbnail>().Data = clicked.Data;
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
