// Stands in for StrangeIoC's [Construct] attribute (global namespace): marks the constructor the injector calls,
// its parameters resolved from the binder.
using System;

[AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
public class Construct : Attribute
{
}
