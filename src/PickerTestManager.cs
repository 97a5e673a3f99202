/*
 * Keeps the current language, flips it on request, and toggles a profile panel's Animator. Other
 * scripts reach it via Instance.
 */
using UnityEngine;

public class PickerTestManager : MonoBehaviour {
	private static PickerTestManager instance;
	public enum Language{zh_CN, en_US};

	public Language currentLanguage = Language.en_US;
	public Animator UserProfileAnimator;
	
	public static PickerTestManager Instance
	{
		get
		{
			// Each read searches the scene again and overwrites the cached field.
			instance = (PickerTestManager)FindObjectOfType(typeof(PickerTestManager));
			if(instance == null)
			{
				instance = new PickerTestManager();
			}
			return instance;
		}
	}

	public void ToggleLanguage()
	{
		switch(currentLanguage)
		{
			case Language.zh_CN:
				currentLanguage = Language.en_US;
			break;

			case Language.en_US:
				currentLanguage = Language.zh_CN;
			break;
		}

	}


	public void ToggleBirthdayButton()
	{
		// IsOpen changes only while base layer 0 rests in the state matching the flag, so presses
		// mid-transition do nothing.
		if(!UserProfileAnimator.GetBool("IsOpen"))
		{
			if(UserProfileAnimator.GetCurrentAnimatorStateInfo(0).IsName("StayClose"))
			{
				UserProfileAnimator.SetBool("IsOpen",true);
			}
		}
		else
		{
			if(UserProfileAnimator.GetCurrentAnimatorStateInfo(0).IsName("StayOpen"))
			{
				UserProfileAnimator.SetBool("IsOpen",false);
			}
		}
	}
}
