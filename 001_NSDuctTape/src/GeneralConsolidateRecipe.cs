/*
 * Shows a consolidation's gold cost and either a fixed recipe or free material choices, and
 * reports whether it can run. Show fills the CardingSlot that Awake creates and sets the
 * write-only Cost and Exp properties, which only drive labels. Awake also wires the slots' choice
 * click to GeneralConsolidate on the parent transform, so this component must sit directly under
 * that room.
 */
using UnityEngine;

public class GeneralConsolidateRecipe : MonoBehaviour
{
	public GameObject SlotsPrefab;

	public bool Show(FuzzyValue info, FuzzyValue choices, FuzzyValue solids)
	{
		bool executable;
		// With a recipe, every entry must have a solid_id. For example, two slots with one filled
		// give false, and Exp -1 hides the experience row.
		if (info["recipe"])
		{
			transform.Find("Slots").GetComponent<CardingSlot>().ShowRecipe(solids, info["recipe"]);
			Exp = -1;
			executable = true;
			foreach (FuzzyValue each in info["recipe"].Values)
				if (!each["solid_id"])
					executable = false;
		}
		else
		{
			transform.Find("Slots").GetComponent<CardingSlot>().ShowChoices(solids, choices);
			Exp = (int)info["exp"];
			// Without a recipe, the result is true once any choices exist, and the experience gain
			// from info is shown.
			executable = !!choices;
		}
		Cost = (int)info["cost"];
		// Gold equal to the cost is enough, as for the red warning.
		return executable && (int)info["cost"] <= (int)GeneralTop.Instance.Status["gold"];
	}
	public FuzzyValue GetMaterials()
	{
		return transform.Find("Slots").GetComponent<CardingSlot>().GetMaterials();
	}

	private int Cost
	{
		set
		{
			transform.Find("Info/Cost/Value").GetComponent<UILabel>().text = value.ToString();
			// For example, gold 900 and cost 1000 give a red value and the CostOver marker, while
			// gold 1000 gives black.
			if ((int)GeneralTop.Instance.Status["gold"] < value)
			{
				transform.Find("Info/Cost/Value").GetComponent<UILabel>().color = Color.red;
				transform.Find("CostOver").gameObject.SetActive(true);
			}
			else 
		    {
				transform.Find("Info/Cost/Value").GetComponent<UILabel>().color = Color.black;
				transform.Find("CostOver").gameObject.SetActive(false);
			}

		}
	}
	private int Exp
	{
		set
		{
			// Negative values hide the row, while the text is still written.
			transform.Find("Info/Exp").gameObject.SetActive(value >= 0);
			transform.Find("Info/Exp/Value").GetComponent<UILabel>().text = value.ToString();
		}
	}

	private void Awake()
	{
		Transform slots = (Instantiate(SlotsPrefab) as GameObject).transform;
		slots.name = "Slots";
		slots.SetParentEx(transform, false);
		slots.GetComponent<UIRect>().leftAnchor.Set(0, 0);
		slots.GetComponent<UIRect>().rightAnchor.Set(1, 0);
		slots.GetComponent<UIRect>().bottomAnchor.Set(0, 50);
		slots.GetComponent<UIRect>().topAnchor.Set(1, -40);
		slots.GetComponent<UIRect>().SetAnchor(transform);
		slots.GetComponent<CardingSlot>().OnChoiceClick +=
			transform.parent.GetComponent<GeneralConsolidate>().FeedsChoiceClicked;
	}
}
