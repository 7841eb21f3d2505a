/*
 * Carries one turn's production figures for a dwelling, as filled in by
 * ProductionCalculator.CalculateProduction. It holds raw output per commodity, the most each
 * manufactured good could reach with enough input, the amounts consumed, and shortage messages
 * keyed by commodity. Net values are derived on read as raw minus consumption, so they follow any
 * later change to either side and can be negative. The three getters return the same figures by
 * commodity, for callers that loop over commodity types.
 */
using System.Collections.Generic;

namespace ColonizationGame.Models.Core
{
    using System.Collections.Generic;

    public sealed class ProductionResult
    {
        // RAW (un-limited) production
        public int RawFood { get; set; }
        public int RawWood { get; set; }
        public int RawOre { get; set; }
        public int RawFur { get; set; }
        public int RawSugar { get; set; }
        public int RawTobacco { get; set; }

        public int RawTax { get; set; }

        public int RawGold { get; set; }
        public int RawPotentialGold { get; set; }
        public int RawTools { get; set; }
        public int RawProductionPoints { get; set; }

        public int RawCigars { get; set; }
        public int RawRum { get; set; }
        public int RawCastIron { get; set; }
        /// <summary>
        /// Potentials are what the workers could make with unlimited input. CalculateProduction
        /// compares them with the actual amounts to choose shortage messages.
        /// </summary>
        public int RawPotentialTools { get; set; }
        public int RawPotentialCigars { get; set; }
        public int RawPotentialRum { get; set; }
        public int RawPotentialCastIron { get; set; }

        // CONSUMPTION breakdown
        public int FoodConsumption { get; set; }
        public int WoodConsumption { get; set; }
        public int OreConsumption { get; set; }
        public int FurConsumption { get; set; }
        public int SugarConsumption { get; set; }
        public int TobaccoConsumption { get; set; }
        public int ToolsConsumption { get; set; }
        public int CastIronConsumption { get; set; }

        /// <summary>
        /// Holds one message per commodity, and a later assignment for the same commodity replaces
        /// the earlier one.
        /// </summary>
        public Dictionary<CommodityType, string> Shortages { get; }
            = new Dictionary<CommodityType, string>();

        // Computed net values
        public int NetFood => RawFood - FoodConsumption;
        public int NetWood => RawWood - WoodConsumption;
        public int NetOre => RawOre - OreConsumption;
        public int NetFur => RawFur - FurConsumption;
        public int NetSugar => RawSugar - SugarConsumption;
        public int NetTobacco => RawTobacco - TobaccoConsumption;
        public int NetTools => RawTools - ToolsConsumption;
        public int NetCastIron => RawCastIron - CastIronConsumption;

        /// <summary>
        /// Production maps to RawProductionPoints. Gold, tax and the potentials have no case and,
        /// like any other unlisted type, give 0.
        /// </summary>
        public int GetRaw(CommodityType type)
        {
            switch (type)
            {
                case CommodityType.Food: return RawFood;
                case CommodityType.Wood: return RawWood;
                case CommodityType.Ore: return RawOre;
                case CommodityType.Fur: return RawFur;
                case CommodityType.Sugar: return RawSugar;
                case CommodityType.Tobacco: return RawTobacco;
                case CommodityType.Tools: return RawTools;
                case CommodityType.Production: return RawProductionPoints;
                case CommodityType.Cigars: return RawCigars;
                case CommodityType.Rum: return RawRum;
                case CommodityType.CastIron: return RawCastIron;
                default: return 0;
            }
        }

        /// <summary>
        /// Only commodities with a consumption field have a case. Cigars, rum and the rest give 0,
        /// so GetNet for them equals GetRaw.
        /// </summary>
        public int GetConsumption(CommodityType type)
        {
            switch (type)
            {
                case CommodityType.Food: return FoodConsumption;
                case CommodityType.Wood: return WoodConsumption;
                case CommodityType.Ore: return OreConsumption;
                case CommodityType.Fur: return FurConsumption;
                case CommodityType.Sugar: return SugarConsumption;
                case CommodityType.Tobacco: return TobaccoConsumption;
                case CommodityType.Tools: return ToolsConsumption;
                case CommodityType.CastIron: return CastIronConsumption;
                default: return 0;
            }
        }

        public int GetNet(CommodityType type)
        {
            return GetRaw(type) - GetConsumption(type);
        }
    }
}
