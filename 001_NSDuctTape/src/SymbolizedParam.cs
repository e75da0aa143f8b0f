using UnityEngine;

public sealed class SymbolizedParam : MonoBehaviour {

    private UILabel label;

    public string Value
    {
        get
        {
            if (label == null) label = GetComponentInChildren<UILabel>();
            return label.text;
        }
        set
        {
            if (label == null) label = GetComponentInChildren<UILabel>();
            label.text = value;
        }
    }

    public void Start()
    {
        // The label is found in Start, or on first use of Value if that comes earlier.
        label = GetComponentInChildren<UILabel>();
    }
}
