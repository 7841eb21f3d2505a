/*
 * Hands out display names for dwellings, colonists, ships and wagons, each drawn uniformly at
 * random from a fixed list owned by the instance. All four methods share one Random, and nothing
 * tracks earlier picks, so the same name can come back on any call.
 */
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using System;

namespace ColonizationGame.Models.Core
{
    public sealed class RandomNameGenerator
    {
        /// <summary>
        /// Created with the default seed, so each generator instance produces its own sequence of
        /// picks.
        /// </summary>
        private readonly Random _rng = new Random();

        private readonly string[] _dwellingNames = new[]
        {
            "New Hope", "Riverbend", "Pinecrest", "Stonehaven", "Maple Ridge",
            "Clearwater", "Oakfield", "Hilltop", "Fairview", "Brookside",
            "Cedar Grove", "Silver Creek", "Autumn Hollow", "High Meadow", "Redwood Crossing",
            "Birchwood", "Lakeshore", "Windy Bluff", "Golden Valley", "Sunrise Point",
            "Timberfall", "Northwatch", "Southfork", "Eagle Ridge", "Foxglove",
            "Greenfield", "Ironwood", "Longview", "Meadowrun", "Whispering Pines"
        };

        private readonly string[] _colonistNames = new[]
        {
            "John", "Samuel", "Thomas", "Nathaniel", "Jacob", "Daniel",
            "Elias", "Caleb", "Isaac", "Benjamin", "Sarah", "Hannah",
            "Rebecca", "Abigail", "Mary", "Elizabeth"
        };

        private readonly string[] _shipNames = new[]
        {
            "Endeavor", "Providence", "Liberty", "Constellation",
            "Mariner", "Discovery", "Resolution", "Adventure"
        };

        private readonly string[] _wagonNames = new[]
        {
            "Iron Mule", "Dust Runner", "Trail Keeper",
            "Old Reliable", "Pioneer Cart", "Frontier Wagon"
        };

        /// <summary>
        /// Next(n) returns 0 to n − 1, so the index always falls inside the list.
        /// </summary>
        public string GetDwellingName() => _dwellingNames[_rng.Next(_dwellingNames.Length)];
        public string GetColonistName() => _colonistNames[_rng.Next(_colonistNames.Length)];
        public string GetShipName() => _shipNames[_rng.Next(_shipNames.Length)];
        public string GetWagonName() => _wagonNames[_rng.Next(_wagonNames.Length)];
    }
}
