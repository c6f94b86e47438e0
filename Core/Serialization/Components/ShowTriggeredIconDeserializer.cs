/*
 * Appends named-ability ints from the serialized list to a ShowTriggeredIcon, and does nothing
 * when the key is missing or its value is not a List<object>.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Serialization.Components
{
    public class ShowTriggeredIconDeserializer : Deserializer
    {
		public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
		{
			IEnumerable<object> serializedShowTriggeredIcons = GetShowTriggeredIcons(properties);
			if (serializedShowTriggeredIcons != null)
			{
				ShowTriggeredIcon deserializedShowTriggeredIcon = (ShowTriggeredIcon)objectToPopulate;
				// The foreach unboxes each item as int, so a non-int element throws
				// InvalidCastException; items are added to the existing entries, not in place of
				// them.
				foreach (int namedAbility in serializedShowTriggeredIcons)
				{
					deserializedShowTriggeredIcon.NamedAbilities.Add(namedAbility);
				}
			}
		}

		private IEnumerable<object> GetShowTriggeredIcons(IDictionary<string, object> properties)
		{
			object value;
			properties.TryGetValue(ShowTriggeredIconSerializer.NAMED_ABILITIES_KEY, out value);
			return value as List<object>;
		}
    }
}
