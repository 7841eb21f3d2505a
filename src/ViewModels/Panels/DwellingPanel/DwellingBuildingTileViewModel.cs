/*
 * Presents one building of a dwelling as a drop target for colonists, pairing a BuildingViewModel
 * and its Building model with a DwellingFiguresViewModel that holds the occupants and slots. The
 * constructor takes the capacity from the building level and four tooltip lines from the engine.
 * With no building, the tooltip lines are empty and the capacity is zero. TryAssignColonist and
 * RemoveColonist change the model first, then the occupant list and the matching slot. They then
 * rebuild the figures and raise change notices for the bound properties.
 */
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.MapPanel;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    public sealed class DwellingBuildingTileViewModel : ViewModelBase, IColonistDropTarget
    {
        private readonly BuildingViewModel _buildingVM;
        private readonly Building _buildingModel;

        private readonly GameEngineService _engine;

        // Other dwelling figures
        public DwellingFiguresViewModel DwellingFiguresVM { get; private set; }


        public string Name => _buildingVM?.Name ?? "";
        public string ImagePath { get; private set; }

        public string TooltipText => Name;

        public string TooltipText2 { get; private set; }
        public string TooltipText3 { get; private set; }
        public string TooltipText4 { get; private set; }
        public string TooltipText5 { get; private set; }

        public int Capacity { get; private set; }
       

        /// <summary>
        /// Reads through the current DwellingFiguresVM, so once RefreshDwellingFigures swaps that
        /// object this returns the new instance's collection, not the old one.
        /// </summary>
        public ObservableCollection<ColonistViewModel> AssignedColonists =>
       DwellingFiguresVM.AssignedColonists;

        // Backwards-compatible single-occupant property
        public ColonistViewModel AssignedColonist =>
            DwellingFiguresVM.AssignedColonists.Count > 0 ? DwellingFiguresVM.AssignedColonists[0] : null;

        public bool HasAssignedColonist => AssignedColonists.Count > 0;

        /// <summary>
        /// Divides the model's worker count by the building level cast to int, the same number used
        /// for Capacity; 2 workers at a level whose value is 3 give "2/3 workers", and a tile with
        /// no building shows "0/0 workers".
        /// </summary>
        public string WorkerSummary =>
        $"{_buildingModel?.Workers.Count ?? 0}/{(_buildingModel != null ? (int)_buildingModel.Level : 0)} workers";

        public DwellingBuildingTileViewModel(BuildingViewModel buildingVM, GameEngineService engine)
        {
            _buildingVM = buildingVM;
            _buildingModel = buildingVM?.Model;

            _engine = engine;

            if (_buildingModel != null)
            {
                // The level's numeric value is the occupant limit that CanAcceptColonist and
                // TryAssignColonist check.
                Capacity = (int)_buildingModel.Level;

                // Use engine for tooltip / effects
                var desc = _engine.GetBuildingEffectDescription(_buildingModel);

                TooltipText2 = desc.Line1;
                TooltipText3 = desc.Line2;
                TooltipText4 = desc.Line3;
                TooltipText5 = desc.Line4;
            }
            else
            {
                // Zero capacity makes an empty tile refuse every colonist, so TryAssignColonist
                // returns before it touches the missing model.
                Capacity = 0;

                TooltipText2 = "";
                TooltipText3 = "";
                TooltipText4 = "";
                TooltipText5 = "";
            }

            DwellingFiguresVM = new DwellingFiguresViewModel(buildingVM);
            ImagePath = DwellingFiguresVM.ImagePath;
        }


        /// <summary>
        /// Refuses a colonist already on this tile and any colonist once the tile is full; with
        /// capacity 3 and three occupants it returns false.
        /// </summary>
        public bool CanAcceptColonist(ColonistViewModel colonist)
        {
            if (AssignedColonists.Contains(colonist))
                return false;

            if (AssignedColonists.Count >= Capacity)
                return false;

            return true;
        }

        public bool TryAssignColonist(ColonistViewModel colonist)
        {
            if (AssignedColonists.Count >= Capacity)
                return false;

            // Update model
            if (!_buildingModel.TryAssignWorker(colonist.Model))
                return false;

            // Reached only after the model accepted the worker, so the view list never gains a
            // colonist the model refused.
            AssignedColonists.Add(colonist);

            // Keep slots in sync
            foreach (var slot in DwellingFiguresVM.Slots)
            {
                // Fills the first empty slot; if every slot is taken the colonist is still listed
                // but shown in no slot.
                if (slot.Occupant == null)
                {
                    slot.Occupant = colonist;
                    break;
                }
            }

            RefreshDwellingFigures();
            NotifyAll();


            return true;
        }

        public void RemoveColonist(ColonistViewModel colonist)
        {
            // The model is updated before the view lists, the same order as the assign path.
            _buildingModel.RemoveWorker(colonist.Model);
            AssignedColonists.Remove(colonist);

            foreach (var slot in DwellingFiguresVM.Slots)
            {
                // Matches by reference, so only this exact view model instance is cleared from its
                // slot.
                if (ReferenceEquals(slot.Occupant, colonist))
                {
                    slot.Occupant = null;
                    break;
                }
            }
            RefreshDwellingFigures();
            NotifyAll();
        }
        /// <summary>
        /// Raises change notices for the bound properties that an assign or remove can affect,
        /// including a "Slots" name passed as a plain string.
        /// </summary>
        private void NotifyAll()
        {
            OnPropertyChanged(nameof(AssignedColonist));
            OnPropertyChanged(nameof(HasAssignedColonist));
            OnPropertyChanged(nameof(AssignedColonists));
            OnPropertyChanged("Slots");
            OnPropertyChanged(nameof(ImagePath));
            OnPropertyChanged(nameof(TooltipText));
            OnPropertyChanged(nameof(TooltipText2));
            OnPropertyChanged(nameof(TooltipText3));
            OnPropertyChanged(nameof(TooltipText4));
            OnPropertyChanged(nameof(TooltipText5));
            OnPropertyChanged(nameof(WorkerSummary));
        }


        /// <summary>
        /// Builds a fresh DwellingFiguresViewModel from the same BuildingViewModel and announces
        /// it, so bindings switch to the new object.
        /// </summary>
        public void RefreshDwellingFigures()
        {
            DwellingFiguresVM = new DwellingFiguresViewModel(_buildingVM);
            OnPropertyChanged(nameof(DwellingFiguresVM));
        }

    }
}
