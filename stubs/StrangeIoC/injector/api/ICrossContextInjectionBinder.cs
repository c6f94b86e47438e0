// Stands in for StrangeIoC's ICrossContextInjectionBinder: a binder that falls back to a shared binder holding
// the CrossContext() bindings, so simulation injectors see the outer game's cross-context bindings.
namespace strange.extensions.injector.api
{
    public interface ICrossContextInjectionBinder : IInjectionBinder
    {
        IInjectionBinder CrossContextBinder { get; set; }
    }
}
