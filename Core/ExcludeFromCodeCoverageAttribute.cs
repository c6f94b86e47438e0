using System;

namespace BravoNor.Core
{
    /// <summary>
    /// Marks a type left out of code coverage. It is the project's own attribute because it is put on enums,
    /// which System.Diagnostics.CodeAnalysis' one does not allow; declared in BravoNor.Core so that every user
    /// (all in BravoNor.Core.*) sees it through its enclosing namespace, ahead of any using.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class ExcludeFromCodeCoverageAttribute : Attribute
    {
    }
}
