// Stands in for FullSerializer's [fsObject] attribute: names the converter that (de)serializes the type.
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class fsObjectAttribute : Attribute
    {
        public Type Converter;
    }
}
