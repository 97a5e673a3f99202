/*
 * Serializes the inspector-assigned audio store object to JSON with Newtonsoft and logs it when
 * Start runs, also in edit mode.
 */
using CYDAVIK.Core.V1.Audio;
using Newtonsoft.Json ;
using UnityEngine;

[ExecuteInEditMode]
public class AudioStoreCreator : MonoBehaviour {

	public AudioStorefile m_audioStorefile;

	// Use this for initialization
	void Start () {
		string json = JsonConvert.SerializeObject(m_audioStorefile);

		Debug.Log(json);
	}
}
