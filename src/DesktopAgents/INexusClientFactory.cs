namespace DesktopAgents
{
	public interface INexusClientFactory
	{
		/// <summary>
		/// Creates the web service client T (IConnectionsClient, IInstallersClient, IArtifactsClient, IJobsClient).
		/// An empty or null access token gives an anonymous client.
		/// </summary>
		T CreateClient<T>(string accessToken = null, string scheme = null);
	}
}
