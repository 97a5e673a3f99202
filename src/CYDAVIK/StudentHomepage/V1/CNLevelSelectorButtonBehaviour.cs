/*
 * When the pointer is released over this object, logs a manual-open analytics event and then opens
 * the level selection window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CYDAVIK.Analytics.V1;
using CYDAVIK.DalneTia.Popups;

namespace CYDAVIK.StudentHomepage.V1
{
	public class CNLevelSelectorButtonBehaviour : MonoBehaviour, IPointerUpHandler
	{
		public void OnPointerUp(PointerEventData eventData)
		{
			AnalyticsReceiver.instance.LogEvent(new CustomAnalyticsEvent("@cnLevelSelect:openPopup:manual"));
			WindowsManager.instance.OpenLevelSelection();
		}
	}
}
