/*
 * Lists twelve kinds of commodity as enum values numbered from zero in declared order.
 */
namespace ColonizationGame.Models.Core
{
    public enum CommodityType
    {
        Food,
        Fur,
        Wood,
        Ore,
        Gold,
        Tools,
        Production,
        Tobacco,
        Cigars,
        Sugar,
        Rum,
        CastIron,
    }
}
