/*
 * Plain data holder for a progression: node ids and representation types as lists, plus hero, map
 * prefab, title key and next progression.
 */
using System;
using System.Collections.Generic;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public class ProgressionConfig
    {
        public readonly List<string> NodeIds = new List<string>();
        public readonly List<string> RepresentationTypes = new List<string>();
        /// <summary>
        /// Id starts at -1; the string fields start empty except NextProgression, which starts
        /// null.
        /// </summary>
        public int Id = -1;
        public string HeroId = String.Empty;
        public string MapPrefabName = String.Empty;
        public string NextProgression;
        public string TitleKey = String.Empty;
    }
}
