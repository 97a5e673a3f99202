/*
 * Declares a generic asset-creation entry point restricted to ScriptableObject types.
 */
using UnityEngine;

public static class ScriptableObjectUtility
{
	public static void CreateAsset<T>() where T : ScriptableObject
	{
	}
}
