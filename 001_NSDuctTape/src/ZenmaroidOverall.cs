/*
 * Builds a full-body picture from textures under Container, one per ZenmaroidPart and named after
 * it. replaceAll maps composition data to parts, replacePart clears a part or starts a coroutine
 * that loads its image, and setPartTexture applies the result. A shared loading indicator is
 * driven by a counter that goes up and down around each load. Arm3's draw depth comes from a token
 * in its file name. SpotLight dims every part but the chosen one, and SilhouetteMode swaps
 * shaders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public sealed class ZenmaroidOverall : MonoBehaviour
{
	/// <summary>
	/// These depth values are applied to Arm3 only.
	/// </summary>
	private enum Arm3Depth
	{
		Low = 1,
		Mid = 4,
		Upp = 6
	}
	public const int WIDTH = 600;
	public const int HEIGHT = 480;
	public Shader NormalShader;
	public Shader SilhouetteShader;
	public GameObject LoadingPrefab;
	private ZenmaroidPart? spotLight;
	private static Dictionary<string, int> fr;
	public ZenmaroidPart? SpotLight
	{
		get
		{
			return this.spotLight;
		}
		set
		{
			this.spotLight = value;
			ZenmaroidPart[] values = Enum.GetValues(typeof(ZenmaroidPart)) as ZenmaroidPart[];
			for (int i = 0; i < values.Length; i++)
			{
				ZenmaroidPart part = values[i];
				// With no spotlight every part is white; otherwise only the matching part is white
				// and the others are gray.
				base.transform.Find("Container/" + part.ToString()).GetComponent<UITexture>().color = ((!value.HasValue || (part == value.GetValueOrDefault() && value.HasValue)) ? Color.white : Color.gray);
			}
		}
	}
	public bool SilhouetteMode
	{
		set
		{
			ZenmaroidPart[] values = Enum.GetValues(typeof(ZenmaroidPart)) as ZenmaroidPart[];
			for (int i = 0; i < values.Length; i++)
			{
				ZenmaroidPart part = values[i];
				UITexture texture = base.transform.Find("Container/" + part.ToString()).GetComponent<UITexture>();
				texture.shader = ((!value) ? this.NormalShader : this.SilhouetteShader);
				// Both modes set black, so leaving silhouette mode applies SpotLight again to
				// restore the white and gray colors.
				texture.color = Color.black;
			}
			if (!value)
			{
				this.SpotLight = this.SpotLight;
			}
		}
	}
	public void Awake()
	{
		if (this.LoadingPrefab != null)
		{
			GameObject indicator = UnityEngine.Object.Instantiate(this.LoadingPrefab) as GameObject;
			indicator.SetParentEx(base.transform.Find("Container").gameObject, false);
			indicator.transform.name = "LoadingIndicator";
			indicator.SetLayerRecursive(9);
			indicator.AddComponent<ActiveCounter>();
		}
		// Starts with null data, so no part shows an image before real data arrives.
		this.replaceAll((object)null);
	}
	public void replaceAll(FuzzyValue composition)
	{
		// Accepts two shapes: an "arms" list with three entries plus "body", or one key per part,
		// the enum name in lower case (Arm2 gives "arm2").
		if (composition["arms"])
		{
			this.replacePart(ZenmaroidPart.Body, composition["body"]);
			this.replacePart(ZenmaroidPart.Arm1, composition["arms"][0]);
			this.replacePart(ZenmaroidPart.Arm2, composition["arms"][1]);
			this.replacePart(ZenmaroidPart.Arm3, composition["arms"][2]);
		}
		else
		{
			ZenmaroidPart[] values = Enum.GetValues(typeof(ZenmaroidPart)) as ZenmaroidPart[];
			for (int i = 0; i < values.Length; i++)
			{
				ZenmaroidPart part = values[i];
				this.replacePart(part, composition[part.ToString().ToLower()]);
			}
		}
	}
	public void replaceAll(object dict)
	{
		this.replaceAll(new FuzzyValue(dict));
	}
	public void replacePart(ZenmaroidPart part, FuzzyValue dict)
	{
		if (!dict["graph_overall"])
		{
			// A missing graph_overall clears the texture, which also resets Arm3 to Upp depth.
			this.setPartTexture(part, null, ZenmaroidOverall.Arm3Depth.Upp);
		}
		else
		{
			// Loads run side by side; if two loads for one part overlap, the one that finishes
			// last sets the texture.
			base.StartCoroutine(this.startReplace(part, (string)dict["graph_overall"]));
		}
	}
	public void replacePart(ZenmaroidPart part, object dict)
	{
		this.replacePart(part, new FuzzyValue(dict));
	}
	private IEnumerator startReplace(ZenmaroidPart part, string path)
	{
		Transform indicator = base.transform.Find("Container/LoadingIndicator");
		ActiveCounter loadingCounter = (indicator != null) ? indicator.GetComponent<ActiveCounter>() : null;
		if (loadingCounter != null)
		{
			// The count rises for every pending load, so the indicator stays up while any load is
			// running.
			loadingCounter.ActiveCount++;
		}
		LateResource resource = new LateResource(path);
		yield return base.StartCoroutine(resource);
		if (loadingCounter != null)
		{
			loadingCounter.ActiveCount--;
		}
		if (!resource.Complete)
		{
			// A failed download shows a fallback texture at Upp depth.
			this.setPartTexture(part, Resources.Load<Texture2D>("General/download_fail_overall"), ZenmaroidOverall.Arm3Depth.Upp);
		}
		else
		{
			this.setPartTexture(part, resource.GetGraphic(), this.GetLayer(path));
		}
		yield break;
	}
	private void setPartTexture(ZenmaroidPart part, Texture2D tex, ZenmaroidOverall.Arm3Depth layer = ZenmaroidOverall.Arm3Depth.Upp)
	{
		UITexture texture = base.transform.Find("Container/" + part.ToString()).GetComponent<UITexture>();
		texture.mainTexture = tex;
		if (part == ZenmaroidPart.Arm3)
		{
			texture.depth = (int)layer;
		}
	}
	private ZenmaroidOverall.Arm3Depth GetLayer(string path)
	{
		// Uses the third dot-separated piece of the file name: "a.b.mid.png" gives Mid, and any
		// value other than low or mid gives Upp; a name with fewer than three pieces throws.
		string layer = Path.GetFileName(path).Split('.')[2];
		if (layer == "low")
		{
			return ZenmaroidOverall.Arm3Depth.Low;
		}
		if (layer == "mid")
		{
			return ZenmaroidOverall.Arm3Depth.Mid;
		}
		return ZenmaroidOverall.Arm3Depth.Upp;
	}
}
