using System;
using System.Collections.Generic;
using BravoNor.Core.Annotations;
using BravoNor.Core.Data;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Services
{
    public interface HeroDataService
    {
        /// <summary>
        /// Retrieves a HeroConfig
        /// </summary>
        /// <param name="heroId">The hero id</param>
        /// <returns>The hero</returns>
        HeroConfig GetHero(string heroId);

        /// <summary>
        /// Gets the ID of all heroes
        /// </summary>
        List<String> GetAllHeroIds();
    }
}
