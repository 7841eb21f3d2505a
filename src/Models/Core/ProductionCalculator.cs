/*
 * Works out what a dwelling makes in one turn. Each colonist with a valid assigned tile adds that
 * tile's yield to the commodity its terrain maps to, boosted by matching Resource buildings.
 * Manufacturing buildings then turn ore, tobacco and sugar into cast iron, tools, cigars and rum,
 * drawing on stored stock plus this turn's raw output. CalculateProduction drives the whole pass
 * and returns a ProductionResult with raw amounts, potentials, shortage messages and consumption.
 * The other public methods supply display text, and the class keeps no state between calls.
 */
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using System;
using System.Linq;

namespace ColonizationGame.Models.Core
{
    public sealed class ProductionCalculator
    {
        #region Tile Base Output

        /// <summary>
        /// Gives one worker's tile yield, multiplied by every Resource building whose boost
        /// commodity matches the tile's commodity. A null dwelling gives the unboosted yield.
        /// </summary>
        public int CalculateTileOutput(Tile tile, Colonist worker, Dwelling dwelling)
        {
            // Example: a Farmer on Field gives 4 + 2 = 6, and one matching 1.5 multiplier raises
            // it to 9. A second matching building multiplies again and truncates, so 9 × 1.5 =
            // 13.5 becomes 13.
            int baseYield = BaseTerrainYield(tile, worker);

            if (dwelling == null)
                return baseYield;

            foreach (var buildingInstance in dwelling.Buildings)
            {
                BuildingEffect effect =
                    BuildingEffectsCatalog.GetEffect(buildingInstance.Type);

                // Only Resource buildings with a boost commodity take part. The boost applies only
                // when the tile's terrain maps to that same commodity.
                if (effect.Category != BuildingCategory.Resource) continue;
                if (effect.ResourceBoostCommodity == null) continue;

                if (TerrainToCommodity(tile.Terrain) ==
                    effect.ResourceBoostCommodity.Value)
                {
                    baseYield = (int)(baseYield *
                        effect.ResourceBoostMultiplier);
                }
            }

            return baseYield;
        }

        /// <summary>
        /// The base yield is 4 on most terrains and 2 on Thicket and Hill, the matching specialist
        /// adds 2, and terrain without a case gives 0. A null worker gets the base yield, because
        /// the null-conditional comparison never matches a type.
        /// </summary>
        private int BaseTerrainYield(Tile tile, Colonist worker)
        {
            int output = 0;

            switch (tile.Terrain)
            {
                case TerrainType.Field:
                    output = 4;
                    if (worker?.Type == ColonistType.Farmer)
                        output += 2;
                    break;

                case TerrainType.Swamp:
                    output = 4;
                    if (worker?.Type == ColonistType.Farmer)
                        output += 2;
                    break;

                case TerrainType.Desert:
                    output = 4;
                    if (worker?.Type == ColonistType.Miner)
                        output += 2;
                    break;

                case TerrainType.Grassland:
                    output = 4;
                    if (worker?.Type == ColonistType.Farmer)
                        output += 2;
                    break;

                case TerrainType.Water:
                    output = 4;
                    if (worker?.Type == ColonistType.Fisherman)
                        output += 2;
                    break;

                // Wood
                case TerrainType.Woods:
                    output = 4;
                    if (worker?.Type == ColonistType.Woodsman)
                        output += 2;
                    break;

                case TerrainType.Thicket:
                    output = 2;
                    if (worker?.Type == ColonistType.Woodsman)
                        output += 2;
                    break;

                // Ore
                case TerrainType.Mountain:
                    output = 4;
                    if (worker?.Type == ColonistType.Miner)
                        output += 2;
                    break;

                case TerrainType.Hill:
                    output = 2;
                    if (worker?.Type == ColonistType.Miner)
                        output += 2;
                    break;

                // Fur
                case TerrainType.Tundra:
                    output = 4;
                    if (worker?.Type == ColonistType.Trapper)
                        output += 2;
                    break;
            }

            // Negative trait check
            if (worker?.Type == ColonistType.Dreg)
                output = Math.Max(0, output - 1);

            return output;
        }

