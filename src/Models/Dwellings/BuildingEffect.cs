/*
 * Describes what each building type does as plain data. GetEffect maps a BuildingType to a
 * BuildingEffect that the Resource or Manufacturing helper builds, or that it builds directly for
 * Barracks and Shipyard. Resource effects carry a boost commodity and a multiplier. Manufacturing
 * effects carry an input, an output and per-worker amounts taken from the catalog constants. Every
 * call returns a new object, so changing a returned effect never affects later lookups, such as
 * the ones Dwelling.HasWorkersForOutput makes for each building.
 */
using ColonizationGame.Models.Core;

namespace ColonizationGame.Models.Dwellings
{
    /// <summary>
    /// What a building type does: a resource boost, or a manufacturing conversion from one
    /// commodity into another.
    /// </summary>
    public sealed class BuildingEffect
    {
        public string Name { get; set; }
        public BuildingCategory Category { get; set; }
        public CommodityType? ResourceBoostCommodity { get; set; }
        /// <summary>
        /// 1.0 is the neutral value; Resource keeps it when there is no boost commodity, and
        /// Military and Shipyard effects never change it.
        /// </summary>
        public double ResourceBoostMultiplier { get; set; } = 1.0;
        /// <summary>
        /// These four members are set only by Manufacturing; every other category leaves them null
        /// or 0.
        /// </summary>
        public CommodityType? InputCommodity { get; set; }
        public CommodityType? OutputCommodity { get; set; }
        public int PerWorkerBaseOutput { get; set; }
        public int LevelProductionBonusPerWorker { get; set; }
    }

    /// <summary>
    /// The up to four tooltip lines that describe a building.
    /// </summary>
    public sealed class BuildingEffectDescription
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
    }

    public static class BuildingEffectsCatalog
    {
        /// <summary>
        /// Multiplier for a resource building that has a boost commodity, e.g. Grocery gets Food at
        /// 1.5.
        /// </summary>
        public const double ResourceBoost = 1.5;
        /// <summary>
        /// Copied into every manufacturing effect as PerWorkerBaseOutput and
        /// LevelProductionBonusPerWorker.
        /// </summary>
        public const int ManufacturingBaseOutput = 3;
        public const int ManufacturingLevelBonus = 1;

        /// <summary>
        /// Every building type has an effect; LaborPool and Empty are resource buildings without a
        /// boost.
        /// </summary>
        public static BuildingEffect GetEffect(BuildingType type)
        {
            switch (type)
            {
                case BuildingType.Grocery: return Resource(type, CommodityType.Food);
                case BuildingType.Furrier: return Resource(type, CommodityType.Fur);
                case BuildingType.Smelter: return Resource(type, CommodityType.Ore);
                case BuildingType.Sawmill: return Resource(type, CommodityType.Wood);
                case BuildingType.Forge: return Manufacturing(type, CommodityType.Ore, CommodityType.Tools);
                case BuildingType.Foundry: return Manufacturing(type, CommodityType.Ore, CommodityType.CastIron);
                case BuildingType.Roller: return Manufacturing(type, CommodityType.Tobacco, CommodityType.Cigars);
                case BuildingType.Distillery: return Manufacturing(type, CommodityType.Sugar, CommodityType.Rum);
                // Production is not held as stock: Dwelling.GetCommodityAmount returns 0 for it.
                case BuildingType.CarpenterShop: return Manufacturing(type, CommodityType.Wood, CommodityType.Production);
                // Barracks and Shipyard get only a name and a category.
                case BuildingType.Barracks:
                    return new BuildingEffect { Name = type.ToString(), Category = BuildingCategory.Military };
                case BuildingType.Shipyard:
                    return new BuildingEffect { Name = type.ToString(), Category = BuildingCategory.Shipyard };
                default:
                    // The default branch catches every type not listed above.
                    return Resource(type, null);
            }
        }

        private static BuildingEffect Resource(BuildingType type, CommodityType? boost)
        {
            return new BuildingEffect
            {
                Name = type.ToString(),
                Category = BuildingCategory.Resource,
                ResourceBoostCommodity = boost,
                ResourceBoostMultiplier = boost == null ? 1.0 : ResourceBoost,
            };
        }

        private static BuildingEffect Manufacturing(BuildingType type, CommodityType input, CommodityType output)
        {
            return new BuildingEffect
            {
                Name = type.ToString(),
                Category = BuildingCategory.Manufacturing,
                InputCommodity = input,
                OutputCommodity = output,
                PerWorkerBaseOutput = ManufacturingBaseOutput,
                LevelProductionBonusPerWorker = ManufacturingLevelBonus,
            };
        }
    }
}
