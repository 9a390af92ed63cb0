namespace DesktopAgents
{
	/// <summary>
	/// Implemented by every web service client.
	/// </summary>
	public interface INexusApiClient
	{
		/// <summary>
		/// Sends "Authorization: {scheme} {token}" with each later call; an empty token makes the calls anonymous.
		/// </summary>
		void SetAuthorization(string token, string scheme);
	}
}
