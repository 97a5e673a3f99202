namespace CYDAVIK.WebServices.V1
{
	/// <summary>
	/// A failed call: the endpoint gave no answer, or answered that it did not succeed.
	/// </summary>
	public class EndpointError : IEndpointError
	{
		private readonly string m_message;

		public EndpointError(string message)
		{
			m_message = message;
		}

		public override string ToString()
		{
			return m_message;
		}
	}
}
