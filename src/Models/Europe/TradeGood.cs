/*
 * Defines a fixed set of named trade goods as shared static instances, plus an array listing them
 * for iteration.
 */
namespace ColonizationGame.Models.Europe
{
    /// <summary>Represents a trade good in Europe's market</summary>
    public sealed class TradeGood
    {
        public string Name { get; }

        public TradeGood(string name)
        {
            Name = name;
        }

        // Predefined trade goods
        public static readonly TradeGood Food = new TradeGood("Food");
        public static readonly TradeGood Wood = new TradeGood("Wood");
        public static readonly TradeGood Ore = new TradeGood("Ore");
        public static readonly TradeGood Tools = new TradeGood("Tools");
        public static readonly TradeGood Fur = new TradeGood("Fur");
        
        /// <summary>
        /// Declared after the five fields it lists because static initializers run in textual
        /// order, so declaring it earlier would fill it with nulls.
        /// </summary>
        public static readonly TradeGood[] AllGoods = { Food, Wood, Ore, Tools, Fur };
    }
}
