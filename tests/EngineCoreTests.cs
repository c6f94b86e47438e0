using System;
using BravoNor.Core.Application;
using BravoNor.Core.Utilities;
using BravoNor.Core.Services;
using BravoNor.Engine;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using Xunit;

namespace BravoNor.Tests
{
    public class EngineCoreTests
    {
        [Fact]
        public void Probe()
        {
            var binder = new InjectionBinder();
            IInjector injector = binder.injector;
            GameBinder.AddConfiguredBindings(injector,
                new ExternalBindings { CardDataProvider = new CardDataMapper(), CardDataCopier = CardDataCopier.GetInstance() },
                new SystemBindingConfig { RngSeed = 1 });
            GameBinder.AddTurnStructure(injector, false);
            var starter = binder.GetInstance<GameStarter>();
            starter.StartGame();
            var q = binder.GetInstance<EffectCollection>();
            Console.WriteLine("TOP " + q.Peek());
        }
    }
}
