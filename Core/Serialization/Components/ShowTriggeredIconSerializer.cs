/*
 * Writes a ShowTriggeredIcon's named abilities as a new int list under one key, which
 * ShowTriggeredIconDeserializer reads back.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Engine;

namespace BravoNor.Core.Serialization.Components
{
    public class ShowTriggeredIconSerializer : Serializer
    {
		public const string NAMED_ABILITIES_KEY = "abilities";

		public Dictionary<string, object> Serialize(object obj)
		{
			return new Dictionary<string, object>
			{
				{ NAMED_ABILITIES_KEY, SerializeShowTriggeredIcon((ShowTriggeredIcon)obj) }
			};
		}

        private List<int> SerializeShowTriggeredIcon(ShowTriggeredIcon showTriggeredIcon)
		{
			List<int> serializedNamedAbilities = new List<int>();
			// Copies into a new list, so the output does not share the component's collection.
			serializedNamedAbilities.AddRange(showTriggeredIcon.NamedAbilities);
			return serializedNamedAbilities;
		}
	}
}
