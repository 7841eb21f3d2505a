/*
 * Holds at most one colonist for one map tile in a dwelling and tells its owning JobTileViewModel
 * to refresh when that changes. The private Colonist setter raises Colonist and IsFilled only when
 * the reference actually changes.
 */
using ColonizationGame.Models.Map;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    public sealed class DwellingJobSlotViewModel : ViewModelBase
    {
        public JobTileViewModel ParentTileView { get; set; }
        private ColonistViewModel _colonist;
        public Tile Tile { get; private set; }
        public int SlotIndex { get; set; }

        public ColonistViewModel Colonist
        {
            get => _colonist;
            private set
            {
                if (!ReferenceEquals(_colonist, value))
                {
                    _colonist = value;
                    OnPropertyChanged(nameof(Colonist));
                    OnPropertyChanged(nameof(IsFilled));
                }
            }
        }

        public bool IsFilled => _colonist != null;

        public DwellingJobSlotViewModel(Tile tile)
        {
            Tile = tile;
            _colonist = null;
        }

        public void AssignColonist(ColonistViewModel colonist)
        {
            // Overwrites any current occupant without checking; JobTileViewModel.TryAssignColonist
            // checks that the slot is empty before calling this.
            Colonist = colonist;
            ParentTileView?.Refresh();
        }

        public void RemoveColonist(ColonistViewModel colonist)
        {
            // Only the colonist currently held can clear the slot; any other reference leaves it
            // unchanged and skips the refresh.
            if (ReferenceEquals(_colonist, colonist))
            {
                Colonist = null;
                ParentTileView?.Refresh();
            }
        }
    }
}
