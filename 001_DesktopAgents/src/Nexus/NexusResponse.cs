using System;
using System.Collections.Generic;

namespace DesktopAgents
{
	/// <summary>
	/// A successful (2xx) answer from the web service: its status code and headers.
	/// </summary>
	public class NexusResponse
	{
		public NexusResponse(int statusCode, IReadOnlyDictionary<string, IEnumerable<string>> headers)
		{
			StatusCode = statusCode;
			Headers = headers;
		}

		public int StatusCode { get; private set; }

		public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; private set; }
	}

	/// <summary>
	/// A successful answer with its body; Result is default when the body is empty (e.g. 202).
	/// </summary>
	public class NexusResponse<TResult> : NexusResponse
	{
		public NexusResponse(int statusCode, IReadOnlyDictionary<string, IEnumerable<string>> headers, TResult result)
			: base(statusCode, headers)
		{
			Result = result;
		}

		public TResult Result { get; private set; }
	}
}
