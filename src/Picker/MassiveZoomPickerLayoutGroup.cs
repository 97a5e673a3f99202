/*
 * Extends the massive picker layout group with a single public Transform field, zoomItemParent,
 * and adds no methods. Only one such component is allowed per object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Picker
{
	/// <summary>
	/// MassiveZoomPicker layout group.
	/// </summary>
	[DisallowMultipleComponent]
	[AddComponentMenu("UI/Picker/MassiveZoomPLG", 1015)]
	public class MassiveZoomPickerLayoutGroup : MassivePickerLayoutGroup
	{
        public Transform zoomItemParent;
	}
}
