using System.Windows;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Panels.MapPanel;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    /// <summary>
    /// A worker place of one kind of building in the dwelling panel, at Bounds in the picture's
    /// pixels.
    /// </summary>
    public sealed class DwellingBuildingSlotViewModel : BuildingSlotViewModel
    {
        public DwellingBuildingSlotViewModel(BuildingType kind, int slotIndex, Rect bounds)
            : base(slotIndex, bounds)
        {
            Kind = kind;
        }

        public BuildingType Kind { get; }
    }
}
