using System.Windows;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    /// <summary>
    /// One worker place drawn over a building's picture, at Bounds in the picture's pixels.
    /// </summary>
    public sealed class DwellingBuildingSlotViewModel : ViewModelBase
    {
        public DwellingBuildingSlotViewModel(BuildingType kind, int slotIndex, Rect bounds)
        {
            Kind = kind;
            SlotIndex = slotIndex;
            Bounds = bounds;
        }

        public BuildingType Kind { get; }
        public int SlotIndex { get; }
        public Rect Bounds { get; }

        private ColonistViewModel _occupant;

        /// <summary>
        /// The colonist shown in this place, or null.
        /// </summary>
        public ColonistViewModel Occupant
        {
            get => _occupant;
            set
            {
                if (_occupant != value)
                {
                    _occupant = value;
                    OnPropertyChanged(nameof(Occupant));
                }
            }
        }
    }
}
