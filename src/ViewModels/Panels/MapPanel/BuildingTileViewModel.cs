/*
 * Presents one building lot on the map. A null BuildingViewModel gives an empty lot; otherwise the
 * building type sets the tile's capacity, icon size, image and tooltips. For a real building, the
 * constructor sets these properties, lays out one to three worker slots scaled to the icon size,
 * and mirrors the model's Workers into AssignedColonists and the slots, placing each worker in the
 * first free slot. As a drop target, the tile checks for duplicates and free capacity. Assignments
 * and removals are written to the Building model first, then the view model list and slots are
 * updated and the DwellingFiguresViewModel is rebuilt.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.DwellingPanel;

namespace ColonizationGame.ViewModels.Panels.MapPanel
{
    public sealed class BuildingTileViewModel : ViewModelBase, IColonistDropTarget
    {
        /// <summary>
        /// Replaced with a new instance on each refresh rather than updated in place, which is why
        /// the setter raises the change.
        /// </summary>
        private DwellingFiguresViewModel _dwellingFiguresVM;
        public DwellingFiguresViewModel DwellingFiguresVM
        {
            get => _dwellingFiguresVM;
            private set
            {
                _dwellingFiguresVM = value;
                OnPropertyChanged(nameof(DwellingFiguresVM));
            }
        }
        
        private readonly BuildingViewModel _buildingVM;
        private readonly Building _buildingModel;

        public BuildingTileViewModel(BuildingViewModel buildingVM)
        {
            _buildingVM    = buildingVM;
            // The null-conditional leaves _buildingModel null when no building view model is
            // given.
            _buildingModel = buildingVM?.Model;

            AssignedColonists = new ObservableCollection<ColonistViewModel>();
            Slots = new ObservableCollection<BuildingSlotViewModel>();

            // An empty lot gets Capacity 0 and no slots or workers, so CanAcceptColonist and
            // TryAssignColonist both refuse it through their capacity checks (0 >= 0).
            if (_buildingVM == null)
            {
                InitializeEmptyBuildingProperties();
                return;
            }

            // Order matters here: InitializeSlots reads Capacity and the icon size set by
            // InitializeBuildingProperties.
            InitializeBuildingProperties();
            InitializeSlots();
            SyncFromModel();
            RefreshDwellingFigures();
        }
        
        private void InitializeEmptyBuildingProperties()
        {
            Capacity = 0;
            IconWidth = 80;
            IconHeight = 80;
            // A WPF pack URI that points at an image resource inside the application.
            ImagePath = "pack://application:,,,/Images/Dwellings/emptyMfg.png";
            TooltipText = "Empty building lot.";
            TooltipText2 = "New manufacturing building";
            TooltipText3 = "can be placed here.";
        }

        // 1. Type / Name / Core Data
        public BuildingType Type => _buildingVM?.Type ?? BuildingType.Grocery;
        /// <summary>
        /// Like Type, which falls back to Grocery, Name falls back to an empty string when there is
        /// no building.
        /// </summary>
        public string Name       => _buildingVM?.Name ?? "";

        // 2. Visual / Spatial Configuration (how the tile looks / sits)
        public string ImagePath   { get; private set; }      // which PNG this tile uses
        /// <summary>
        /// The three tooltip lines are set once per tile by the initialisers; NotifyAll re-raises
        /// them but nothing here changes them afterwards.
        /// </summary>
        public string TooltipText { get; private set; }      // shown on hover
        public string TooltipText2 { get; private set; }
        public string TooltipText3 { get; private set; }

        // 3. Derived from model (worker occupancy)
        public string  WorkerSummary => $"{AssignedColonists.Count}/{Capacity} workers";

        /// <summary>
        /// Takes the values 0 for an empty lot and 1, 2 or 3 from the building type; the slot
        /// layout follows this number.
        /// </summary>
        public int Capacity { get; private set; }

        /// <summary>
        /// Slot rectangles are fractions of these sizes, so changing an icon size moves and scales
        /// its slots.
        /// </summary>
        public double IconWidth     { get; private set; }  // desired icon width in px
        public double IconHeight    { get; private set; }  // desired icon height in px

        // Transparent background for this building on the map.
        public Brush BackgroundColor => Brushes.Transparent;

        // 4. Models & collections of models (colonists in the building)
        public ObservableCollection<ColonistViewModel> AssignedColonists { get; }

        // Worker slots within the building
        public ObservableCollection<BuildingSlotViewModel> Slots { get; }

        public bool HasAssignedColonist => AssignedColonists.Count > 0;

        /// <summary>
        /// Only the first assigned colonist, or null when none is assigned.
        /// </summary>
        public ColonistViewModel AssignedColonist =>
            AssignedColonists.Count > 0 ? AssignedColonists[0] : null;
        
        private void InitializeBuildingProperties()
        {
            // For example, Foundry gives Capacity 2, a 140 by 140 icon and shop.png. Forge gives 3
            // workers at 150 by 150, and any type not listed falls to default with one worker and
            // the empty-lot image.
            switch (Type)
            {
                case BuildingType.Grocery:
                case BuildingType.Furrier:
                case BuildingType.Smelter:
                case BuildingType.Sawmill:
                case BuildingType.Barracks:
                case BuildingType.Shipyard:
                case BuildingType.CarpenterShop:
                    Capacity = 1;
                    IconWidth = 80;
                    IconHeight = 80;
                    ImagePath = "pack://application:,,,/Images/Dwellings/home.png";
                    TooltipText = Name ?? "";
                    TooltipText2 = "Houses 1 worker.";
                    TooltipText3 = "";
                    break;

                case BuildingType.Foundry:
                case BuildingType.Roller:
                case BuildingType.Distillery:
                    Capacity = 2;
                    IconWidth = 140;
                    IconHeight = 140;
                    ImagePath = "pack://application:,,,/Images/Dwellings/shop.png";
                    TooltipText = Name ?? "";
                    TooltipText2 = "Houses 2 workers.  +1 production per worker.";
                    TooltipText3 = "";
                    break;

                case BuildingType.Forge:
                    Capacity = 3;
                    IconWidth = 150;
                    IconHeight = 150;
                    ImagePath = "pack://application:,,,/Images/Dwellings/factory.png";
                    TooltipText = Name ?? "";
                    TooltipText2 = "Houses 3 workers.  +2 production per worker.";
                    TooltipText3 = "";
                    break;

                default:
                    Capacity = 1;
                    IconWidth = 80;
                    IconHeight = 80;
                    ImagePath = "pack://application:,,,/Images/Dwellings/emptyMfg.png";
                    TooltipText = Name + ": Building.";
                    TooltipText2 = "Unknown specialization";
                    TooltipText3 = "";
                    break;
            }
        }
        
        private void InitializeSlots()
        {
            // Called after Type/Capacity are set
            Slots.Clear();

            // 1) Simple 1-worker buildings (mills, shipyard, etc.)
            if (Capacity == 1)
            {
                // Single slot
                Slots.Add(new BuildingSlotViewModel(
                    index: 0,
                    bounds: new System.Windows.Rect(
                        IconWidth  * 0.25,
                        IconHeight * 0.55,
                        IconWidth  * 0.5,
                        IconHeight * 0.5)));
            }
            // 2) Foundry / Roller / Distillery (shop.png, 2 slots)
            else if (Capacity == 2)
            {
                // With the 140-pixel shop icon, slot 0 is Rect(14, 112, 42, 123.2) from 0.1, 0.8,
                // 0.3 and 0.88 of the size. A single-worker building at 80 pixels instead gets
                // Rect(20, 44, 40, 40).
                Slots.Add(new BuildingSlotViewModel(
                    index: 0,
                    bounds: new System.Windows.Rect(
                        IconWidth  * 0.1, 
                        IconHeight * 0.8,
                        IconWidth  * 0.3,
                        IconHeight * 0.88)));

                // At 140 pixels, this second slot is Rect(92.4, 44.8, 30.8, 50.4).
                Slots.Add(new BuildingSlotViewModel(
                    index: 1,
                    bounds: new System.Windows.Rect(
                        IconWidth  * 0.66,
                        IconHeight * 0.32,
                        IconWidth  * 0.22,
                        IconHeight * 0.36)));
            }
            // 3) Forge (factory.png, 3 slots)
            else if (Capacity == 3)
            {
                // 3 columns
                Slots.Add(new BuildingSlotViewModel(
                    index: 0,
                    bounds: new System.Windows.Rect(
                        IconWidth  * 0.05,
                        IconHeight * 0.25,
                        IconWidth  * 0.30,
                        IconHeight * 0.5)));

                // The Forge's three slots share a width of 0.30 and step across by 0.30 each. At
                // 150 pixels this middle one is Rect(52.5, 37.5, 45, 75).
                Slots.Add(new BuildingSlotViewModel(
                    index: 1,
                    bounds: new System.Windows.Rect(
                        IconWidth  * 0.35,
                        IconHeight * 0.25,
                        IconWidth  * 0.30,
                        IconHeight * 0.5)));

                // At 150 pixels, the right column starts at 97.5. A capacity other than 1, 2 or 3
                // adds no slots.
                Slots.Add(new BuildingSlotViewModel(
                    index: 2,
                    bounds: new System.Windows.Rect(
                        IconWidth  * 0.65,
                        IconHeight * 0.25,
                        IconWidth  * 0.30,
                        IconHeight * 0.5)));
            }
        }
        
        private void SyncFromModel()
        {
            // Rebuild slots from current Building/Capacity
            InitializeSlots();              
            // InitializeSlots has just replaced every slot with an empty one, so earlier occupants
            // are dropped before the workers are placed again below.
            OnPropertyChanged(nameof(Slots));

            // Clearing first makes the sync a full rebuild, so calling it again does not duplicate
            // colonists.
            AssignedColonists.Clear();

            if (_buildingModel != null)
            {
                // Workers are placed in list order, each into the lowest-index free slot. If there
                // are more workers than slots, the extras appear in AssignedColonists with no
                // slot.
                foreach (var col in _buildingModel.Workers)
                {
                    // A new ColonistViewModel is made for each worker on every sync.
                    var colonistVm = new ColonistViewModel(col);
                    AssignedColonists.Add(colonistVm);

                    // Place into first free slot
                    foreach (var slot in Slots)
                    {
                        if (slot.Occupant == null)
                        {
                            slot.Occupant = colonistVm;
                            break;
                        }
                    }
                }
            }

            OnPropertyChanged(nameof(AssignedColonists));
            OnPropertyChanged(nameof(HasAssignedColonist));
            
            RefreshDwellingFigures();
        }
        
        public bool CanAcceptColonist(ColonistViewModel colonist)
        {
            // Don’t accept the same colonist twice
            if (AssignedColonists.Contains(colonist)) return false;

            // Cheap capacity check
            if (AssignedColonists.Count >= Capacity) return false;

            // Reaching here means the colonist is not yet listed and a place is free. For example,
            // one worker with Capacity 2 is accepted, while two workers with Capacity 2 are
            // refused.
            return true;
        }

        public void RefreshDwellingFigures()
        {
            // Rebuilt from the building view model each time instead of being updated, so any
            // reference to the previous figures instance goes stale.
            DwellingFiguresVM = new DwellingFiguresViewModel(_buildingVM);
            OnPropertyChanged(nameof(DwellingFiguresVM));
        }
        
        // --- Drag & drop helpers ---------------------------------------
        
        public bool TryAssignColonist(ColonistViewModel colonist)
        {
            // Unlike CanAcceptColonist, this checks only capacity before asking the model.
            if (AssignedColonists.Count >= Capacity)
                return false;

            // Update the model (Building.Workers and Location)
            var success = _buildingModel.TryAssignWorker(colonist.Model);
            // The model is changed first, so a refusal there leaves AssignedColonists and the
            // slots untouched.
            if (!success)
                return false;

            // Mirror in the VM
            AssignedColonists.Add(colonist);

            // Fill the first free slot
            foreach (var slot in Slots)
            {
                // Same rule as SyncFromModel: the lowest-index empty slot takes the newcomer.
                if (slot.Occupant == null)
                {
                    slot.Occupant = colonist;
                    break;
                }
            }

            // Update centered figures, etc.
            RefreshDwellingFigures();

            // WorkerSummary and the single-colonist properties depend on the list count, so they
            // are re-raised here.
            NotifyAll();
            return true;
        }

        /// <summary>
        /// Updates the model first, then the view model list, then the slot that held this
        /// colonist, then the figures and notifications.
        /// </summary>
        public void RemoveColonist(ColonistViewModel colonist)
        {
            // Update model
            _buildingModel.RemoveWorker(colonist.Model);

            // Remove from VM list
            AssignedColonists.Remove(colonist);

            // Clear any slot that points at this colonist
            foreach (var slot in Slots)
            {
                // Matches by reference, so only the slot holding this exact ColonistViewModel
                // instance is cleared.
                if (ReferenceEquals(slot.Occupant, colonist))
                {
                    slot.Occupant = null;
                    break;
                }
            }

            // Update centered figures, etc.
            RefreshDwellingFigures();

            NotifyAll();
        }
        
        private void NotifyAll()
        {
            // Raises every property that bindings may read after an assignment or removal. Slots
            // and AssignedColonists are raised even though their instances stay the same.
            OnPropertyChanged(nameof(AssignedColonist));
            OnPropertyChanged(nameof(HasAssignedColonist));
            OnPropertyChanged(nameof(AssignedColonists));
            OnPropertyChanged(nameof(Slots));
            OnPropertyChanged(nameof(ImagePath));
            OnPropertyChanged(nameof(TooltipText));
            OnPropertyChanged(nameof(TooltipText2));
            OnPropertyChanged(nameof(TooltipText3));
            OnPropertyChanged(nameof(WorkerSummary));
        }
    }
}
