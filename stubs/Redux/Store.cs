// Stand-in for Redux.NET, which is not served: the action marker, the reducer delegate and the store
// that the program calls (Store<T>(reducer, initialState), Dispatch, Subscribe), written from its calls.
using System;
using System.Collections.Generic;

namespace Redux
{
    /// <summary>
    /// Marks a state change handed to the store.
    /// </summary>
    public interface IAction
    {
    }

    /// <summary>
    /// Gives the next state from the previous state and an action.
    /// </summary>
    public delegate TState Reducer<TState>(TState previousState, IAction action);

    /// <summary>
    /// Holds the state; observers receive the current state when they subscribe and each new state
    /// after every dispatch.
    /// </summary>
    public interface IStore<TState> : IObservable<TState>
    {
        void Dispatch(IAction action);
    }

    public class Store<TState> : IStore<TState>
    {
        private readonly Reducer<TState> _reducer;
        private readonly object _stateLock = new object();
        private readonly List<IObserver<TState>> _observers = new List<IObserver<TState>>();
        private TState _state;

        public Store(Reducer<TState> reducer, TState initialState)
        {
            _reducer = reducer ?? throw new ArgumentNullException(nameof(reducer));
            _state = initialState;
        }

        /// <summary>
        /// Reduces under a lock, so dispatches from several threads apply one at a time, then notifies
        /// the observers outside it on the dispatching thread: an observer may dispatch again, or block,
        /// without holding up the reduction of other dispatches.
        /// </summary>
        public void Dispatch(IAction action)
        {
            TState next;
            lock (_stateLock)
            {
                _state = _reducer(_state, action);
                next = _state;
            }

            foreach (var observer in Observers())
            {
                observer.OnNext(next);
            }
        }

        public IDisposable Subscribe(IObserver<TState> observer)
        {
            TState current;
            lock (_stateLock)
            {
                _observers.Add(observer);
                current = _state;
            }

            observer.OnNext(current);
            return new Subscription(this, observer);
        }

        private IObserver<TState>[] Observers()
        {
            lock (_stateLock)
            {
                return _observers.ToArray();
            }
        }

        private sealed class Subscription : IDisposable
        {
            private readonly Store<TState> _store;
            private readonly IObserver<TState> _observer;

            public Subscription(Store<TState> store, IObserver<TState> observer)
            {
                _store = store;
                _observer = observer;
            }

            public void Dispose()
            {
                lock (_store._stateLock)
                {
                    _store._observers.Remove(_observer);
                }
            }
        }
    }
}
