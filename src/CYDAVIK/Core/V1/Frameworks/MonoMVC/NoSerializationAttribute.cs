using System;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// Marks a field of a command or tool that is not written when the object is serialized.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class NoSerializationAttribute : Attribute
	{
	}
}
