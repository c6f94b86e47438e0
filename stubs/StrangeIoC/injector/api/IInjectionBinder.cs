// Stands in for StrangeIoC's IInjectionBinder: the table of bindings (type, optional name) of one injector.
using System;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinder
    {
        IInjector injector { get; set; }

        /// <summary>A new binding of T; a later binding of the same type and name replaces an earlier one.</summary>
        IInjectionBinding Bind<T>();

        /// <summary>The unnamed binding of T, or null when T is not bound.</summary>
        IInjectionBinding GetBinding<T>();

        IInjectionBinding GetBinding(Type type, object name);

        /// <summary>Throws InvalidOperationException when T is not bound.</summary>
        T GetInstance<T>();

        T GetInstance<T>(object name);

        object GetInstance(Type type, object name);
    }
}
