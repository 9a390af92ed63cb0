/*
 * Hands out shared HttpClientHandler instances per name, wrapped so callers cannot dispose them,
 * and retires them by age. GetOrCreateHandler reuses an unexpired wrapper for the name or builds
 * one through CreateHandler, then makes sure a one-shot timer is pending. When the timer fires,
 * TryDisposeInactiveHandlers moves expired wrappers into a queue of weak references and disposes
 * each inner handler once its wrapper is unreachable, then re-arms the timer while handlers
 * remain. Lookup, scheduling and retirement all lock on ActiveHandlerPool.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;

namespace Strongbox
{
    public partial class HttpHandlerPool : IHttpHandlerPool, IDisposable
    {
        internal readonly ConcurrentDictionary<Guid, HandlerWrapper> ActiveHandlerPool = new();
        internal readonly ConcurrentQueue<WeakReferenceToHandlerWrapper> InactiveHandlerQueue = new();

        /// <summary>
        /// One-shot timer; null means no pass is pending, which EnsureDisposalScheduledForHandlers
        /// checks so it never arms a second one.
        /// </summary>
        internal System.Threading.Timer _disposeInactiveHandlersTimer;
        private bool _thisObjectDisposed;

        /// <summary>
        /// This will override all generic default configurations
        /// </summary>
        public HttpHandlerPool(HttpHandlerPoolConfiguration configuration = null)
        {
            ServiceConfig = configuration ?? new HttpHandlerPoolConfiguration();
        }

        public bool AnyHandlersNotYetDisposed =>
            ActiveHandlerPool.Any() || InactiveHandlerQueue.Any();

        public Action<HttpClient> DefaultConfigureHttpClient { get; set; }
        public Action<HttpClientHandler> DefaultConfigureHttpClientHandler { get; set; }
        public HttpHandlerPoolConfiguration ServiceConfig { get; protected set; }

        #region API Methods

        public HttpClient CreateClient(string name = null)
        {
            name = name ?? string.Empty;

            // get next active handler and wrap up in new HttpClient
            var handler = GetOrCreateHandler(name);
            // Passing false keeps the client from disposing the shared handler when the client
            // itself is disposed.
            var client = new HttpClient(handler, false);

            // do the generic configure
            DefaultConfigureHttpClient?.Invoke(client);

            // then do the specific configuration
            ServiceConfig.NamedConfigurationsByName.TryGetValue(name, out var config);
            // Runs after the default so a named configuration can override it. The lookup rebuilds
            // the name dictionary from the list on each call, and a name with no configuration
            // gets only the defaults.
            config?.ConfigureClient?.Invoke(client);

            return client;
        }

        public void Dispose()
        {
            _thisObjectDisposed = true;
            // With the flag set, this pass retires every active handler, disposes all queued inner
            // handlers whether or not their wrappers are still reachable, and does not re-arm the
            // timer.
            TryDisposeInactiveHandlers(null);
        }

        public HttpMessageHandler GetMessageHandler(string name)
        {
            name = name ?? string.Empty;
            return GetOrCreateHandler(name);
        }

        #endregion

        #region Methods

        internal HandlerWrapper CreateHandler(string name)
        {
            var httpClientHandler = new HttpClientHandler();
            HttpClientConfiguration config;

            try
            {
                // do the generic configure
                DefaultConfigureHttpClientHandler?.Invoke(httpClientHandler);

                // then do the specific configuration
                ServiceConfig.NamedConfigurationsByName.TryGetValue(name, out config);
                config?.ConfigureHandler?.Invoke(httpClientHandler);

                // Checked after the configure callbacks run, so a disposed pool still builds the
                // handler, and then disposes it below without returning it.
                if (_thisObjectDisposed)
                {
                    throw new ObjectDisposedException(nameof(HttpHandlerPool));
                }
            }
            catch
            {
                // A handler that is not handed out is released here.
                httpClientHandler.Dispose();
                throw;
            }

            // A named configuration always supplies its own Lifetime, which defaults to 30
            // seconds, so the pool-wide default applies only to names without one.
            return new HandlerWrapper(name, config?.Lifetime ?? ServiceConfig.DefaultHttpMessageHandlerLifetime, httpClientHandler);
        }

        private void EnsureDisposalScheduledForHandlers()
        {
            lock (ActiveHandlerPool)
            {
                // Arms a timer only when none is pending and something is left to retire, so an
                // empty pool stops checking until the next handler is created.
                if (AnyHandlersNotYetDisposed && _disposeInactiveHandlersTimer == null)
                {
                    // An infinite period makes the timer fire once, after the check frequency (15
                    // seconds by default); each pass re-arms it as needed.
                    _disposeInactiveHandlersTimer = new System.Threading.Timer(TryDisposeInactiveHandlers, null,
                        ServiceConfig.HttpMessageHandlerDisposalCheckFrequency,
                        System.Threading.Timeout.InfiniteTimeSpan);
                }
            }
        }

        private HandlerWrapper GetOrCreateHandler(string name)
        {
            HandlerWrapper handlerWrapper;
            lock (ActiveHandlerPool)
            {
                // Expired wrappers stay in the dictionary until the next timer pass, so they are
                // filtered out here rather than reused.
                handlerWrapper = ActiveHandlerPool.Values
                    .Where(h => h.Name == name && !IsExpired(h))
                    .FirstOrDefault();

                if (handlerWrapper == null)
                {
                    // Creating inside the lock means concurrent callers for the same name share
                    // one new handler instead of each building their own.
                    handlerWrapper = CreateHandler(name);
                    ActiveHandlerPool.TryAdd(handlerWrapper.Id, handlerWrapper);
                }
            }

            EnsureDisposalScheduledForHandlers();
            return handlerWrapper;
        }

        private bool IsExpired(HandlerWrapper handlerWrapper)
        {
            // The comparison is strict: a wrapper created at 10:00:00 with a 30 second lifetime is
            // still reusable at exactly 10:00:30 and expired just after.
            return DateTimeOffset.UtcNow > handlerWrapper.Created + handlerWrapper.Lifetime;
        }

        /// <summary>
        /// Runs both as the timer callback and from Dispose. The outer catch keeps any exception
        /// from escaping a thread-pool timer callback.
        /// </summary>
        private void TryDisposeInactiveHandlers(object state)
        {
            try
            {
                lock (ActiveHandlerPool)
                {
                    // first identify any expired handlers and add to the disposal queue (InactiveHandlerQueue)
                    foreach (var handlerWrapper in ActiveHandlerPool.Values.ToList())
                    {
                        // The ToList snapshot lets entries be removed while looping. After
                        // Dispose, every wrapper is retired regardless of age.
                        if (_thisObjectDisposed || IsExpired(handlerWrapper))
                        {
                            if (ActiveHandlerPool.TryRemove(handlerWrapper.Id, out var expiredHandler))
                            {
                                InactiveHandlerQueue.Enqueue(
                                    new WeakReferenceToHandlerWrapper(expiredHandler));
                            }
                        }
                    }

                    // Next attempt to dispose any inactive handlers; those still reachable
                    // are put back in the queue for a later check
                    var count = InactiveHandlerQueue.Count;
                    // Count is read once, so wrappers re-enqueued in this pass wait for the next
                    // one. With 3 queued and 2 still alive, there are 3 dequeues and 2 items
                    // remain.
                    for (var i = 0; i < count; i++)
                    {
                        if (!InactiveHandlerQueue.TryDequeue(out var weakReference))
                        {
                            break;
                        }

                        System.Threading.Interlocked.Increment(ref weakReference.ExaminedCount);
                        // IsAlive turns false once the wrapper has been collected. At that point
                        // no HttpClient can still send through it, so its inner handler can be
                        // disposed.
                        if (weakReference.Handler.IsAlive && !_thisObjectDisposed)
                        {
                            // Can't dispose the inner handler.
                            InactiveHandlerQueue.Enqueue(weakReference);
                        }
                        else
                        {
                            try
                            {
                                weakReference.InnerHandler.Dispose();
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                    }

                    // Dropping the timer lets the call below arm a fresh one-shot timer, but only
                    // if handlers remain.
                    _disposeInactiveHandlersTimer?.Dispose();
                    _disposeInactiveHandlersTimer = null;
                }

                if (!_thisObjectDisposed)
                {
                    EnsureDisposalScheduledForHandlers();
                }
            }
            catch
            {
                // ignored
            }
        }
        
        #endregion
    }
}
