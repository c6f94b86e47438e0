/*
 * Pairs a state value of type T with an action for the transition.
 */
using System;

namespace BravoNor.Multiplayer.Networking
{
	public class StateAndTransitionAction<T>
	{
		public T State { get; set; }

		public Action TransitionAction { get; set; }
	}
}
