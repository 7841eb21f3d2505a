using System.Collections.Generic;
using ColonizationGame.Models.Dwellings;

namespace ColonizationGame.Models.Map
{
    /// <summary>
    /// One map cell at (X, Y). Dwelling is the dwelling standing on it, or null.
    /// </summary>
    public sealed class Tile
    {
        public int X { get; set; }
        public int Y { get; set; }
        public TerrainType Terrain { get; set; }
        public Visibility Visibility { get; set; }
        public bool IsImproved { get; set; }
        public Dwelling Dwelling { get; set; }
        public List<TileTreasure> Treasures { get; } = new List<TileTreasure>();
    }
}
