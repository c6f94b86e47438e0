using System;
using System.Collections.Generic;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// A basic state machine.  Must add states with names, otherwise we will throw an exception.
	///
	/// A couple of things to remember about this class:
	///
	/// 1) If you don't want to worry about transitions, you can use the Set(string stateName, T state) method.
	///    The default transition action != null will get called.
	///
	/// 2) Make sure that if you are adding states, add the associated states first.  So if you are adding state
	///    for "Hello", please invoke Set("Hello", someState, someTransitionAction) first, before invoking
	///    TransitionTo("Hello")
	/// </summary>
	public class BasicStateMachine<T>
	{
		/// <summary>
		/// Keys are state names; setting an existing name replaces its state and transition action.
		/// </summary>
		private readonly Dictionary<string, StateAndTransitionAction<T>> States = new Dictionary<string, StateAndTransitionAction<T>>();

		private string CurrentState;

		public virtual void TransitionTo(string state)
		{
			// The name is stored before the lookup, so a missing state throws but still leaves
			// CurrentState pointing at it.
			CurrentState = state;

			GetCurrentStateAndAction().TransitionAction();
		}

		private StateAndTransitionAction<T> GetCurrentStateAndAction()
		{
			try
			{
				return States[CurrentState];
			}
			catch(Exception x)
			{
				// Any lookup failure, including a null CurrentState after Clear, surfaces as
				// MissingStateException.
				throw new MissingStateException(string.Format(
					"cannot transition to invalid or missing state: {0}, exception:{1}", CurrentState, x.Message));
			}
		}

		public virtual void Set(string stateName, T state)
		{
			// An empty action keeps TransitionTo from invoking a null delegate.
			Set(stateName, state, () => { });
		}

		public virtual T GetCurrentState()
		{
			return GetCurrentStateAndAction().State;
		}

		public virtual void Clear()
		{
			CurrentState = null;
			States.Clear();
		}

		public virtual void Set(string stateName, T state, Action transitionAction)
		{
			StateAndTransitionAction<T> stateAndAction = new StateAndTransitionAction<T>
			{
				State = state,
				TransitionAction = transitionAction
			};

			States[stateName] = stateAndAction;
		}
	}
}
