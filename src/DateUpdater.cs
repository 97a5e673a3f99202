/*
 * Shows the selected month and year from two pickers as one text, ordered by the current language,
 * and reorders the two picker objects among their siblings when the language changes. Both
 * handlers read the language from the shared PickerTestManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Picker;

public class DateUpdater : MonoBehaviour
{
	public PickerScrollRect YearPicker;
	public PickerScrollRect MonthPicker;
	public Text DateText;
	
	public void Start () 
	{
	}

	public void OnPickerChanged()
	{
		// When either picker returns no selected item, the text is left as it was.
		if(MonthPicker.GetSelectedPickerItem() == null 
			|| YearPicker.GetSelectedPickerItem() == null)
		{
			return;
		}
		string month = MonthPicker.GetSelectedPickerItem().name;
		string year = YearPicker.GetSelectedPickerItem().name;
		switch(PickerTestManager.Instance.currentLanguage)
			{
				case PickerTestManager.Language.en_US:
					DateText.text = month +" "+year;
				break;
				
				case PickerTestManager.Language.zh_CN:
					DateText.text = year+"年"+month+"月";
				break;
			}
	}

	public void HandleSC_LanguageToggled()
	{
		switch(PickerTestManager.Instance.currentLanguage)
			{
				case PickerTestManager.Language.en_US:
					YearPicker.transform.SetAsLastSibling();
					MonthPicker.transform.SetAsFirstSibling();
				break;
				
				case PickerTestManager.Language.zh_CN:
					YearPicker.transform.SetAsFirstSibling();
					MonthPicker.transform.SetAsLastSibling();
				break;
			}
	}
}
