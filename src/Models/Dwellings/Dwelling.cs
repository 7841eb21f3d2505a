using System.Collections.Generic;
using System.Linq;
using ColonizationGame.Models.Core;

namespace ColonizationGame.Models.Dwellings
{
    /// <summary>
    /// A settlement on the map at (X, Y), with its stock, colonists, buildings and build queue.
    /// </summary>
    public sealed class Dwelling
    {
        public const int FoodPerColonist = 2;

        public string Name { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        public int Food { get; set; }
        public int Wood { get; set; }
        public int Ore { get; set; }
        public int Tools { get; set; }
        public int Fur { get; set; }
        public int Sugar { get; set; }
        public int Tobacco { get; set; }
        public int Cigars { get; set; }
        public int Rum { get; set; }
        public int CastIron { get; set; }

        public List<Colonist> Colonists { get; } = new List<Colonist>();
        public List<Building> Buildings { get; } = new List<Building>();
        public List<BuildItem> BuildQueue { get; } = new List<BuildItem>();

        /// <summary>
        /// Commodities a dwelling does not stock (Gold, Production) give 0.
        /// </summary>
        public int GetCommodityAmount(CommodityType type)
        {
            switch (type)
            {
                case CommodityType.Food: return Food;
                case CommodityType.Wood: return Wood;
                case CommodityType.Ore: return Ore;
                case CommodityType.Tools: return Tools;
                case CommodityType.Fur: return Fur;
                case CommodityType.Sugar: return Sugar;
                case CommodityType.Tobacco: return Tobacco;
                case CommodityType.Cigars: return Cigars;
                case CommodityType.Rum: return Rum;
                case CommodityType.CastIron: return CastIron;
                default: return 0;
            }
        }

        /// <summary>
        /// Upkeep per turn: food for every colonist except the one working the dwelling's own
        /// centre tile, who does not consume food.
        /// </summary>
        public Dictionary<CommodityType, int> GetConsumption()
        {
            int eaters = Colonists.Count(c => c.AssignedTile != (X, Y));
            return new Dictionary<CommodityType, int> { { CommodityType.Food, eaters * FoodPerColonist } };
        }

        /// <summary>
        /// Null while the stock covers the upkeep; otherwise "No Food" for an empty stock and
        /// "Low Food" for one that falls short.
        /// </summary>
        public string GetShortageMessage(CommodityType type)
        {
            GetConsumption().TryGetValue(type, out int upkeep);
            int stock = GetCommodityAmount(type);
            if (upkeep <= stock)
                return null;
            return (stock == 0 ? "No " : "Low ") + type;
        }

        /// <summary>
        /// True when a staffed manufacturing building makes this commodity.
        /// </summary>
        public bool HasWorkersForOutput(CommodityType type)
        {
            return Buildings.Any(b =>
            {
                var effect = BuildingEffectsCatalog.GetEffect(b.Type);
                return effect.Category == BuildingCategory.Manufacturing
                    && effect.OutputCommodity == type
                    && b.Workers.Count > 0;
            });
        }
    }
}
