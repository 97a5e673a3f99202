/*
 * Writes the selected month and year into one text in a language-dependent order, taking the month
 * from a massive picker by index. It also swaps the pickers' sibling order when the language
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Picker;

public class MassiveDateUpdater: MonoBehaviour
{
	public PickerScrollRect YearPicker;
	public MassivePickerScrollRect MonthPicker;
	public Text DateText;

	public void OnPickerChanged()
	{
		// The month shows as its number, one more than the selected item index, not as a month name.
		string month = (MonthPicker.GetSelectedItemIndex() + 1).ToString();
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
		// The sibling order follows the text order: year first for zh_CN, month first for en_US.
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