        /// <summary>
        /// Builds up to four display lines for a building. The level, cast to int, is shown as the
        /// worker capacity.
        /// </summary>
        public BuildingEffectDescription GetBuildingEffectDescription(
    Building building)
        {
            var effect = BuildingEffectsCatalog.GetEffect(building.Type);
            var desc = new BuildingEffectDescription();

            int level = (int)building.Level;

            // Line 1 — always capacity info
            desc.Line1 = $"Houses {level} workers.";

            // RAW BUILDINGS
            if (effect.Category == BuildingCategory.Resource)
            {
                if (effect.ResourceBoostCommodity != null)
                {
                    string outName =
                        GetCommodityDisplayName(effect.ResourceBoostCommodity.Value);

                    // The multiplier becomes a whole percentage, truncated, so 1.5 gives 50%.
                    int percentBonus =
                        (int)((effect.ResourceBoostMultiplier - 1.0) * 100);

                    desc.Line2 =
                        $"Boosts {outName} production by {percentBonus}%.";
                }

                return desc;
            }

            // MANUFACTURING BUILDINGS
            if (effect.Category == BuildingCategory.Manufacturing)
            {
                // Both commodities are read with .Value, so a manufacturing effect with either one
                // null throws InvalidOperationException.
                string inName = GetCommodityDisplayName(effect.InputCommodity.Value);
                string outName = GetCommodityDisplayName(effect.OutputCommodity.Value);

                int baseOutput = effect.PerWorkerBaseOutput;
                int bonusPerLevel = effect.LevelProductionBonusPerWorker;

                // Example: base 3 with a bonus of 1 per level gives 3 + 2 × 1 = 5 per worker at
                // level 3. The Dreg penalty is not taken off here and is only noted on Line4.
                int computedPerWorker =
                    baseOutput + ((level - 1) * bonusPerLevel);

                desc.Line2 =
                    $"Converts {inName} → {outName}.";

                desc.Line3 =
                    $"{computedPerWorker} {outName} per worker.";

                if (building.Workers.Any(w => w.Type == ColonistType.Dreg))
                {
                    desc.Line4 = "Each Dreg has -1 output.";
                }

                return desc;
            }


            // Unknown category fallback
            desc.Line2 = $"{effect.Category} building.";

            // Categories other than Resource and Manufacturing get only a generic second line.
            return desc;
        }

        #endregion

        #region Commodity Names

        /// <summary>
        /// Terrain with no case in TerrainToCommodity falls back to food, so its name is "Food".
        /// </summary>
        public string GetTerrainOutputName(TerrainType terrain)
        {
            var commodity = TerrainToCommodity(terrain);
            return GetCommodityDisplayName(commodity);
        }

        /// <summary>
        /// Any commodity value without a case shows as "Resources".
        /// </summary>
        public string GetCommodityDisplayName(CommodityType commodity)
        {
            switch (commodity)
            {
                case CommodityType.Food:
                    return "Food";

                case CommodityType.Gold:
                    return "Gold";

                case CommodityType.Fur:
                    return "Fur";

                case CommodityType.Wood:
                    return "Wood";

                case CommodityType.Ore:
                    return "Ore";

                case CommodityType.Tools:
                    return "Tools";

                case CommodityType.Production:
                    return "Production";

                case CommodityType.Tobacco:
                    return "Tobacco";

                case CommodityType.Cigars:
                    return "Cigars";

                case CommodityType.Sugar:
                    return "Sugar";

                case CommodityType.Rum:
                    return "Rum";

                case CommodityType.CastIron:
                    return "Cast Iron";

                default:
                    return "Resources";
            }
        }



        #endregion

        #region Dwelling Production

