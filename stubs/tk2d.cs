// Stand-in for the 2D Toolkit widgets the game uses: nothing is drawn, each keeps its state.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	/// <summary>What Commit() put on screen.</summary>
	public string shown = string.Empty;

	public void Commit() { shown = text; }
}

public class tk2dUIToggleButton : MonoBehaviour
{
	bool isOn;
	public event System.Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value)
				return;
			isOn = value;
			if (OnToggle != null)
				OnToggle(this);
		}
	}
}

public class tk2dUITextInput : MonoBehaviour
{
	public string Text = string.Empty;
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float Value;
}
