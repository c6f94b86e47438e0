/*
 * Turns a parsed JSON server response into a command chosen by its "ty" value. Each known type
 * maps to a delegate that resolves an executable from the injection binder and gives it the whole
 * response. An unknown, missing or empty type, or a null response, yields a NullExecutable. An
 * invalid-deck reply becomes a deck retry only while the fail counter allows it, and a match
 * failure otherwise.
 */
using System.Collections.Generic;

using strange.extensions.injector.api;
using BravoNor.Engine;
using BravoNor.Engine.Utilities;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Read-only view over a JSON dictionary that returns the default value for absent keys.
	/// </summary>
	public struct JsonValueProvider
	{
		private readonly IDictionary<string, object> JsonData;


		public JsonValueProvider(IDictionary<string, object> jsonData)
		{
			this.JsonData = jsonData;
		}

		public T GetValue<T>(string key)
		{
			object value;

			// A missing key leaves value null, so a missing key and a null value both give
			// default(T). A value of another type makes the cast throw.
			JsonData.TryGetValue(key, out value);
			if(value != null)
			{
				return (T)value;
			}
			else
			{
				return default(T);
			}
		}
	}

	public class HttpResponseCommandFactory
	{
		[Inject]
		public IInjectionBinder InstanceFactory { private get; set; }

		[Inject]
		public ChannelLogger Logger { private get; set; }

		[Inject]
		public DeckValidationFailCounter BeanCounter { private get; set; }


		public HttpResponseCommandFactory()
		{
			// The map is built in the constructor, before property injection, but it holds only
			// delegates. The injected members are read later, when a delegate runs.
			BuildSupportedExecutableMapping();
		}

		delegate IExecutable CreateExecutable(Dictionary<string, object> response);

		private Dictionary<string, CreateExecutable> _creationDelegates;

		public virtual IExecutable Create(Dictionary<string, object> response)
		{
			string responseType = GetReponseType(response);

			if(!ValidExecutable(responseType))
			{
				return new NullExecutable();
			}

			// For example, {"ty":"MatchReady"} resolves a MatchReadyResponseExecutable whose Data
			// is this same dictionary.
			return _creationDelegates[responseType](response);
		}

		private bool ValidExecutable(string responseType)
		{
			return !string.IsNullOrEmpty(responseType) && _creationDelegates.ContainsKey(responseType);
		}

		private void BuildSupportedExecutableMapping()
		{
			// Some types share an executable: a repoll is handled as waiting for a match, and a
			// duplicate poll as a failed match.
			_creationDelegates = new Dictionary<string, CreateExecutable>()
			{
				{ PvpResponseType.WAITING_FOR_MATCH, CreateJsonExecutable<WaitingForMatchResponseExecutable> },
				{ PvpResponseType.MATCH_READY, CreateJsonExecutable<MatchReadyResponseExecutable> },
				{ PvpResponseType.GAME_INIT, CreateJsonExecutable<PvpInitResponseExecutable> },
				{ PvpResponseType.PLAY_RESPONSE, CreateJsonExecutable<PvpPlayResponseExecutable> },
				{ PvpResponseType.REPOLL_FOR_MATCH, CreateJsonExecutable<WaitingForMatchResponseExecutable> },
				{ PvpResponseType.PVP_MESSAGES, CreateJsonExecutable<PvpMessagesExecutable> },
				{ PvpResponseType.JOIN_MATCH, CreateJsonExecutable<PvpImHereExecutable> },
				{ PvpResponseType.MATCH_FAILED, CreateJsonExecutable<MatchFailedExecutable> },
				{ PvpResponseType.PLAY, CreateJsonExecutable<PvpPlayExecutable> },
				{ PvpResponseType.DUPLICATE_POLL, CreateJsonExecutable<MatchFailedExecutable> },
				{ PvpResponseType.INVALID_DECK, CreateInvalidDeckExecutable },
				{ PvpResponseType.INVALID_PLAY, CreateJsonExecutable<PossibleCheaterExecutable> },
				{ PvpResponseType.OPPONENT_INVALID_GAMESTATE, CreateJsonExecutable<OpponentInvalidGamestateExecutable> }
			};
		}

		private JsonExecutable CreateInvalidDeckExecutable(Dictionary<string, object> response)
		{
			// The counter is checked when the command is created, so the retry is spent only when
			// InvalidDeckExecutable later runs.
			if(BeanCounter.ShouldRetry())
			{
				return CreateJsonExecutable<InvalidDeckExecutable>(response);
			}

			return CreateJsonExecutable<MatchFailedExecutable>(response);
		}

		private static string GetReponseType(Dictionary<string, object> response)
		{
			return CreateJsonValueProvider(response).GetValue<string>("ty");
		}

		private T CreateJsonExecutable<T>(Dictionary<string, object> response) where T : JsonExecutable
		{
			var instance = InstanceFactory.GetInstance<T>();
			// Data is set after the binder has resolved the instance, and it replaces any earlier
			// value on that instance.
			instance.Data = response;
			return instance;
		}

		private static JsonValueProvider CreateJsonValueProvider(Dictionary<string, object> response)
		{
			if(response == null)
			{
				// A null response becomes an empty dictionary, so the type lookup yields null
				// instead of throwing.
				response = new Dictionary<string, object>();
			}

			return new JsonValueProvider(response);
		}
	}
}
