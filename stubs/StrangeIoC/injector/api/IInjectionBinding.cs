// Stands in for StrangeIoC's IInjectionBinding: one binding, configured by a fluent chain
// (Bind<T>().To<U>().ToName(key).CrossContext().ToSingleton(), or Bind<T>().ToValue(obj)).
using System;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToName(object name);
        IInjectionBinding CrossContext();

        Type Key { get; }
        object Name { get; }
        /// <summary>The type made for this binding (Key unless To&lt;T&gt;() was called).</summary>
        Type Concrete { get; }
        bool IsSingleton { get; }
        bool IsValue { get; }
        /// <summary>The bound value, or the singleton instance once made.</summary>
        object Value { get; set; }
    }
}
