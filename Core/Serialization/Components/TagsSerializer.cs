/*
 * Writes a Tags component's tag list as a fresh string list under one key, which TagsDeserializer
 * reads back.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Engine;

namespace BravoNor.Core.Serialization.Components
{
    public class TagsSerializer : Serializer
    {
        public const string TAGS_KEY = "tags";

        public Dictionary<string, object> Serialize(object obj)
		{
			return new Dictionary<string, object>
			{
                { TAGS_KEY, SerializeTags((Tags)obj) }
			};
		}

        private List<string> SerializeTags(Tags tags)
		{
			List<string> serializedTags = new List<string>();
			// A copy, so later tag changes do not alter the output.
			serializedTags.AddRange(tags.TagList);
			return serializedTags;
		}
    }
}
