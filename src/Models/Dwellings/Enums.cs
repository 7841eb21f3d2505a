/*
 * Declares the dwelling enums: things that can be built, building categories, levels and types,
 * and colonist trades.
 */
namespace ColonizationGame.Models.Dwellings
{
    /// <summary>
    /// Several names repeat in BuildingType with different numbers. For example, Grocery is 8 here
    /// but 0 there, so converting between the two by number would pair them wrongly.
    /// </summary>
    public enum BuildItemType
    {
        Militia,
        Infantry,
        Cavalry,
        Cannon,
        Wagon,
        Ship,
        Foundry,
        CarpenterShop,
        Grocery,
        Furrier,
        Smelter,
        Barracks,
        Shipyard,
    }

    public enum BuildingCategory
    {
        Resource,
        Manufacturing,
        Military,
        Shipyard,
    }

    /// <summary>
    /// The levels start at 1, so the default enum value 0 matches no named level.
    /// </summary>
    public enum BuildingLevel
    {
        Home = 1,
        Shop = 2,
        Factory = 3,
    }

    public enum BuildingType
    {
        Grocery,
        Furrier,
        Smelter,
        Sawmill,
        Barracks,
        Shipyard,
        Foundry,
        CarpenterShop,
        Roller,
        Distillery,
        Forge,
        LaborPool,
        Empty,
    }

    public enum ColonistType
    {
        Colonist,
        Farmer,
        Fisherman,
        Miner,
        Woodsman,
        Trapper,
        Blacksmith,
        Carpenter,
        Dreg,
    }
}
