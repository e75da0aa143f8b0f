/*
 * Abstract screen base holding caption, explanation, background and state parameters (exposed
 * wrapped in a FuzzyValue), with overridable back/unload hooks returning true and helpers
 * switching GeneralTop's UserInteract.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GeneralRoom : MonoBehaviour {

	public string roomName = string.Empty;
	public string roomExplain = string.Empty;
	public Sprite backImage;
	public bool CloseControlOnStart;

	[HideInInspector] public Dictionary<string, object> stateParams = new Dictionary<string, object>();
	public FuzzyValue StateParams {
		get { return new FuzzyValue(this.stateParams); }
	}

	public virtual bool OnBack() {
		return true;
	}

	public virtual bool OnUnload() {
		return true;
	}

	protected void OpenControl() {
		GeneralTop.Instance.UserInteract = true;
	}

	protected void SealControl() {
		GeneralTop.Instance.UserInteract = false;
	}
}
