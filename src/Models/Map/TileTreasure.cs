/*
 * Holds a tile's treasure kind, an optional commodity and how much of it there is.
 */
namespace ColonizationGame.Models.Map
{
    using ColonizationGame.Models.Core;
    public sealed class TileTreasure
    {
        public TreasureType Type { get; set; }
        public CommodityType? Commodity { get; set; }
        public int Quantity { get; set; }
    }
}
