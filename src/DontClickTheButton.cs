/*
 * Flips the shared language setting between its two values when clicked.
 */
using UnityEngine;

public class DontClickTheButton : MonoBehaviour {

	public void Click()
	{
		PickerTestManager.Instance.ToggleLanguage();
	}
}
