using System.Collections.Generic;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Pages.V1;
using CYDAVIK.UnityAudio.V1;
using CYDAVIK.WebServices.V1;
using UnityEngine;

namespace CYDAVIK.Classroom.V1
{
	/// <summary>
	/// The classroom scene's controller. It knows the classroom chosen last (ClassroomSaveState) and
	/// the level the scene was opened at (navigation parameter "level", e.g. "03"), and plays the
	/// classroom's sounds by key; their paths come with the asset list under m_assetsKey.
	/// </summary>
	public class ClassroomControl : BasePageWithParameters
	{
		public const string ASSETS_KEY = "classroom";
		public const string LEVEL_PARAMETER = "level";

		private static ClassroomControl m_instance;

		private Dictionary<string, string> m_audioPaths = new Dictionary<string, string>();

		/// <summary>
		/// The classroom in the scene, or null.
		/// </summary>
		public static ClassroomControl ClassroomInstance
		{
			get { return m_instance; }
		}

		public static ClassroomControl Find()
		{
			return m_instance;
		}

		public Classroom.Type ClassroomType { get; private set; }

		public string ClassroomLevel { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			m_instance = this;
			if (string.IsNullOrEmpty(m_assetsKey))
			{
				m_assetsKey = ASSETS_KEY;
			}
			Classroom.Type type;
			if (!ClassroomSaveState.GetLastType(out type))
			{
				ClassroomSaveState.GetDefaultType(out type);
			}
			ClassroomType = type;
			string level;
			SceneLoader.instance.navigateParameters.TryGetValue(LEVEL_PARAMETER, out level);
			ClassroomLevel = level;
		}

		/// <summary>
		/// Keeps the sounds' paths; each is loaded when it is first played.
		/// </summary>
		protected override void OnReceivedData(CYDAVIKWebServicesResponse<GetAssetsPayload> data)
		{
			if (data.m_payload == null || !data.m_payload.m_assets.TryGetValue(m_assetsKey, out m_audioPaths))
			{
				m_audioPaths = new Dictionary<string, string>();
				Debug.LogError("Could not download assets list from GetAssets, using key: " + m_assetsKey);
			}
		}

		/// <summary>
		/// Plays the sound listed under audioKey in the group given, e.g. a rollover.
		/// </summary>
		public void PlaySound(string audioKey, AudioGroupType group)
		{
			string path;
			if (audioKey == null || !m_audioPaths.TryGetValue(audioKey, out path))
			{
				Debug.LogWarning("ClassroomControl: no sound listed as " + audioKey);
				return;
			}
			SoundConfigParamObject config = new SoundConfigParamObject
			{
				m_uniqueId = m_assetsKey + "_" + audioKey,
				m_pathToClip = path,
				m_groupType = group
			};
			UnityAudioPlayerController.instance.PreloadSound(config, (success, id) =>
			{
				if (success)
				{
					UnityAudioPlayerController.instance.PlaySoundById(id);
				}
			});
		}
	}
}
