using System;

namespace DesktopAgents
{
	/// <summary>
	/// A non-success answer from the web service. Response is the raw body.
	/// </summary>
	public class NexusException : Exception
	{
		public NexusException(string message, int statusCode, string response, Exception innerException)
			: base(WithBody(message, response), innerException)
		{
			StatusCode = statusCode;
			Response = response;
		}

		public int StatusCode { get; private set; }

		public string Response { get; private set; }

		/// <summary>
		/// The message, then the start of the body (up to 512 characters) so that a log entry shows
		/// what the service said.
		/// </summary>
		private static string WithBody(string message, string response)
		{
			if (string.IsNullOrEmpty(response))
				return message + " The answer had no body.";
			if (response.Length <= 512)
				return message + " The answer was: " + response;
			return message + " The answer began: " + response.Substring(0, 512);
		}
	}

	/// <summary>
	/// A non-success answer whose body was read as <typeparamref name="TResult"/> (400 BadRequest, 404 NotFound).
	/// </summary>
	public class NexusException<TResult> : NexusException
	{
		public NexusException(string message, int statusCode, string response, TResult result, Exception innerException)
			: base(message, statusCode, response, innerException)
		{
			Result = result;
		}

		public TResult Result { get; private set; }
	}
}
