namespace ColonizationGame.Models.Dwellings
{
    /// <summary>
    /// One colonist of a dwelling. AssignedTile is the map tile it works, or null when it works no
    /// tile (in the labor pool or in a building).
    /// </summary>
    public sealed class Colonist
    {
        public ColonistType Type { get; set; }
        public string Name { get; set; }
        public (int X, int Y)? AssignedTile { get; set; }

        public Colonist(ColonistType type)
        {
            Type = type;
        }
    }
}
