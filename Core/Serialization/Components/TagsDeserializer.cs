/*
 * Appends tag strings from the serialized list to a Tags component, and does nothing when the key
 * is missing or its value is not a List<object>.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using System.Collections;
using BravoNor.Core.Serialization;

namespace BravoNor.Core.Serialization.Components
{
    public class TagsDeserializer : Deserializer
    {

    	public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
    	{
    		IEnumerable<object> serializedTags = GetTags(properties);
    		if (serializedTags != null)
    		{
    			Tags deserializedTags = (Tags)objectToPopulate;
    			// Each item is cast to string, so a non-string element throws
    			// InvalidCastException; tags are appended to any already present.
    			foreach (string serializedTag in serializedTags)
    			{
    				deserializedTags.TagList.Add(serializedTag);
    			}
    		}
    	}

    	private IEnumerable<object> GetTags(IDictionary<string, object> properties)
    	{
    		object value;
    		properties.TryGetValue(TagsSerializer.TAGS_KEY, out value);
    		return value as List<object>;
    	}
    }
}
