namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	/// <summary>
	/// A component that receives every output command of type T that the View plays while it is
	/// active. It returns how long its reaction plays, in seconds.
	/// </summary>
	public interface IMonoListener<T> where T : OutputCommand
	{
		float HandleOC(T command);
	}
}
