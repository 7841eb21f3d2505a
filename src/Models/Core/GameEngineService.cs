using System;
using System.Collections.Generic;
using System.Linq;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Europe;
using ColonizationGame.Models.Map;

namespace ColonizationGame.Models.Core
{
    /// <summary>
    /// Runs the game: starts a new one, ends turns, and carries out the actions the panels ask
    /// for. Production rules live in the ProductionCalculator, transfers and starvation in the
    /// TransferCalculator.
    /// </summary>
    public sealed class GameEngineService
    {
        public const int StartTreasureCount = 20;
        public const int TreasureGold = 50;
        public const int RecruitBasePrice = 100;
        public const int RecruitPriceStep = 20;

        private readonly ProductionCalculator _production = new ProductionCalculator();
        private readonly TransferCalculator _transfer = new TransferCalculator();
        private readonly RandomNameGenerator _names = new RandomNameGenerator();
        private readonly Random _rng = new Random();

        public GameState State { get; private set; }

        /// <summary>
        /// Raised at the end of a turn on which EndGameCheck finds an ending.
        /// </summary>
        public event Action GameEnded;

        #region New game

        /// <summary>
        /// A random map, two dwellings with their Known surroundings, hidden treasures and two
        /// immigrants waiting in Europe. Victory conditions are left for the caller to assign.
        /// </summary>
        public void StartNewGame()
        {
            var state = new GameState
            {
                Gold = 500,
                WagonsTotal = 2,
                ShipsTotal = 1,
            };

            var terrains = (TerrainType[])Enum.GetValues(typeof(TerrainType));
            for (int x = 0; x < GameState.MapWidth; x++)
                for (int y = 0; y < GameState.MapHeight; y++)
                    state.Map[x, y] = new Tile { X = x, Y = y, Terrain = terrains[_rng.Next(terrains.Length)] };

            state.Dwellings.Add(FoundDwelling(state, 4, 5));
            state.Dwellings.Add(FoundDwelling(state, 10, 20));

            for (int placed = 0; placed < StartTreasureCount; )
            {
                var tile = state.Map[_rng.Next(GameState.MapWidth), _rng.Next(GameState.MapHeight)];
                if (tile.Visibility == Visibility.Known)
                    continue;
                tile.Treasures.Add(RandomTreasure());
                placed++;
            }

            for (int i = 0; i < 2; i++)
                state.Europe.AvailableImmigrants.Add(NewImmigrant());

            State = state;
        }

        private Dwelling FoundDwelling(GameState state, int x, int y)
        {
            var dwelling = new Dwelling
            {
                Name = _names.GetDwellingName(),
                X = x,
                Y = y,
                Food = 20,
                Wood = 20,
                Ore = 10,
            };

            var centre = state.Map[x, y];
            centre.Terrain = TerrainType.Field;
            centre.Dwelling = dwelling;
            for (int dx = -1; dx <= 1; dx++)
                for (int dy = -1; dy <= 1; dy++)
                    state.Map[x + dx, y + dy].Visibility = Visibility.Known;

            dwelling.Colonists.Add(new Colonist(ColonistType.Colonist) { Name = _names.GetColonistName(), AssignedTile = (x, y) });
            dwelling.Colonists.Add(new Colonist(ColonistType.Farmer) { Name = _names.GetColonistName(), AssignedTile = (x, y - 1) });
            dwelling.Colonists.Add(new Colonist(ColonistType.Colonist) { Name = _names.GetColonistName() });

            dwelling.Buildings.Add(new Building(BuildingType.Grocery, BuildingLevel.Home));
            dwelling.Buildings.Add(new Building(BuildingType.CarpenterShop, BuildingLevel.Home));
            dwelling.Buildings.Add(new Building(BuildingType.Forge, BuildingLevel.Shop));

            return dwelling;
        }

        private TileTreasure RandomTreasure()
        {
            var types = (TreasureType[])Enum.GetValues(typeof(TreasureType));
            var type = types[_rng.Next(types.Length)];
            if (type == TreasureType.Commodity)
                return new TileTreasure { Type = type, Commodity = CommodityType.Gold, Quantity = TreasureGold };
            return new TileTreasure { Type = type, Quantity = 1 };
        }

        private ImmigrantOption NewImmigrant()
        {
            var types = (ColonistType[])Enum.GetValues(typeof(ColonistType));
            return new ImmigrantOption { Type = types[_rng.Next(types.Length)], Name = _names.GetColonistName() };
        }

        #endregion

        #region Turn

        /// <summary>
        /// Adds each dwelling's net production to its stock and its gold and tax to the treasury,
        /// frees the wagons and ships, advances the turn and checks for the game's end.
        /// </summary>
        public void ProcessTurn(GameState state)
        {
            foreach (var d in state.Dwellings)
            {
                var prod = _production.CalculateProduction(d, state);

                d.Food += prod.NetFood;
                d.Wood += prod.NetWood;
                d.Ore += prod.NetOre;
                d.Fur += prod.NetFur;
                d.Sugar += prod.NetSugar;
                d.Tobacco += prod.NetTobacco;
                d.Tools += prod.NetTools;
                d.CastIron += prod.NetCastIron;
                // Cigars and Rum have no consumption, so their raw output is their net.
                d.Cigars += prod.RawCigars;
                d.Rum += prod.RawRum;

                state.Gold += prod.RawGold + prod.RawTax;

                _transfer.CheckStarvation(d, state);
            }

            state.WagonsUsed = 0;
            state.ShipsUsed = 0;
            state.TurnNumber++;

            if (state.EndGameCheck())
                GameEnded?.Invoke();
        }

