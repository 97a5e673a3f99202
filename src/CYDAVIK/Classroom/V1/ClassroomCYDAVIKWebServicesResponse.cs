using CYDAVIK.WebServices.V1;

namespace CYDAVIK.Classroom.V1
{
	/// <summary>
	/// The answer of the classroom's calls: whether the call succeeded, and its payload.
	/// </summary>
	public class ClassroomCYDAVIKWebServicesResponse<T> : CYDAVIKWebServicesResponse<T>
	{
	}
}
