using System.Collections.Generic;

namespace ColonizationGame.Models.Dwellings
{
    /// <summary>
    /// A building of a dwelling. Its level's integer value is the number of workers it houses.
    /// </summary>
    public sealed class Building
    {
        public BuildingType Type { get; }
        public BuildingLevel Level { get; }
        public List<Colonist> Workers { get; } = new List<Colonist>();

        public Building(BuildingType type, BuildingLevel level)
        {
            Type = type;
            Level = level;
        }

        /// <summary>
        /// Refuses a colonist already working here, and any colonist once the building is full.
        /// </summary>
        public bool TryAssignWorker(Colonist colonist)
        {
            if (Workers.Contains(colonist) || Workers.Count >= (int)Level)
                return false;

            Workers.Add(colonist);
            return true;
        }

        public void RemoveWorker(Colonist colonist)
        {
            Workers.Remove(colonist);
        }
    }
}
