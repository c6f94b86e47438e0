using BravoNor.Engine.Utilities;

namespace BravoNor.Engine
{
    /// <summary>
    /// Gives the HTTP client. There is no Unity here, so both kinds are the System.Net.Http one, replying on
    /// the injected IRoutineRunner.
    /// </summary>
    public class HttpFactory
    {
        [Inject]
        public IRoutineRunner RoutineRunner { private get; set; }

        public virtual IHttp CreateWithoutUsingUnity()
        {
            return new SystemNetHttp(RoutineRunner);
        }

        public virtual IHttp CreateUsingOnlyUnity()
        {
            return CreateWithoutUsingUnity();
        }
    }
}