        /// <summary>
        /// Fills a new result in a fixed order: tile yields and tax, then manufacturing, then
        /// shortage messages, then the dwelling's own consumption. The stock counters passed to
        /// manufacturing are locals, so this method does not itself reduce the dwelling's stored
        /// goods.
        /// </summary>
        public ProductionResult CalculateProduction(Dwelling dwelling, GameState state)
        {
            var result = new ProductionResult();

            // Raw production
            result.RawFood = CalculateFood(dwelling, state);
            result.RawFur = CalculateFur(dwelling, state);
            result.RawWood = CalculateWood(dwelling, state);
            result.RawOre = CalculateOre(dwelling, state);
            result.RawSugar = CalculateSugar(dwelling, state);
            result.RawTobacco = CalculateTobacco(dwelling, state);
            result.RawGold = CalculateGold(dwelling, state);
            result.RawTax = CalculateTax(dwelling);

            // Stock available to manufacturing
            int oreStock = dwelling.Ore + result.RawOre;
            int sugarStock = dwelling.Sugar + result.RawSugar;
            int tobaccoStock = dwelling.Tobacco + result.RawTobacco;

            // Order matters because cast iron and tools both take ore, and cast iron goes first.
            // With 5 ore, cast iron potential 4 and tools potential 3, cast iron makes 4 and tools
            // get the remaining 1, which shows "Low Ore".
            CalculateManufactured(dwelling, CommodityType.CastIron, result, ref oreStock, ref tobaccoStock, ref sugarStock);
            CalculateManufactured(dwelling, CommodityType.Tools, result, ref oreStock, ref tobaccoStock, ref sugarStock);
            CalculateManufactured(dwelling, CommodityType.Cigars, result, ref oreStock, ref tobaccoStock, ref sugarStock);
            CalculateManufactured(dwelling, CommodityType.Rum, result, ref oreStock, ref tobaccoStock, ref sugarStock);

            // Ore-based goods get "No Ore" when nothing was made despite working capacity, and
            // "Low Ore" when output fell short only in part.
            if (result.RawTools == 0 && result.RawPotentialTools > 0)
            {
                result.Shortages[CommodityType.Tools] = "No Ore";
            }
            else if (result.RawTools > 0 && result.RawTools < result.RawPotentialTools)
            {
                result.Shortages[CommodityType.Tools] = "Low Ore";
            }

            // Cigars and rum use one message for any shortfall, whether whole or partial.
            if (result.RawCigars < result.RawPotentialCigars)
            {
                result.Shortages[CommodityType.Cigars] = "No Tobacco";
            }
            if (result.RawRum < result.RawPotentialRum)
            {
                result.Shortages[CommodityType.Rum] = "No Sugar";
            }
            if (result.RawCastIron == 0 && result.RawPotentialCastIron > 0)
            {
                result.Shortages[CommodityType.CastIron] = "No Ore";
            }
            else if (result.RawCastIron > 0 && result.RawCastIron < result.RawPotentialCastIron)
            {
                result.Shortages[CommodityType.CastIron] = "Low Ore";
            }

            // Per-commodity consumption aggregation
            var consumption = dwelling.GetConsumption();
            if (consumption.TryGetValue(CommodityType.Food, out int foodCons))
                result.FoodConsumption += foodCons;

            if (consumption.TryGetValue(CommodityType.Wood, out int woodCons))
                result.WoodConsumption += woodCons;

            if (consumption.TryGetValue(CommodityType.Ore, out int oreCons))
                result.OreConsumption += oreCons;

            if (consumption.TryGetValue(CommodityType.Fur, out int furCons))
                result.FurConsumption += furCons;

            if (consumption.TryGetValue(CommodityType.Sugar, out int sugarCons))
                result.SugarConsumption += sugarCons;

            if (consumption.TryGetValue(CommodityType.Tobacco, out int tobaccoCons))
                result.TobaccoConsumption += tobaccoCons;

            if (consumption.TryGetValue(CommodityType.Tools, out int toolsCons))
                result.ToolsConsumption += toolsCons;

            if (consumption.TryGetValue(CommodityType.CastIron, out int castCons))
                result.CastIronConsumption += castCons;

            return result;
        }
        
