/*
 * Subscribes every injected state observer to the application store when Start runs; Autofac calls
 * Start for IStartable components once the container is built. A null store is rejected in the
 * constructor. A null observer list is treated as empty, so Start then subscribes nothing.
 */
using Autofac;
using Redux;
using Serilog;
using Strongbox.Services;
using Strongbox.Services.Implementation;
using System;
using System.Collections.Generic;
using Polly;
using MilaVo.QuickBooks.Helpers;

namespace MilaVo.QuickBooks.Redux
{
	public class ObserverRegistrationManager: ServiceBase, IStartable
	{
		public ObserverRegistrationManager(IStore<ApplicationState> store, IEnumerable<IObserver<ApplicationState>> observers, ILogger logger = null)
			: base(logger)
		{
			Store = store ?? throw new ArgumentNullException(nameof(store));
			Observers = observers ?? new List<IObserver<ApplicationState>>();
		}

		protected IEnumerable<IObserver<ApplicationState>> Observers { get; set; }
		protected IStore<ApplicationState> Store { get; set; }


		public void Start()
		{
			foreach (var observer in Observers ?? new List<IObserver<ApplicationState>>())
			{
				Store.Subscribe(observer);
			}
		}
	}
}
