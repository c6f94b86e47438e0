using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Starts a matchmaking body: the player's selection data as a JSON string under "sd", the form in
	/// which the server hands it to the opponent in MatchReady. Callers add their own keys.
	/// </summary>
	public class SelectionDataDictionaryBuilder
	{
		[Inject]
		public PlayerSelectionDataSerializer Serializer { private get; set; }

		public virtual Dictionary<string, string> Build(PlayerSelectionData selectionData)
		{
			return new Dictionary<string, string>
			{
				{ PvPDataKey.SelectionData, Serializer.SerializeToString(selectionData) }
			};
		}
	}
}
