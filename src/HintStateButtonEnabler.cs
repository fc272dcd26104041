/*
 * Keeps one named button pressable while this component exists. Start finds the object by name and
 * puts every GluiWidget under it on layer 31. OnDestroy puts them back on layer 8.
 */
using UnityEngine;

public class HintStateButtonEnabler : MonoBehaviour
{
	public string buttonName;
	public bool unMask;

	GameObject button;

    void Start()
    {
        if (!string.IsNullOrEmpty(buttonName))
        {
            // If no object has this name, button stays null and both layer changes do nothing.
            button = GameObject.Find(buttonName);
            SetButtonUsable(usable: true);  // On start unMask all Specified buttons
        }
    }

    void OnDestroy()
    {
        SetButtonUsable(usable: false);
    }

	void SetButtonUsable(bool usable)
	{
		int pressableLayer = usable ? 31 : 8;

		if (button != null)
        {
            GluiWidget[] buttonWidgets = button.GetComponentsInChildren<GluiWidget>();
            foreach(var w in buttonWidgets)
            {
                w.Layer = pressableLayer;
            }
        }
	}
}
