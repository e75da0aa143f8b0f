// Stand-in for NGUI's UIAtlas (the real library is not in the repository); an atlas is known by name only.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	string mName;

	// The code also makes atlases with new, which have no object to carry the name.
	public override string name
	{
		get { return gameObject != null ? base.name : mName; }
		set { if (gameObject != null) base.name = value; else mName = value; }
	}
}
