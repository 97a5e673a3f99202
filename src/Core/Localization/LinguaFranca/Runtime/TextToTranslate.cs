using System.Reflection;
using TMPro;
using UnityEngine;

namespace Core.Localization.LinguaFranca.Runtime
{
	/// <summary>
	/// A text to show translated. Its key is the value of its text field (the one marked
	/// TranslationKeyIsValueInInspector), as set in the inspector or later by code.
	/// </summary>
	public class TextToTranslate : MonoBehaviour
	{
		protected string m_key;

		/// <summary>
		/// Called after code changed the text: the new text becomes the key. The texts are written in
		/// the source language, which is what they show, so the text itself stays as it is.
		/// </summary>
		public void RefreshDumpKeyAndTranslate()
		{
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (field.IsDefined(typeof(TranslationKeyIsValueInInspectorAttribute), true))
				{
					m_key = ((TMP_Text)field.GetValue(this)).text;
				}
			}
		}
	}
}
