/*
 * Drives a popup that starts hidden, is shown by Enable and hides again on its close button. Its
 * confirm button loads the SubscriptionPage scene, behind an age gate on iOS.
 */
using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Pages.V1;
using UnityEngine;
using CYDAVIK.DalneTia.Popups;

namespace CYDAVIK.DalneTia.ClassroomLinkedHomepage
{
	public class ClassroomLinkedPopup : BasePage
	{
		private const string CONFIRM_BUTTON = "ConfirmButton";
		private const string CLOSE_BUTTON   = "CloseButton";

		public void Initialize(List<string> buttonParents)
		{
			// Deactivated before its buttons are registered, so the popup stays hidden until its
			// owner calls Enable.
			gameObject.SetActive(false);
			foreach(string buttonParent in buttonParents)
			{
				AddHandlerToAndRegisterButtons(buttonParent);
			}
		}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		protected override void SetupPointerEventHandler(GameObject child, PointerEventHandler pointerEventHandler)
		{
			switch(child.name)
			{
				case CONFIRM_BUTTON:
					pointerEventHandler.OnTapAction = OnConfirmButtonTap;
					break;
				case CLOSE_BUTTON:
					pointerEventHandler.OnTapAction = OnCloseButtonTap;
					break;
				default:
					break;
			}
		}
		
		private void OnConfirmButtonTap()
		{
			// On the iPhone player the scene load runs only from the age gate's callback, while on
			// other platforms it runs at once.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				WindowsManager.instance.OpenAgeGate(
					delegate { OnEnabledAfterValidation(); }
				);
			}
			else
			{
				OnEnabledAfterValidation();
			}
		}
		
		private void OnEnabledAfterValidation()
		{
			Transmitter.instance.Send(new LoadSceneSC("SubscriptionPage", null, false));
		}

		private void OnCloseButtonTap()
		{
			gameObject.SetActive(false);
		}
	}
}
