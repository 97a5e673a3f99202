/*
 * Fills a massive picker item's Text with an English month name chosen by item index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Picker;

public class MonthItemSource : MassivePickerItem {
	protected Text m_Text;
	
	public static string[] monthNames = new string[] {"January", "February", "March", "April", "May", "June", "July", "August", "September", 
		"October", "November", "December" };


	protected override void Awake()
	{
		base.Awake();
		m_Text = GetComponent<Text>();
	}

	public override void SetItemContents(MassivePickerScrollRect scrollRect, int itemIndex)
	{
		if(m_Text != null)
			{

				// The index must be 0 to 11, so index 0 shows January and index 11 shows December.
				m_Text.text = monthNames[itemIndex];
			}
	}

	public MonthItemSource()
	{
	}

}
