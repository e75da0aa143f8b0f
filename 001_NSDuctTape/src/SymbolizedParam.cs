using UnityEngine;

public sealed class SymbolizedParam : MonoBehaviour {

    private UILabel label;

    public string Value
    {
        get
        {
            return label.text;
        }
        set
        {
            label.text = value;
        }
    }

    public void Start()
    {
        // The label is found in Start, so Value can be used only after Start has run.
        label = GetComponentInChildren<UILabel>();
    }
}
