namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Base of the data classes that are read from JSON and of the commands; it adds no members.
	/// </summary>
	[System.Serializable]
	public class SerializableObject
	{
		public SerializableObject()
		{
		}
	}
}
