/*
 * Handles a tappable classroom object where a short press navigates and a hold of at least
 * MAX_TAP_DURATION seconds plays rollover audio instead. Pointer down records the press time and
 * shows the pressed visuals, and Update turns a long hold into the rollover state. Pointer up then
 * raises OnItemClick, navigates and logs a click, unless a hold or pointer exit cancelled the
 * press. Navigation either sends a scene-load message, after rewriting the id and JSON parameter
 * array for the current classroom grade, or requests activity-group info from web services and
 * fills a lazily created popup with the reply.
 */
using System;
using System.Collections.Generic;
using Core.Localization.LinguaFranca.Runtime;
using CYDAVIK.Analytics.V1;
using CYDAVIK.Core.V1;
using CYDAVIK.Core.V1.Audio;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Core.V1.Utils;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.UI.V1;
using CYDAVIK.UnityAudio.V1;
using CYDAVIK.WebServices.V1;
using GAF;
using GAF.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Newtonsoft.Json;

namespace CYDAVIK.Classroom.V1
{
	public class ClassroomItem : MonoBehaviour, ITrackableItem, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
	{
		/// <summary>
		/// Endpoint name used for ACTIVITY_GROUP links; its reply arrives in
		/// OnGroupInfoRequestComplete.
		/// </summary>
		private const string GET_ACTIVITYGROUP_INFO = "activitygroup_getactivityinfo";

		#region Fields

		public delegate void ItemClickDelegate(string _id);
		public event ItemClickDelegate OnItemClick; // used instead of onClick.AddListener() in setup code

		//mandatory set-upped in Inspector
		[SerializeField] private string m_id;
		/// <summary>
		/// Holds a JSON string array. UpdateNavigationParmeters reads entry 0 as the classroom name
		/// and overwrites entry 3 with the grade, so it needs at least four entries there.
		/// </summary>
		[SerializeField] private string m_jsonParams;
		[SerializeField] private string m_navigationId;
		[Tooltip("If the destination we are navigating to is in Unity (as opposed to on the native side")]
		[SerializeField] private LinkType m_linkType;
		[Tooltip("Audio paths are delivered via the classroomInfo payload. This ID us used to extract it from that dictionary")]
		[SerializeField] private String m_audioId;
		[SerializeField] private string m_groupActivityName; 
		[SerializeField] private bool m_forceEnglishAudio = true;
		/// <summary>
		/// Prefix for the alphabet destination; ProcessNavigation appends m_audioId as the letter.
		/// </summary>
		private string m_alphatbetURL = "html5/games/letter_lines/classroom_letterline/classroom_letter_line?letter=";

		private Image m_outline; //assigned in runtime
		[SerializeField] private GameObject m_unpressedGroup;
		[SerializeField] private GameObject m_pressedGroup;
		[SerializeField] private bool m_tabletOnly;
		/// <summary>
		/// Seconds a press must last before it counts as a hold (rollover audio) rather than a tap.
		/// </summary>
		private const float MAX_TAP_DURATION = 0.5f;

		private float m_pressBegin;
		private bool m_pressed;
		/// <summary>
		/// Set once a hold passes MAX_TAP_DURATION. It stops Update from replaying the audio and
		/// makes the release skip navigation.
		/// </summary>
		private bool m_rollOverState;
		private CategoryPopUp m_activityGroupPopup;
		/// <summary>
		/// UpdateNavigationByLevel also fills this cache, so whichever runs first does the lookup.
		/// </summary>
		private ClassroomControl m_classroomControl; // assigned in PlayAudio()

		//Analytics  
		[SerializeField] private AnalyticsEventTypeEnum m_eventType = AnalyticsEventTypeEnum.CLICK;
		[SerializeField] private string m_analyticsId;

		#endregion

		#region ITrackableItemMethods

		static readonly string SUBJECT_PAGE_KEY = "SUBJECT_PAGE_KEY";
		static readonly string SUBJECT_PAGE_JSON_PARAMS = "SUBJECT_PAGE_JSON_PARAMS";

		/// <summary>
		/// Substring of m_id marking an item that links to a subject page; only such ids are
		/// rewritten for the international market.
		/// </summary>
		static readonly string SUBJECT_PAGES_POINTING_ITEM_ID = "tk";

		static readonly string UNIQUE_PARAM = "Unique";
		static readonly string LIBRARIES_PARAM = " Libraries";

		static readonly string JSON_PARAMS_INTERNATIONAL_FIRSTPARAM = "[\"T-K Classroom";
		static readonly string JSON_PARAMS_INTERNATIONAL_SECONDPARAM = "\", \"\", \"";
		static readonly string JSON_PARAMS_INTERNATIONAL_THIRDPARAM = "\", \"";
		static readonly string JSON_PARAMS_INTERNATIONAL_FOURTHPARAM = "\"]";

