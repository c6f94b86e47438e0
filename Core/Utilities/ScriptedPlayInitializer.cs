/*
 * Creates scripted-play entities from a node's game events. Each ScriptedTurnEventConfig maps to
 * one OrderedScriptedPlays entity per turn number and surprise flag. Each play in the event
 * becomes a ScriptedPlay entity holding a card Guid and a lane index, and its id is appended, in
 * config order, to that group's list. The grouping dictionary lives only for one call, so events
 * that share a turn phase within one node config share a group, while separate calls create
 * separate groups. Other event types are skipped.
 */
using System.Collections.Generic;
using BravoNor.Core.Data;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
	public class ScriptedPlayInitializer
	{
		[Inject]
		public EntityModel EntityModel { private get; set; }

		public virtual void InitializeScriptedPlays(NodeConfig nodeConfig)
		{
			// The dictionary is keyed by TurnPhase, so grouping depends on how TurnPhase compares
			// for equality.
			Dictionary<TurnPhase, OrderedScriptedPlays> orderedScriptedPlays = new Dictionary<TurnPhase, OrderedScriptedPlays>();
			
			foreach(GameEventConfig gameEvent in nodeConfig.GameEvents)
			{
				ScriptedTurnEventConfig scriptedTurnEventConfig = gameEvent as ScriptedTurnEventConfig;
				if(scriptedTurnEventConfig!=null)
				{
					TurnPhase turnPhaseForConfig = new TurnPhase(){TurnNumber = scriptedTurnEventConfig.TurnNumber, IsSurprisePhase = scriptedTurnEventConfig.PlayDuringSurprise};
					var orderedScriptedPlaysForConfig = GetOrCreateOrderedScriptedPlaysForTurn(orderedScriptedPlays, turnPhaseForConfig);
					// When several events share a phase, the last event's ContinuePlaying value is
					// kept, and their plays are appended together.
					orderedScriptedPlaysForConfig.ContinuePlaying = scriptedTurnEventConfig.ContinuePlaying;
					orderedScriptedPlaysForConfig.PlayDuringSurprise = scriptedTurnEventConfig.PlayDuringSurprise;
					foreach(ScriptedPlayEventConfig play in scriptedTurnEventConfig.Plays)
					{
						AddScriptedPlay(play, orderedScriptedPlaysForConfig);
					}
				}
			}
		}

		public void AddScriptedPlayCardForNextTurn(int cardGuid, int laneIndex, int turn, bool playDuringSurprise = false)
		{
			Dictionary<TurnPhase, OrderedScriptedPlays> orderedScriptedPlays = new Dictionary<TurnPhase, OrderedScriptedPlays>();

			// The play is scheduled for turn + 1; for example, turn 3 schedules it for turn 4.
			TurnPhase turnPhaseForConfig = new TurnPhase(){TurnNumber = turn+1, IsSurprisePhase = playDuringSurprise};
			
			Entity scriptedPlay = EntityModel.CreateEntity();
			ScriptedPlay scriptedPlayComponent = scriptedPlay.AddComponent<ScriptedPlay>();
			scriptedPlayComponent.CardGuid = cardGuid;
			scriptedPlayComponent.LaneIndex = laneIndex;
			
			var orderedScriptedPlaysForConfig = GetOrCreateOrderedScriptedPlaysForTurn(orderedScriptedPlays, turnPhaseForConfig);
			// ContinuePlaying is always true for a play added this way.
			orderedScriptedPlaysForConfig.ContinuePlaying = true;
			orderedScriptedPlaysForConfig.PlayDuringSurprise = playDuringSurprise;
			orderedScriptedPlaysForConfig.ScriptedPlayEntities.Add(scriptedPlay.Id);
		}

		private void AddScriptedPlay(ScriptedPlayEventConfig play, OrderedScriptedPlays orderedScriptedPlaysForConfig)
		{
			Entity scriptedPlay = EntityModel.CreateEntity();
			ScriptedPlay scriptedPlayComponent = scriptedPlay.AddComponent<ScriptedPlay>();
			scriptedPlayComponent.CardGuid = play.CardGuid;
			scriptedPlayComponent.LaneIndex = play.LaneIndex;

			orderedScriptedPlaysForConfig.ScriptedPlayEntities.Add(scriptedPlay.Id);
		}

		private OrderedScriptedPlays GetOrCreateOrderedScriptedPlaysForTurn(Dictionary<TurnPhase, OrderedScriptedPlays> orderedScriptedPlays, TurnPhase turnPhase)
		{
			// A new OrderedScriptedPlays entity is created only on the first request for a phase
			// in the given dictionary.
			if (!orderedScriptedPlays.ContainsKey(turnPhase))
			{
				Entity orderedScriptedPlaysEntity = EntityModel.CreateEntity();
				OrderedScriptedPlays orderedScriptedPlaysComponent = orderedScriptedPlaysEntity.AddComponent<OrderedScriptedPlays>();
				orderedScriptedPlaysComponent.TurnNumber = turnPhase.TurnNumber;
				orderedScriptedPlaysComponent.PlayDuringSurprise = turnPhase.IsSurprisePhase;
				orderedScriptedPlays[turnPhase]=orderedScriptedPlaysComponent;
			}
			return orderedScriptedPlays[turnPhase];
		}
	}
}
