// Stands in for StrangeIoC's [Inject] attribute (global namespace): marks a public property the injector fills,
// optionally with the name of a named binding, e.g. [Inject(PvpContextKey.LocalService)].
using System;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
    public Inject()
    {
    }

    public Inject(object name)
    {
        Name = name;
    }

    public object Name { get; private set; }
}
