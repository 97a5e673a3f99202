namespace CYDAVIK.WebServices.V1
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using CYDAVIK.DalneTia.AnimalPages;

	/// <summary>
	/// The app's content data: at start it asks animal_get_info for the creator json, every animal
	/// by its id. Until the answer, no animal is known.
	/// </summary>
	public class ELAMWSDataCache : MWSDataCache
	{
		public const string ANIMAL_INFO_ENDPOINT = "animal_get_info";
		public const string FARM_SECTION = "farm";

		private Dictionary<string, AnimalInfo> m_animals = new Dictionary<string, AnimalInfo>();

		private void Start()
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("arguments", "[]");
			WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<Dictionary<string, AnimalInfo>>>(ANIMAL_INFO_ENDPOINT, args, OnAnimalInfoReceived);
		}

		private void OnAnimalInfoReceived(CYDAVIKWebServicesResponse<Dictionary<string, AnimalInfo>> response)
		{
			if (response == null || !response.m_success || response.m_payload == null)
			{
				Debug.LogError("ELAMWSDataCache: no animal info from " + ANIMAL_INFO_ENDPOINT);
				return;
			}
			m_animals = response.m_payload;
		}

		/// <summary>
		/// The animal with that id, or null.
		/// </summary>
		public AnimalInfo GetAnimalInfo(string id)
		{
			AnimalInfo info;
			return id != null && m_animals.TryGetValue(id, out info) ? info : null;
		}

		/// <summary>
		/// The ids of the farm's animals, or of all the others.
		/// </summary>
		public List<string> GetAnimalEnumerate(bool farmSection)
		{
			return m_animals.Where(animal => (animal.Value.m_section == FARM_SECTION) == farmSection).Select(animal => animal.Key).ToList();
		}
	}
}
