/*
 * Declares the map enums for terrain, treasure and the two-state visibility that victory scoring
 * reads.
 */
namespace ColonizationGame.Models.Map
{
    public enum TerrainType
    {
        Tundra,
        Field,
        Woods,
        Thicket,
        Water,
        Swamp,
        Grassland,
        Hill,
        Mountain,
        Desert,
    }

    public enum TreasureType
    {
        Colonist,
        Farmer,
        Dreg,
        Commodity,
    }

    /// <summary>
    /// Unknown is 0, so an unset value reads as Unknown. Only Known tiles count as explored.
    /// </summary>
    public enum Visibility
    {
        Unknown,
        Known,
    }
}