		public string id
		{
			get { return m_id; }
			set { m_id = value; }
		}

		private void RaiseEvent_OnItemClick()
		{
			// The event argument is analyticsId, not id.
			if (OnItemClick != null)
				OnItemClick(analyticsId);
		}
		public AnalyticsEventTypeEnum eventType
		{
			get { return m_eventType; }
		}

		public string analyticsId
		{
			get { return m_analyticsId; }
			set { m_analyticsId = value; }
		}

		public void Track()
		{
		}

		#endregion

		#region Unity Lifecycle calls

		private void Awake()
		{
			// Tablet-only items are deactivated on other devices and skip all setup below,
			// including the id rewrite.
			if (m_tabletOnly && QualityManager.GetDeviceType() != CYDAVIK.Core.V1.Settings.HandheldType.TABLET)
			{
				gameObject.SetActive(false);
				return;
			}

			// Runs once here, so the language prefix is added to m_id only once and is in place
			// before the first tap.
			UpdateIDAndJsonParams();

			Button button = GetComponent<Button>();
			if (button != null)
				button.onClick.AddListener(OnClick);

			if (m_outline != null)
				m_outline.GetComponent<Renderer>().enabled = false;

			m_pressed = false;
			m_rollOverState = false;

		}

		public void OnClick()
		{

		}

		/// <summary>
		/// For international subject-page items, this replaces m_jsonParams with ["T-K
		/// Classroom&lt;L&gt;", "", "&lt;lang&gt;", "&lt;U&gt;"], where &lt;lang&gt; is the native
		/// mapping of the current language. If the old params contained "Unique", U is "Unique" and
		/// L is empty; otherwise L is " Libraries" and U is empty. The same &lt;lang&gt; is
		/// prefixed to m_id; for example, "tk1" with mapping "xx" becomes "xxtk1".
		/// </summary>
		private void UpdateIDAndJsonParams()
		{
			//for International version aka only for subjects link id
			if (MarketAndLanguage.GetMarketLocation() == MarketLocation.INTERNATIONAL && m_id.Contains(SUBJECT_PAGES_POINTING_ITEM_ID))
			{
				string uniqueParamForJson = string.Empty;
				string  librariesParamForJson = string.Empty;

				if (m_jsonParams.Contains(UNIQUE_PARAM))
				{
                    uniqueParamForJson = UNIQUE_PARAM;
                }
				else
				{
                    librariesParamForJson = LIBRARIES_PARAM;
				}

				m_jsonParams = JSON_PARAMS_INTERNATIONAL_FIRSTPARAM + librariesParamForJson + JSON_PARAMS_INTERNATIONAL_SECONDPARAM +
					LanguageToNative.mapping[MarketAndLanguage.GetLocalizationLanguage()]
					+ JSON_PARAMS_INTERNATIONAL_THIRDPARAM + uniqueParamForJson + JSON_PARAMS_INTERNATIONAL_FOURTHPARAM;

				m_id = LanguageToNative.mapping[MarketAndLanguage.GetLocalizationLanguage()] + m_id;
			}
		}

		/// <summary>
		/// Leaving the item cancels the press, so a later release neither navigates nor logs.
		/// </summary>
		public void OnPointerExit(PointerEventData eventData)
		{
			SetPressedVisuals(false);
			m_pressed = false;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			SetPressedVisuals(true);
			// Update compares timeSinceLevelLoad against this to detect a hold.
			m_pressBegin = Time.timeSinceLevelLoad;
			m_pressed = true;
			// Each new press clears the hold flag left by the previous one.
			m_rollOverState = false;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
            SetPressedVisuals(false);

            // m_pressed is false if the pointer exited first, so only a release that follows a
            // press still inside the item counts.
            if (m_pressed)
			{
				m_pressed = false;

				// A release after a hold only ends the rollover; navigation and the click log
				// happen for short taps alone.
				if (!m_rollOverState)
				{
					Debug.Log("On Process");
					RaiseEvent_OnItemClick();
					ProcessNavigation();

                    AnalyticsReceiver.instance.LogClickEvent(analyticsId,null,null,false,null);
				}
			}
		}

		public void Update()
		{
			if (m_pressed && !m_rollOverState)
			{
				// For example, if pressed at 10.0 s, the first frame at or after 10.5 s switches
				// to rollover and plays the audio once.
				if ((Time.timeSinceLevelLoad - m_pressBegin) >= MAX_TAP_DURATION)
				{
					m_rollOverState = true;
					PlayAudio();
				}
			}
		}

