using System;

namespace DesktopAgents
{
	/// <summary>
	/// Where the web service lives: its API and its OAuth2 server (issuer, {AuthUri}/.well-known/jwks).
	/// </summary>
	public interface INexusSettings
	{
		Uri ApiUri { get; }

		Uri AuthUri { get; }
	}
}