        /// <summary>
        /// Copies the dwelling's shortage message for one commodity into the result. When the
        /// dwelling returns null, any existing entry is left alone.
        /// </summary>
        private void AddShortage(Dwelling dwelling, CommodityType type, ProductionResult result)
        {
            string msg = dwelling.GetShortageMessage(type);
            if (msg != null)
            {
                result.Shortages[type] = msg;
            }
        }

        /// <summary>
        /// Counts every colonist in the dwelling, whether or not it has a tile, so 4 colonists give
        /// 52.
        /// </summary>
        private int CalculateTax(Dwelling dwelling)
        {
            return dwelling.Colonists.Count * GameState.TAX_PER_COLONIST;
        }

        /// <summary>
        /// These seven wrappers differ only in the commodity passed. Each one sums the yields of
        /// colonists whose tile maps to that commodity.
        /// </summary>
        public int CalculateFood(Dwelling dwelling, GameState state)
            => SumTileOutputs(dwelling, state, CommodityType.Food);

        public int CalculateWood(Dwelling dwelling, GameState state)
            => SumTileOutputs(dwelling, state, CommodityType.Wood);

        public int CalculateOre(Dwelling dwelling, GameState state)
            => SumTileOutputs(dwelling, state, CommodityType.Ore);

        public int CalculateFur(Dwelling dwelling, GameState state)
            => SumTileOutputs(dwelling, state, CommodityType.Fur);

        public int CalculateSugar(Dwelling dwelling, GameState state)
            => SumTileOutputs(dwelling, state, CommodityType.Sugar);

        public int CalculateTobacco(Dwelling dwelling, GameState state)
            => SumTileOutputs(dwelling, state, CommodityType.Tobacco);

        public int CalculateGold(Dwelling dwelling, GameState state)
            => SumTileOutputs(dwelling, state, CommodityType.Gold);
        #endregion

        #region Helpers

        /// <summary>
        /// A colonist with no assignment or an out-of-range tile adds nothing. A colonist counts
        /// only toward the commodity its tile's terrain maps to, and two colonists on the same tile
        /// are each counted in full.
        /// </summary>
        private int SumTileOutputs(Dwelling dwelling, GameState state, CommodityType commodity)
        {
            int total = 0;

            foreach (var colonist in dwelling.Colonists)
            {
                var tile = GetAssignedTile(colonist, state);
                if (tile == null)
                    continue;

                if (TerrainToCommodity(tile.Terrain) == commodity)
                {
                    total += CalculateTileOutput(tile, colonist, dwelling);
                }
            }

            return total;
        }

