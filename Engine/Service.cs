using System;
using BravoNor.Engine.Dtos;

namespace BravoNor.Engine
{
    /// <summary>
    /// Handles one kind of play and reports the outcome through OnSuccess or OnFailure.
    /// </summary>
    public interface Service
    {
        event Action OnSuccess;
        event Action<ServiceFailure> OnFailure;

        void Process(Play play);
    }
}
