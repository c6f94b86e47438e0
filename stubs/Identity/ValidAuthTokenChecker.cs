// Stands in for the sign-in service's token check (BravoNor.Multiplayer.Identity.ValidAuthTokenChecker), which has
// no server here. It holds the player's token and answers "ready" or "not ready" as a test sets IsTokenValid:
// while not ready, callbacks wait and run when it becomes ready.
using System;
using System.Collections.Generic;

namespace BravoNor.Multiplayer.Identity
{
    public class ValidAuthTokenChecker
    {
        private readonly List<Action> Waiting = new List<Action>();
        private bool TokenValid = true;

        /// <summary>
        /// Sent as the request's auth header; null sends none.
        /// </summary>
        public string AuthToken { get; set; }

        public bool IsTokenValid
        {
            get { return TokenValid; }
            set
            {
                TokenValid = value;
                if (TokenValid)
                {
                    Action[] ready = Waiting.ToArray();
                    Waiting.Clear();
                    foreach (Action action in ready)
                    {
                        action();
                    }
                }
            }
        }

        public virtual void InvokeWhenReady(Action action)
        {
            if (TokenValid)
            {
                action();
            }
            else
            {
                Waiting.Add(action);
            }
        }
    }
}