        #endregion

        #region Production

        public ProductionResult CalculateProduction(Dwelling dwelling)
            => _production.CalculateProduction(dwelling, State);

        public BuildingEffectDescription GetBuildingEffectDescription(Building building)
            => _production.GetBuildingEffectDescription(building);

        public int CalculateTileOutput(Tile tile, Colonist colonist, Dwelling dwelling)
            => _production.CalculateTileOutput(tile, colonist, dwelling);

        public string GetTerrainOutputName(TerrainType terrain)
            => _production.GetTerrainOutputName(terrain);

        #endregion

        #region Europe

        /// <summary>
        /// The immigrant joins the dwelling working no tile, so it shows in the labor pool. The
        /// caller removes it from Europe.
        /// </summary>
        public void AssignImmigrantToDwelling(GameState state, ImmigrantOption immigrant, Dwelling dwelling)
        {
            dwelling.Colonists.Add(new Colonist(immigrant.Type) { Name = immigrant.Name });
            state.Log.Add($"{immigrant.Name} ({immigrant.Type}) has arrived in {dwelling.Name}.");
        }

        public int GetRecruitPrice(GameState state)
            => RecruitBasePrice + RecruitPriceStep * state.ImmigrantsPurchased;

        /// <summary>
        /// Pays the recruit price for one more immigrant waiting in Europe. Nothing changes
        /// without enough gold.
        /// </summary>
        public bool RecruitImmigrant(GameState state)
        {
            int price = GetRecruitPrice(state);
            if (state.Gold < price)
            {
                state.Log.Add($"Recruit failed: {price} gold needed, {state.Gold} held.");
                return false;
            }

            state.Gold -= price;
            state.ImmigrantsPurchased++;
            var immigrant = NewImmigrant();
            state.Europe.AvailableImmigrants.Add(immigrant);
            state.Log.Add($"Recruited {immigrant.Name} ({immigrant.Type}) for {price} gold.");
            return true;
        }

        /// <summary>
        /// Buys amount of a good at Europe's price into the dwelling's stock.
        /// </summary>
        public bool BuyGood(GameState state, TradeGood good, Dwelling dwelling, int amount)
        {
            int cost = amount * state.Europe.Prices[good];
            if (amount <= 0 || state.Gold < cost)
            {
                state.Log.Add(amount <= 0 ? "Purchase failed: amount must be positive."
                    : $"Purchase failed: {cost} gold needed, {state.Gold} held.");
                return false;
            }

            state.Gold -= cost;
            AddStock(dwelling, good, amount);
            state.Log.Add($"Bought {amount} {good.Name} for {dwelling.Name} at {cost} gold.");
            return true;
        }

        /// <summary>
        /// Sells amount of a good from the dwelling's stock at Europe's price.
        /// </summary>
        public bool SellGood(GameState state, TradeGood good, Dwelling dwelling, int amount)
        {
            int stock = dwelling.GetCommodityAmount(ToCommodity(good));
            if (amount <= 0 || stock < amount)
            {
                state.Log.Add(amount <= 0 ? "Sale failed: amount must be positive."
                    : $"Sale failed: {dwelling.Name} holds only {stock} {good.Name}.");
                return false;
            }

            int income = amount * state.Europe.Prices[good];
            AddStock(dwelling, good, -amount);
            state.Gold += income;
            state.Log.Add($"Sold {amount} {good.Name} from {dwelling.Name} for {income} gold.");
            return true;
        }

        /// <summary>
        /// The market's goods carry the names of the commodities they stand for.
        /// </summary>
        private static CommodityType ToCommodity(TradeGood good)
            => (CommodityType)Enum.Parse(typeof(CommodityType), good.Name);

        private static void AddStock(Dwelling dwelling, TradeGood good, int amount)
        {
            switch (ToCommodity(good))
            {
                case CommodityType.Food: dwelling.Food += amount; break;
                case CommodityType.Wood: dwelling.Wood += amount; break;
                case CommodityType.Ore: dwelling.Ore += amount; break;
                case CommodityType.Tools: dwelling.Tools += amount; break;
                case CommodityType.Fur: dwelling.Fur += amount; break;
            }
        }

        #endregion

        #region Exploration

        /// <summary>
        /// An Unknown tile becomes Known, and its treasures are taken off it, applied and
        /// returned: a person joins the nearest dwelling working no tile, gold goes to the
        /// treasury. A Known tile gives nothing.
        /// </summary>
        public List<TileTreasure> ExploreTile(GameState state, int x, int y)
        {
            var tile = state.Map[x, y];
            var found = new List<TileTreasure>();
            if (tile.Visibility == Visibility.Known)
                return found;

            tile.Visibility = Visibility.Known;
            found.AddRange(tile.Treasures);
            tile.Treasures.Clear();
            state.Log.Add($"Explored ({x}, {y}): {tile.Terrain}.");

            foreach (var treasure in found)
            {
                if (treasure.Type == TreasureType.Commodity)
                {
                    state.Gold += treasure.Quantity;
                    state.Log.Add($"Found {treasure.Quantity} {treasure.Commodity}.");
                    continue;
                }

                var nearest = state.Dwellings
                    .OrderBy(d => Math.Abs(d.X - x) + Math.Abs(d.Y - y))
                    .First();
                var colonist = new Colonist((ColonistType)Enum.Parse(typeof(ColonistType), treasure.Type.ToString()))
                {
                    Name = _names.GetColonistName(),
                };
                nearest.Colonists.Add(colonist);
                state.Log.Add($"Found a {colonist.Type}, who joins {nearest.Name}.");
            }

            return found;
        }

        #endregion
    }
}
