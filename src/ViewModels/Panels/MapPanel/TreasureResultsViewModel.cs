using System.Collections.Generic;
using System.Linq;
using ColonizationGame.Models.Map;

namespace ColonizationGame.ViewModels.Panels.MapPanel
{
    /// <summary>
    /// What exploring a tile found, one line per treasure: the person ("Farmer") or the quantity
    /// and commodity ("50 Gold").
    /// </summary>
    public sealed class TreasureResultsViewModel
    {
        public List<string> Lines { get; }

        public TreasureResultsViewModel(IEnumerable<TileTreasure> treasures)
        {
            Lines = treasures
                .Select(t => t.Type == TreasureType.Commodity ? $"{t.Quantity} {t.Commodity}" : t.Type.ToString())
                .ToList();
        }
    }
}
