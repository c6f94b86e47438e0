/*
 * Attaches one-shot success and failure callbacks to a Service's events. Each handler detaches
 * both handlers before it calls its delegate. So one Subscribe call yields at most one callback,
 * and the delegate may subscribe again without that new subscription being removed.
 */
using System;
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public class ServiceSubscription
    {
        Service Service;
        Action SuccessDelegate;
        Action<ServiceFailure> FailureDelegate;

        public virtual void Subscribe(Service service, Action successDelegate, Action<ServiceFailure> failureDelegate)
        {
            Service = service;
            SuccessDelegate = successDelegate;
            FailureDelegate = failureDelegate;

            Service.OnSuccess += HandleServiceSuccess;
            Service.OnFailure += HandleServiceFailure;
        }

        public void Unsubscribe()
        {
            // Subscribe must run first, because Service stays null until then.
            Service.OnFailure -= HandleServiceFailure;
            Service.OnSuccess -= HandleServiceSuccess;
        }

        private void HandleServiceSuccess()
        {
            Unsubscribe();
            SuccessDelegate.Invoke();
        }

        private void HandleServiceFailure(ServiceFailure failure)
        {
            Unsubscribe();
            FailureDelegate.Invoke(failure);
        }
    }
}
