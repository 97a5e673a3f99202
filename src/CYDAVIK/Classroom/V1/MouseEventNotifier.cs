/*
 * Relays Unity's OnMouse callbacks for this object into public Action fields that other components
 * subscribe to, suppressing them all while a CategoryPopUp exists. It also derives a click from a
 * press followed by a release with no exit in between.
 */
using System;
using UnityEngine;

namespace CYDAVIK.Classroom.V1
{
	public class MouseEventNotifier : MonoBehaviour
	{
		/// <summary>
		/// Each field starts as an empty lambda so invoking it needs no null check.
		/// </summary>
		public Action OnMouseDownEvents = () => {};
		public Action OnMouseUpEvents = () => {};
        public Action OnMouseEnterEvents = () => {};
		public Action OnMouseExitEvents = () => {};
		public Action OnMouseDragEvents = () => {};
		public Action OnMouseOverEvents = () => {};

		public Action OnMouseClickEvents = () => {};

		private bool m_pressed;

		private void OnMouseDown()
		{
			if (IsNotBlockedByCategoryPopup())
			{
				m_pressed = true;
				OnMouseDownEvents();
			}
		}

		private void OnMouseUp()
		{
			if (IsNotBlockedByCategoryPopup())
			{
				OnMouseUpEvents();

				if (m_pressed)
				{
					m_pressed = false;
					OnMouseClickEvents();
				}
			}
		}

		private void OnMouseEnter()
		{
			if (IsNotBlockedByCategoryPopup())
			{
				OnMouseEnterEvents();
			}
		}

		private void OnMouseExit()
		{
			if (IsNotBlockedByCategoryPopup())
			{
				m_pressed = false;
				OnMouseExitEvents();
			}
		}

		private void OnMouseDrag()
		{
			if (IsNotBlockedByCategoryPopup())
			{
				OnMouseDragEvents();
			}
		}

		private void OnMouseOver()
		{

		}

		private static bool IsNotBlockedByCategoryPopup()
		{
			return CategoryPopUp.Find() == null;
		}
	}
}
