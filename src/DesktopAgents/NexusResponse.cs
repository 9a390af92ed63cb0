namespace DesktopAgents
{
	/// <summary>
	/// A successful (2xx) answer from the web service: its status code.
	/// </summary>
	public class NexusResponse
	{
		public NexusResponse(int statusCode)
		{
			StatusCode = statusCode;
		}

		public int StatusCode { get; private set; }
	}

	/// <summary>
	/// A successful answer with its body; Result is default when the body is empty (e.g. 202).
	/// </summary>
	public class NexusResponse<TResult> : NexusResponse
	{
		public NexusResponse(int statusCode, TResult result)
			: base(statusCode)
		{
			Result = result;
		}

		public TResult Result { get; private set; }
	}
}
