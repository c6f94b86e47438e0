using System;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Runs the local player's plays on a copy of the game to predict their result before the server
	/// answers (implemented in GamePredictor.cs).
	/// </summary>
	public interface GamePredictor
	{
		void CopyCurrentGameState();

		void ProcessPlay(Play play, Action onSuccess, Action<ServiceFailure> onFailure);

		T GetBoundInstance<T>();

		GameDependencies CreateDependencyWrapper();
	}
}
