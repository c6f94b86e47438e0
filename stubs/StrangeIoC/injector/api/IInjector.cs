// Stands in for StrangeIoC's IInjector: makes instances for bindings and fills [Inject] properties.
namespace strange.extensions.injector.api
{
    public interface IInjector
    {
        IInjectionBinder binder { get; set; }

        /// <summary>Fills every public [Inject] property of target (inherited ones too) from binder; returns target.</summary>
        object Inject(object target);

        /// <summary>The instance a binding gives: its value, its singleton (made once) or a new injected instance.</summary>
        object Instantiate(IInjectionBinding binding);
    }
}
