using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Classroom.V1
{
	/// <summary>
	/// The popup listing an activity group's activities. A tapped activity opens its scene with its
	/// category id; the close button takes the popup away. While it exists, the classroom's mouse
	/// events are blocked (MouseEventNotifier).
	/// </summary>
	public class CategoryPopUp : MonoBehaviour
	{
		public const string PREFAB_PATH = "Views/CategoryPopUp";
		public const string CATEGORY_ID_PARAMETER = "cid";

		private static CategoryPopUp m_instance;

		[SerializeField] private Text m_title;
		[SerializeField] private GameObject m_entryTemplate;
		[SerializeField] private Button m_closeButton;

		public static CategoryPopUp Create(Transform parent)
		{
			GameObject popup = (GameObject)Instantiate(Resources.Load(PREFAB_PATH), parent, false);
			return popup.GetComponent<CategoryPopUp>();
		}

		/// <summary>
		/// The popup while it exists, or null.
		/// </summary>
		public static CategoryPopUp Find()
		{
			return m_instance;
		}

		private void Awake()
		{
			m_instance = this;
			m_entryTemplate.SetActive(false);
			m_closeButton.onClick.AddListener(() => Destroy(gameObject));
		}

		/// <summary>
		/// Shows the group under its name, replacing what the popup showed before, one activity a
		/// frame.
		/// </summary>
		public IEnumerator Initialize(ActivityGroupInfoPayload payload, string groupActivityName)
		{
			m_title.text = groupActivityName;
			foreach (Transform entry in m_entryTemplate.transform.parent)
			{
				if (entry != m_entryTemplate.transform)
				{
					Destroy(entry.gameObject);
				}
			}
			if (payload == null)
			{
				Debug.LogError("CategoryPopUp: no activities for " + groupActivityName);
				yield break;
			}
			foreach (ActivityGroupInfoPayload.ActivityInfo activity in payload.m_activities)
			{
				GameObject entry = Instantiate(m_entryTemplate, m_entryTemplate.transform.parent, false);
				entry.name = activity.m_cid;
				entry.GetComponentInChildren<Text>(true).text = activity.m_title;
				entry.GetComponent<PointerEventHandler>().OnTapAction = () => Open(activity);
				entry.SetActive(true);
				yield return null;
			}
		}

		private void Open(ActivityGroupInfoPayload.ActivityInfo activity)
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add(CATEGORY_ID_PARAMETER, activity.m_cid);
			Transmitter.instance.Send(new LoadSceneSC(activity.m_navigationId, parameters));
			Destroy(gameObject);
		}
	}
}