		/// <summary>
		/// Finds and caches ClassroomControl, then picks the grade table for its classroom type.
		/// With no control found, or an unsupported type, the id and params stay as they are.
		/// </summary>
		private void UpdateNavigationByLevel()
		{
			if (m_classroomControl == null)
			{
				m_classroomControl = ClassroomControl.Find();

				if (m_classroomControl == null)
				{
					Debug.LogWarning (String.Format (" Can't locate Classroom Control instance."));
					return;
				}
			}

			switch (m_classroomControl.ClassroomType)
			{
				case Classroom.Type.FIRST_AND_SECOND_GRADE:
					UpdateNavigationByLevelFirstSecondGrade();
					break;
				case Classroom.Type.PRE_K:
					UpdateNavigationByLevelPreK();
					break;
				default:
					Debug.Log("[ClassroomItem]UpdateNavigationByLevel Type: " + m_classroomControl.ClassroomType + " is not supported!");
					break;
			}
		}

		private void UpdateNavigationByLevelPreK()
		{
			// Level codes TT, 01 and 02 map to Preschool, 03 and 04 to Pre-k, and 05 and 06 to
			// Kindergarten; unknown codes are only logged.
			switch (m_classroomControl.ClassroomLevel)
			{
				case "TT":
				case "01":
				case "02":
					UpdateNavigationParmeters("T-K Classroom", "pres", "Preschool");
					break;
				case "03":
				case "04":
					UpdateNavigationParmeters("T-K Classroom", "prek", "Pre-k");
					break;
				case "05":
				case "06":
					UpdateNavigationParmeters("T-K Classroom", "kind", "Kindergarten");
					break;
				default:
					Debug.Log("[ClassroomItem]UpdateNavigationByLevelPreK Level: " + m_classroomControl.ClassroomLevel + " is not supported!");
					break;
			}
		}

		private void UpdateNavigationByLevelFirstSecondGrade()
		{
			switch (m_classroomControl.ClassroomLevel)
			{
				case "07":
				case "08":
					UpdateNavigationParmeters("1st & 2nd Grade Classroom", "firs", "1st Grade");
					break;
				case "09":
				case "10":
					UpdateNavigationParmeters("1st & 2nd Grade Classroom", "seco", "2nd Grade");
					break;
				default:
					Debug.Log("[ClassroomItem]UpdateNavigationByLevelFirstSecondGrade Level: " + m_classroomControl.ClassroomLevel + " is not supported!");
					break;
			}
		}

		/// <summary>
		/// Deserializes m_jsonParams as a string array. Only when entry 0 equals classroom_id does
		/// it set entry 3 to grade and swap the part of id after the last '-' for id_prefix; for
		/// example, "math-pres" with prefix "kind" becomes "math-kind". It relies on at least four
		/// entries and a '-' in id.
		/// </summary>
		private void UpdateNavigationParmeters(string classroom_id, string id_prefix, string grade)
		{
			string[] arrConvert = null;
			arrConvert = JsonConvert.DeserializeObject<string[]>(m_jsonParams);

			if (arrConvert != null)
			{
				if (arrConvert[0] == classroom_id)
				{
					arrConvert[3] = grade;
					m_jsonParams = JsonConvert.SerializeObject(arrConvert);

					id = id.Remove(id.LastIndexOf("-"));
					id = id + "-" + id_prefix;
				}
			}
			else
			{
				Debug.Log("[ClassroomItem]UpdateNavigationParmeters error - no jsonParams ");
			}
		}

