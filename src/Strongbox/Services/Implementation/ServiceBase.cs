using Serilog;

namespace Strongbox.Services.Implementation;

/// <summary>
/// Base of the services: holds the logger, which falls back to the global one when none is given.
/// </summary>
public abstract class ServiceBase
{
    protected ServiceBase(ILogger? logger = null)
    {
        Logger = (logger ?? Log.Logger).ForContext(GetType());
    }

    protected ILogger Logger { get; set; }
}

/// <summary>
/// A service whose log entries carry <typeparamref name="T"/> as their source context.
/// </summary>
public abstract class ServiceBase<T> : ServiceBase
{
    protected ServiceBase(ILogger? logger = null) : base(logger)
    {
    }
}
