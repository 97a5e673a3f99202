/*
 * MonoBehaviour whose Start and Update methods are empty and do nothing.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
	void Start()
	{
	}
	void Update()
	{
	}
}
