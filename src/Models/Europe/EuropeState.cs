/*
 * Keeps Europe's waiting immigrants and fixed market prices, which the engine reads when
 * recruiting, buying and selling.
 */
using System.Collections.Generic;

namespace ColonizationGame.Models.Europe
{
    /// <summary>
    /// Europe: the immigrants waiting to sail and the market's prices.
    /// </summary>
    public sealed class EuropeState
    {
        public List<ImmigrantOption> AvailableImmigrants { get; } = new List<ImmigrantOption>();

        /// <summary>
        /// Lookups index this dictionary directly, so each good traded or listed in the Trade panel
        /// needs an entry here.
        /// </summary>
        public Dictionary<TradeGood, int> Prices { get; } = new Dictionary<TradeGood, int>
        {
            { TradeGood.Food, 2 },
            { TradeGood.Wood, 2 },
            { TradeGood.Ore, 3 },
            { TradeGood.Tools, 6 },
            { TradeGood.Fur, 4 },
        };

        public void RemoveImmigrant(ImmigrantOption immigrant)
        {
            AvailableImmigrants.Remove(immigrant);
        }
    }
}