		private void ProcessNavigation()
		{
			// Items with no navigation id get only the click event and analytics.
			if (!string.IsNullOrEmpty(m_navigationId))
			{
				switch (m_linkType)
				{
					case LinkType.NATIVE:
					case LinkType.UNITY:
						//special case: switch class/grade
						UpdateNavigationByLevel();				

						// Both aliases of the subject page and of the basics page fold into one
						// id. The rewrite is stored in the field, so later taps see the normalized
						// value.
						var argsDict = new Dictionary<string, string>();
						if (m_navigationId == "SubjectPageMain" || m_navigationId == "html5/abc/subject_pages")
                        {
                            m_navigationId = "SubjectPageMain";
							argsDict.Add(SUBJECT_PAGE_KEY, id);
							argsDict.Add(SUBJECT_PAGE_JSON_PARAMS, m_jsonParams);
						}
                        else
                        if (m_navigationId == "BasicsLandingMain" || m_navigationId == "/html5/abc/basics_homepage")
                        {
                            m_navigationId = "BasicsLandingMain";
                        }

						//special case for alphabet - unique id with letter inside and audioId for kindle
						if (m_navigationId == "Basic_Alphabet")
						{
							// The built URL stays in m_navigationId, so a later tap no longer
							// matches Basic_Alphabet and sends the same URL through the last
							// branch.
							m_navigationId = m_alphatbetURL + m_audioId;
                            Transmitter.instance.Send(new LoadSceneSC(m_navigationId));
						}
						else if (m_navigationId == "SubjectPageMain" || m_navigationId == "html5/abc/subject_pages")
						{
							// Only the subject page carries the id and JSON params, read after
							// UpdateNavigationByLevel may have rewritten them for the current
							// grade.
							Transmitter.instance.Send(new LoadSceneSC(m_navigationId, argsDict));
						}
						else
						{
							Transmitter.instance.Send(new LoadSceneSC(m_navigationId));
						}
						
						LoadingIndicatorHandler.instance.ShowProgressIndicator (true);
						break;
					case LinkType.ACTIVITY_GROUP:
						// Each item creates its popup once, parented under the classroom instance,
						// and reuses it on later taps.
						if (!m_activityGroupPopup)
							m_activityGroupPopup = CategoryPopUp.Create(ClassroomControl.ClassroomInstance.transform);

						if (m_navigationId == "SubjectPageMain")
						{
							SessionManager.SetSubjectPageIdAndParams(id, m_jsonParams);
						}
						
						var argDict = new Dictionary<string, string>();
						// The JSON params go to the server unchanged as the single "arguments"
						// entry; this link type does no grade rewrite.
						argDict.Add("arguments", m_jsonParams);
						WebServicesWrapper.instance.ApiRequestWithEndpoint<ClassroomCYDAVIKWebServicesResponse<ActivityGroupInfoPayload>>(GET_ACTIVITYGROUP_INFO, argDict, OnGroupInfoRequestComplete);
						
						break;
					default:
						Debug.LogError("Link type is wrong!");
						break;
				}
			}
		}

		private void SetPressedVisuals(bool pressed)
		{
			if (m_outline != null)
			{
				m_outline.GetComponent<Renderer>().enabled = pressed;
			}

			if (m_pressedGroup != null)
				m_pressedGroup.SetActive(pressed);
			
			if (m_unpressedGroup != null)
				m_unpressedGroup.SetActive(!pressed);

		}


		#endregion

		#region Audio

		/// <summary>
		/// Plays m_audioId on the rollover group through the cached ClassroomControl. If none
		/// exists yet, the sound is skipped with a warning.
		/// </summary>
		private void PlayAudio()
		{
			if (m_classroomControl == null)
			{
				m_classroomControl = ClassroomControl.Find();

				if (m_classroomControl == null)
				{
					Debug.LogWarning(String.Format("Attempting to play audio key {0} before ClassroomControl is created. Play aborted.", m_audioId));
					return;
				}
			}

			m_classroomControl.PlaySound(m_audioId, AudioGroupType.ROLLOVER_AUDIO);
		}

		#endregion

		/// <summary>
		/// Starts the popup's Initialize coroutine on this item, so the coroutine stops if this
		/// object is deactivated or destroyed. It needs the popup created in ProcessNavigation.
		/// </summary>
		public void OnGroupInfoRequestComplete(ClassroomCYDAVIKWebServicesResponse<ActivityGroupInfoPayload> jsonPayload)
        {
			Debug.Log("OnGroupInfoRequestComplete ==> " + jsonPayload);
			StartCoroutine(m_activityGroupPopup.Initialize(jsonPayload.m_payload,m_groupActivityName));
        }

		private void OnAudioReady(String id)
		{
			AudioPlayerController.instance.PlayAudio(id);
		}


		/// <summary>
		/// For each child GAF clip, drops the texture references held by its asset and unloads
		/// every shared material it reports.
		/// </summary>
		private void OnDestroy()
		{
			GAFMovieClip[] _gafClips = gameObject.transform.GetComponentsInChildren<GAFMovieClip>();
			if (_gafClips != null && _gafClips.Length > 0)
			{
				for (int i = 0; i < _gafClips.Length; i++)
				{
					_gafClips[i].asset.dropLoadedTexturesReferences();
					
					System.Collections.Generic.Dictionary<String, Material> mats = _gafClips[i].getSharedMaterials();
					foreach (var item in mats)
					{
						Resources.UnloadAsset(item.Value);
					}
					mats.Clear();
					mats = null;
					_gafClips[i] = null;
				}
			}
		}
	}
}
