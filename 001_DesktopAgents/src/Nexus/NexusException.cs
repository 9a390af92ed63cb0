using System;
using System.Collections.Generic;

namespace DesktopAgents
{
	/// <summary>
	/// A non-success answer from the web service. Response is the raw body.
	/// </summary>
	public class NexusException : Exception
	{
		public NexusException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers, Exception innerException)
			: base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + (response == null ? "(null)" : response.Substring(0, Math.Min(response.Length, 512))), innerException)
		{
			StatusCode = statusCode;
			Response = response;
			Headers = headers;
		}

		public int StatusCode { get; private set; }

		public string Response { get; private set; }

		public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; private set; }
	}

	/// <summary>
	/// A non-success answer whose body was read as <typeparamref name="TResult"/> (400 BadRequest, 404 NotFound).
	/// </summary>
	public class NexusException<TResult> : NexusException
	{
		public NexusException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers, TResult result, Exception innerException)
			: base(message, statusCode, response, headers, innerException)
		{
			Result = result;
		}

		public TResult Result { get; private set; }
	}
}