        /// <summary>
        /// Handles each manufacturing building whose output matches and that has at least one
        /// worker. Ore, tobacco and sugar come from the caller's shared counters, which drop by
        /// what each building uses, so later buildings and later calls see less. Any other input is
        /// read from the dwelling's stock for each building, is not reduced, and adds no
        /// consumption.
        /// </summary>
        public void CalculateManufactured(
                Dwelling dwelling,
                CommodityType output,
                ProductionResult result,
                ref int availableOre,
                ref int availableTobacco,
                ref int availableSugar)
        {
            int totalActual = 0;
            int totalPotential = 0;

            foreach (var building in dwelling.Buildings)
            {
                var effect = BuildingEffectsCatalog.GetEffect(building.Type);

                if (effect.Category != BuildingCategory.Manufacturing)
                    continue;

                // An effect with no output commodity never matches here.
                if (effect.OutputCommodity != output)
                    continue;
                if (building.Workers.Count == 0)
                    continue;
                // Compute potential
                int maxForThisBuilding = ComputeManufacturingPotential(building, effect);
                totalPotential += maxForThisBuilding;

                int availableInput =
                    effect.InputCommodity == CommodityType.Ore ? availableOre :
                    effect.InputCommodity == CommodityType.Tobacco ? availableTobacco :
                    effect.InputCommodity == CommodityType.Sugar ? availableSugar :
                        dwelling.GetCommodityAmount(effect.InputCommodity.Value);

                // A building makes as much as its workers can, up to the input left. For example,
                // potential 7 with 4 ore available makes 4.
                int used = Math.Min(maxForThisBuilding, availableInput);
                totalActual += used;

                if (effect.InputCommodity == CommodityType.Ore)
                {
                    availableOre -= used;
                    result.OreConsumption += used;
                }
                else if (effect.InputCommodity == CommodityType.Tobacco)
                {
                    availableTobacco -= used;
                    result.TobaccoConsumption += used;
                }
                else if (effect.InputCommodity == CommodityType.Sugar)
                {
                    availableSugar -= used;
                    result.SugarConsumption += used;
                }
            }

            // Only these four outputs are stored; for any other commodity the totals are dropped.
            switch (output)
            {
                case CommodityType.Tools:
                    result.RawTools = totalActual;
                    result.RawPotentialTools = totalPotential;
                    break;

                case CommodityType.Cigars:
                    result.RawCigars = totalActual;
                    result.RawPotentialCigars = totalPotential;
                    break;

                case CommodityType.Rum:
                    result.RawRum = totalActual;
                    result.RawPotentialRum = totalPotential;
                    break;

                case CommodityType.CastIron:
                    result.RawCastIron = totalActual;
                    result.RawPotentialCastIron = totalPotential;
                    break;
            }
        }

        /// <summary>
        /// Every worker yields the same per-worker amount, except that a Dreg yields one less,
        /// floored at 0. Example: level 2, base 3 and bonus 1 give 4 per worker, so one other
        /// worker plus a Dreg give 4 + 3 = 7.
        /// </summary>
        private int ComputeManufacturingPotential(
            Building building,
            BuildingEffect effect)
        {
            int level = (int)building.Level;
            int levelBonus = (level - 1) * effect.LevelProductionBonusPerWorker;

            int perWorker =
                effect.PerWorkerBaseOutput
                + levelBonus;

            int total = 0;

            foreach (var colonist in building.Workers)
            {
                int workerOutput = perWorker;

                if (colonist.Type == ColonistType.Dreg)
                    workerOutput = Math.Max(0, workerOutput - 1);

                total += workerOutput;
            }

            return total;
        }

        /// <summary>
        /// Item1 is x and Item2 is y, and both are checked against MapWidth and MapHeight before
        /// indexing. The result can still be null if that map cell was never filled, and callers
        /// skip such tiles.
        /// </summary>
        private Tile GetAssignedTile(
            Colonist colonist,
            GameState state)
        {
            if (!colonist.AssignedTile.HasValue)
                return null;

            int x = colonist.AssignedTile.Value.Item1;
            int y = colonist.AssignedTile.Value.Item2;

            if (x < 0 || x >= GameState.MapWidth)
                return null;

            if (y < 0 || y >= GameState.MapHeight)
                return null;

            return state.Map[x, y];
        }

        /// <summary>
        /// Field and Water both give food, and any terrain without a case also falls back to food.
        /// </summary>
        private CommodityType TerrainToCommodity(TerrainType terrain)
        {
            switch (terrain)
            {
                case TerrainType.Field:
                case TerrainType.Water:
                    return CommodityType.Food;

                case TerrainType.Woods:
                case TerrainType.Thicket:
                    return CommodityType.Wood;

                case TerrainType.Mountain:
                case TerrainType.Hill:
                    return CommodityType.Ore;

                case TerrainType.Swamp:
                    return CommodityType.Sugar;

                case TerrainType.Grassland:
                    return CommodityType.Tobacco;

                case TerrainType.Tundra:
                    return CommodityType.Fur;

                case TerrainType.Desert:
                    return CommodityType.Gold;

                default:
                    return CommodityType.Food;
            }
        }

        #endregion
    }
}
