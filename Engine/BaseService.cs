/*
 * Base for services that take a play and report the result through a success event and a failure
 * event; the protected helpers raise them and do nothing when no listener is subscribed.
 */
using System;
using BravoNor.Engine.Dtos;

namespace BravoNor.Engine
{
    /// <summary>
    /// A service whose subclasses report through DispatchSuccessDelegate / DispatchFailureDelegate,
    /// which call the listeners at once.
    /// </summary>
    public abstract class BaseService : Service
    {
        public event Action OnSuccess;
        public event Action<ServiceFailure> OnFailure;

        public abstract void Process(Play play);

        protected void DispatchSuccessDelegate()
        {
            // The delegate is copied to a local first, so a listener removed between the null
            // check and the call cannot cause a null invocation.
            Action handler = OnSuccess;
            if (handler != null)
            {
                handler();
            }
        }

        protected void DispatchFailureDelegate(ServiceFailure failure)
        {
            // Same local-copy pattern as the success path; the failure object is passed to every
            // subscribed listener.
            Action<ServiceFailure> handler = OnFailure;
            if (handler != null)
            {
                handler(failure);
            }
        }
    }
}
