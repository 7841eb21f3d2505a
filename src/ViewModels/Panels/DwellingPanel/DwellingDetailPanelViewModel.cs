/*
 * Drives the detail panel of one dwelling by turning the Dwelling model into bindable collections.
 * These cover the dwelling's own map cell and its eight neighbours, the resource, manufacturing
 * and housing buildings, the labor pool, the build queue and a sorted list of commodity figures.
 * The constructor builds them in a fixed order, because colonists are placed into tile slots that
 * InitializeTileJobSlots must create first. MoveColonist, reached through MoveColonistCommand with
 * a source found by FindSourceTileForColonist, moves a colonist between tiles and buildings. It
 * then refreshes the map around the dwelling and the commodity list. RefreshDwelling refills the
 * colonist, building and queue lists in place.
 */
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.DwellingPanel;
using ColonizationGame.ViewModels.Panels.Common;
using ColonizationGame.ViewModels.Panels.MapPanel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    public sealed class ColonistTileAssignment
    {
        public ColonistViewModel Colonist { get; set; }
        public DwellingJobSlotViewModel Slot { get; set; }
    }

    public sealed class ColonistBuildingAssignment
    {
        public ColonistViewModel Colonist { get; set; }
        public DwellingBuildingSlotViewModel Slot { get; set; }
    }

    /// <summary>
    /// Detail panel for one dwelling. The constructor fills every collection once; later refreshes
    /// refill or recalculate these same instances.
    /// </summary>
    public sealed class DwellingDetailPanelViewModel : ViewModelBase, IPanelViewModel
    {
        private Dwelling _model;
        /// <summary>
        /// Supplies the map that CreateSlot reads tiles from.
        /// </summary>
        private GameState _state;
        private GameEngineService _engine;
        private PanelController _ui;
        /// <summary>
        /// Used after a move to redraw the dwelling's cell and its neighbours.
        /// </summary>
        private MapPanelViewModel _map;

        public string Title => "Dwelling: " + _model.Name;
        public Dwelling Model => _model;

        public ObservableCollection<CommodityEntryViewModel> CommodityEntries { get; private set; }

        /// <summary>
        /// Only CommodityEntries is created here; every other collection stays null on this path.
        /// </summary>
        public DwellingDetailPanelViewModel()
        {
            CommodityEntries = new ObservableCollection<CommodityEntryViewModel>();
        }

        public DwellingDetailPanelViewModel(
            Dwelling model,
            GameState state,
            GameEngineService engine,
            PanelController ui, MapPanelViewModel map)
        {
            // In the XAML designer there are no real models, so placeholder data is built and the
            // arguments are ignored.
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                InitializeDesignerData();
                return;
            }

            _model = model;
            _state = state;
            _engine = engine;
            _ui = ui;
            _map = map;

            // Collections must exist before anything adds to them, and InitializeColonists
            // searches TileJobSlots, which InitializeTileJobSlots fills.
            InitializeCollections();
            InitializeResourceTiles();
            InitializeTileJobSlots();
            InitializeBuildings();
            InitializeColonists();
            InitializeBuildQueue();
            UpdateCommodityEntries();
        }

        /// <summary>
        /// Creates every collection in one place so both the runtime and designer paths bind to
        /// non-null lists; RefreshDwelling clears these instances rather than calling this again.
        /// </summary>
        private void InitializeCollections()
        {
            CommodityEntries = new ObservableCollection<CommodityEntryViewModel>();

            TileJobSlots = new ObservableCollection<DwellingJobSlotViewModel>();
            BuildingSlots = new ObservableCollection<DwellingBuildingSlotViewModel>();
            HousingSlots = new ObservableCollection<DwellingBuildingSlotViewModel>();
            LaborPoolSlots = new ObservableCollection<ColonistViewModel>();

            ResourceBuildings = new ObservableCollection<BuildingViewModel>();
            ManufacturingBuildings = new ObservableCollection<DwellingBuildingTileViewModel>();
            Homes = new ObservableCollection<DwellingBuildingTileViewModel>();

            BuildQueue = new ObservableCollection<BuildQueueItemViewModel>();

            TopTileJobs = new ObservableCollection<DwellingJobSlotViewModel>();
            BottomTileJobs = new ObservableCollection<DwellingJobSlotViewModel>();
            LeftTileJobs = new ObservableCollection<DwellingJobSlotViewModel>();
            RightTileJobs = new ObservableCollection<DwellingJobSlotViewModel>();
            CenterTileJobs = new ObservableCollection<DwellingJobSlotViewModel>();

            ResourceTiles = new ObservableCollection<ResourceTileViewModel>();

            TopTileViews = new ObservableCollection<JobTileViewModel>();
            BottomTileViews = new ObservableCollection<JobTileViewModel>();
            LeftTileViews = new ObservableCollection<JobTileViewModel>();
            RightTileViews = new ObservableCollection<JobTileViewModel>();
            CenterTileViews = new ObservableCollection<JobTileViewModel>();
        }



        /// <summary>
        /// Does nothing outside design mode. The placeholders give three top and three bottom
        /// tiles, one left and one right, matching the row counts InitializeTileJobSlots produces,
        /// plus six resource tiles with the first showing a sawmill.
        /// </summary>
        public void InitializeDesignerData()
        {
            if (!DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
                return;

            // Create empty collections so the designer has something to bind to.
            InitializeCollections();

            // Create some fake job slots so the designer can show the layout.
            TopTileJobs.Add(new DwellingJobSlotViewModel(null));
            TopTileJobs.Add(new DwellingJobSlotViewModel(null));
            TopTileJobs.Add(new DwellingJobSlotViewModel(null));

            BottomTileJobs.Add(new DwellingJobSlotViewModel(null));
            BottomTileJobs.Add(new DwellingJobSlotViewModel(null));
            BottomTileJobs.Add(new DwellingJobSlotViewModel(null));

            LeftTileJobs.Add(new DwellingJobSlotViewModel(null));
            RightTileJobs.Add(new DwellingJobSlotViewModel(null));

            // Create some fake resource tiles so the designer can show the layout.
            ResourceTiles.Add(new ResourceTileViewModel(BuildingType.Sawmill));
            ResourceTiles.Add(new ResourceTileViewModel(null));
            ResourceTiles.Add(new ResourceTileViewModel(null));
            ResourceTiles.Add(new ResourceTileViewModel(null));
            ResourceTiles.Add(new ResourceTileViewModel(null));
            ResourceTiles.Add(new ResourceTileViewModel(null));
        }

        /// <summary>
        /// Adds one tile per resource building in model order, then pads with empty tiles to six;
        /// two resource buildings give two real and four empty tiles, and more than six are all
        /// kept with no padding.
        /// </summary>
        private void InitializeResourceTiles()
        {
            var resourceBuildings = _model.Buildings
               .Where(b => IsResourceBuilding(b.Type));

            foreach (var b in resourceBuildings)
            {
                ResourceTiles.Add(new ResourceTileViewModel(b.Type));
            }

            // Fill remaining slots with null until there are six
            while (ResourceTiles.Count < 6)
            {
                ResourceTiles.Add(new ResourceTileViewModel(null));
            }
        }


        public ObservableCollection<DwellingJobSlotViewModel> TopTileJobs { get; private set; }
        public ObservableCollection<DwellingJobSlotViewModel> BottomTileJobs { get; private set; }
        public ObservableCollection<DwellingJobSlotViewModel> LeftTileJobs { get; private set; }
        public ObservableCollection<DwellingJobSlotViewModel> RightTileJobs { get; private set; }
        public ObservableCollection<DwellingJobSlotViewModel> CenterTileJobs { get; private set; } 



        public ObservableCollection<DwellingJobSlotViewModel> TileJobSlots { get; private set; }
        public ObservableCollection<DwellingBuildingSlotViewModel> BuildingSlots { get; private set; }
        public ObservableCollection<DwellingBuildingSlotViewModel> HousingSlots { get; private set; }

        public ObservableCollection<ColonistViewModel> LaborPoolSlots { get; private set; }

        public ObservableCollection<BuildingViewModel> ResourceBuildings { get; private set; }

        public ObservableCollection<ResourceTileViewModel> ResourceTiles { get; private set; }

        public ObservableCollection<DwellingBuildingTileViewModel> ManufacturingBuildings { get; private set; }

        public ObservableCollection<BuildQueueItemViewModel> BuildQueue { get; private set; }

        public ObservableCollection<DwellingBuildingTileViewModel> Homes { get; private set; }

        public ObservableCollection<JobTileViewModel> TopTileViews { get; private set; }
        public ObservableCollection<JobTileViewModel> BottomTileViews { get; private set; }
        public ObservableCollection<JobTileViewModel> LeftTileViews { get; private set; }
        public ObservableCollection<JobTileViewModel> RightTileViews { get; private set; }
        public ObservableCollection<JobTileViewModel> CenterTileViews { get; private set; }

        /// <summary>
        /// Each read builds a new RelayCommand bound to MoveColonist.
        /// </summary>
        public ICommand MoveColonistCommand => new RelayCommand<MoveColonistRequest>(MoveColonist);

        /// <summary>
        /// The colonist leaves the source before joining the target. A colonist taken from the
        /// labor pool leaves LaborPoolSlots. A target that cannot accept the colonist, such as a
        /// full one or the one it is already in, leaves everything as it was.
        /// </summary>
        private void MoveColonist(MoveColonistRequest req)
        {

            // A missing colonist or target ends the move before anything changes.
            if (req.Colonist == null || req.TargetSlot == null)
                return;
            // Only targets implementing IColonistDropTarget, such as
            // DwellingBuildingTileViewModel, get this check; other target types go straight on to
            // removal.
            if (req.TargetSlot is IColonistDropTarget target && !target.CanAcceptColonist(req.Colonist))
                return;

            // Remove from source
            switch (req.SourceSlot)
            {
                // A source of any other type, including null for a colonist dragged from the labor
                // pool, matches no case and removes nothing here.
                case JobTileViewModel srcTile:
                    srcTile.RemoveColonist(req.Colonist);
                    break;

                case DwellingBuildingTileViewModel srcBld:
                    srcBld.RemoveColonist(req.Colonist);
                    break;
            }
            // Runs for every move; Remove does nothing when the colonist is not in the pool.
            LaborPoolSlots.Remove(req.Colonist);

            // Assign to target
            switch (req.TargetSlot)
            {
                // The tile's coordinates are written to the model so
                // FindJobTileViewModelForColonist and InitializeColonists can later find this
                // colonist by position.
                case JobTileViewModel dstTile:
                    dstTile.TryAssignColonist(req.Colonist);
                    req.Colonist.Model.AssignedTile = dstTile.TileCoordinates;
                    break;

                // Clearing AssignedTile keeps InitializeColonists from putting the colonist into a
                // tile slot, and FindSourceTileForColonist then falls through to the building
                // search.
                case DwellingBuildingTileViewModel dstBld:
                    dstBld.TryAssignColonist(req.Colonist);
                    req.Colonist.Model.AssignedTile = null; // buildings don't use tile coords
                    break;
            }
            // Moving workers changes the dwelling's output, so the map around it and the commodity
            // figures are recomputed.
            _map.RefreshTileAndNeighbors(_model.X, _model.Y);
            RefreshCommodities();


        }

        public void RefreshCommodities()
        {
            UpdateCommodityEntries();
        }

        /// <summary>
        /// Returns a JobTileViewModel or a DwellingBuildingTileViewModel, the two source types
        /// MoveColonist handles, or null for a colonist in neither, such as one in the labor pool.
        /// Tiles are tried first, found by the colonist's AssignedTile coordinates.
        /// </summary>
        public object FindSourceTileForColonist(ColonistViewModel colonist)
        {
            // Check job tiles
            var t = FindJobTileViewModelForColonist(colonist);
            if (t != null)
                return t;

            // Check buildings
            var b = FindBuildingTileViewModelForColonist(colonist);
            if (b != null)
                return b;

            return null;
        }
        /// <summary>
        /// Every colonist in each building's AssignedColonists is compared, by reference.
        /// </summary>
        public DwellingBuildingTileViewModel FindBuildingTileViewModelForColonist(ColonistViewModel colonist)
        {
            // Manufacturing buildings are searched before homes, and the first match wins.
            foreach (var b in ManufacturingBuildings)
            {
                if (b.AssignedColonists.Contains(colonist))
                    return b;
            }

            foreach (var b in Homes)
            {
                if (b.AssignedColonists.Contains(colonist))
                    return b;
            }

            return null;
        }
        public JobTileViewModel FindJobTileViewModelForColonist(ColonistViewModel colonist)
        {
            // A colonist without coordinates cannot be on a tile; building workers and labor-pool
            // colonists take this path.
            if (colonist.Model.AssignedTile == null)
                return null;

            var (assignedX, assignedY) = colonist.Model.AssignedTile.Value;

            // Check the direct row tiles first
            foreach (var tile in TopTileViews)
            {
                // A slot whose Tile is null yields a null that never equals an int, so it never
                // matches.
                if (tile.Slot.Tile?.X == assignedX && tile.Slot.Tile?.Y == assignedY)
                    return tile;
            }
            foreach (var tile in BottomTileViews)
            {
                if (tile.Slot.Tile?.X == assignedX && tile.Slot.Tile?.Y == assignedY)
                    return tile;
            }
            foreach (var tile in LeftTileViews)
            {
                if (tile.Slot.Tile?.X == assignedX && tile.Slot.Tile?.Y == assignedY)
                    return tile;
            }
            foreach (var tile in RightTileViews)
            {
                if (tile.Slot.Tile?.X == assignedX && tile.Slot.Tile?.Y == assignedY)
                    return tile;
            }
            foreach (var tile in CenterTileViews)
            {
                if (tile.Slot.Tile?.X == assignedX && tile.Slot.Tile?.Y == assignedY)
                    return tile;
            }

            return null;
        }



        /// <summary>
        /// Turns an offset from the dwelling into absolute map coordinates; for a dwelling at (10,
        /// 4) the offset (-1, 1) reads the tile at (9, 5).
        /// </summary>
        private DwellingJobSlotViewModel CreateSlot(int dx, int dy)
        {
            int x = _model.X + dx;
            int y = _model.Y + dy;

            var tile = _state.Map[x, y];
            return new DwellingJobSlotViewModel(tile);
        }

        /// <summary>
        /// dy is tested before dx, so the corner offsets land in the top or bottom row: top and
        /// bottom each get three slots, left and right one each, and the centre one.
        /// </summary>
        private void PlaceSlot(DwellingJobSlotViewModel slot, int dx, int dy)
        {
            if (dy == -1) TopTileJobs.Add(slot);
            else if (dy == 1) BottomTileJobs.Add(slot);
            else if (dx == -1) LeftTileJobs.Add(slot);
            else if (dx == 1) RightTileJobs.Add(slot);
            else CenterTileJobs.Add(slot);
        }

        /// <summary>
        /// Routes the wrapper by the same rules as PlaceSlot so each row's view list lines up with
        /// its slot list, and gives the slot a back-reference to its wrapper.
        /// </summary>
        private void WrapSlot(DwellingJobSlotViewModel slot, int dx, int dy)
        {
            // Wrap in JobTileViewModel
            var tileVM = new JobTileViewModel(slot, _engine, _model);
            slot.ParentTileView = tileVM;


            if (dx == 0 && dy == 0)
            {
                tileVM.IsCenterTile = true;
            }

            if (dy == -1) TopTileViews.Add(tileVM);
            else if (dy == 1) BottomTileViews.Add(tileVM);
            else if (dx == -1) LeftTileViews.Add(tileVM);
            else if (dx == 1) RightTileViews.Add(tileVM);
            else CenterTileViews.Add(tileVM);
        }

        /// <summary>
        /// Visits the nine offsets row by row, left to right, which sets the order of each row's
        /// slots and views.
        /// </summary>
        private void InitializeTileJobSlots()
        {
            var offsets = new[]
            {
                // Top row
                (-1, -1), (0, -1), (1, -1),

                // Middle row
                (-1, 0),  // left tile
                (0, 0),   // CENTER TILE
                (1, 0),   // right tile

                // Bottom row
                (-1, 1), (0, 1), (1, 1)
            };

            foreach (var (dx, dy) in offsets)
            {
                var slot = CreateSlot(dx, dy);

                // -------------------------
                // AUTO-SPAWN COLONIST HERE
                // -------------------------
                if (dx == 0 && dy == 0)
                {
                    // Tile is dereferenced here, so the dwelling's own cell must exist on the map.
                    var centerPos = (slot.Tile.X, slot.Tile.Y);

                    // Check if this dwelling already has a worker on the centre tile
                    bool hasPawnOnCenter = _model.Colonists.Any(c =>
                        c.AssignedTile == centerPos);

                    // When no colonist of the dwelling is assigned to the centre cell, one is
                    // created and placed there, so after this step the model always has a centre
                    // colonist.
                    if (!hasPawnOnCenter)
                    {
                        var colonistModel = new Colonist(ColonistType.Colonist);
                        colonistModel.AssignedTile = centerPos;

                        var vm = new ColonistViewModel(colonistModel);

                        slot.AssignColonist(vm);
                        // Because the new colonist joins the model's colonists before
                        // InitializeColonists runs, that later step also sees it and matches it to
                        // the centre slot by its coordinates.
                        _model.Colonists.Add(colonistModel);
                    }
                }
                // -------------------------

                PlaceSlot(slot, dx, dy);
                WrapSlot(slot, dx, dy);
                TileJobSlots.Add(slot);
            }
        }

        /// <summary>
        /// Each building is sorted first by type, then by level: the six resource types go to
        /// ResourceBuildings as plain BuildingViewModels, Home-level ones to Homes, and all others
        /// to ManufacturingBuildings.
        /// </summary>
        private void InitializeBuildings()
        {
            var largest = DwellingFiguresViewModel.GetColonistImageSize("pack://application:,,,/Images/Dwellings/colGeneral.png");

            foreach (var buildingModel in _model.Buildings)
            {
                var bvm = new BuildingViewModel(buildingModel);
                var dtvm = new DwellingBuildingTileViewModel(bvm, _engine);

                if (IsResourceBuilding(buildingModel.Type))
                    ResourceBuildings.Add(bvm);
                else if (buildingModel.Level == BuildingLevel.Home)
                    Homes.Add(dtvm);
                else
                    ManufacturingBuildings.Add(dtvm);
            }


            // Fill remaining Housing slots with null-managed slots until there are six
            while (Homes.Count < 6)
            {
                // Padding tiles have no building, so their capacity is zero and CanAcceptColonist
                // rejects every drop on them. Homes are padded to six and manufacturing to four;
                // real buildings beyond those counts are kept, not trimmed.
                Homes.Add(new DwellingBuildingTileViewModel(null, _engine));
            }

            // Fill remaining Manufacturing slots with null-managed slots until there are four
            while (ManufacturingBuildings.Count < 4)
            {
                ManufacturingBuildings.Add(new DwellingBuildingTileViewModel(null, _engine));
            }
        }

        /// <summary>
        /// A colonist with an AssignedTile joins the slot with those coordinates, or appears
        /// nowhere when no slot matches. One without it joins LaborPoolSlots, unless it is one of
        /// the Workers of the dwelling's buildings.
        /// </summary>
        public void InitializeColonists()
        {
            // Builds a fresh ColonistViewModel per model colonist on every call, so after
            // RefreshDwelling the lists hold new instances and older references no longer match by
            // reference.
            foreach (var c in _model.Colonists)
            {
                var vm = new ColonistViewModel(c);

                // If colonist has an assigned tile, put them into that tile
                if (c.AssignedTile != null)
                {
                    var (ax, ay) = c.AssignedTile.Value;

                    // Find the JobSlotViewModel whose tile matches
                    foreach (var slot in TileJobSlots)
                    {
                        // Only the first slot with matching coordinates receives the colonist.
                        if (slot.Tile != null && slot.Tile.X == ax && slot.Tile.Y == ay)
                        {
                            slot.AssignColonist(vm);
                            break;
                        }
                    }
                }
                else if (!_model.Buildings.Any(b => b.Workers.Contains(c)))
                {
                    LaborPoolSlots.Add(vm);
                }
            }
        }

        /// <summary>
        /// Wraps each queued item in model order.
        /// </summary>
        private void InitializeBuildQueue()
        {
            foreach (var item in _model.BuildQueue)
                BuildQueue.Add(new BuildQueueItemViewModel(item));
        }

        /// <summary>
        /// Key 0 groups every negative NetChange with every entry that has an ErrorMessage, key 1
        /// holds positive entries without one, and key 2 holds unchanged ones; each group is then
        /// ordered by NetChange, highest first. For NetChanges -3, +5, 0 with a message and 0
        /// without, the order is 0 with message, -3, +5, 0 without.
        /// </summary>
        private IEnumerable<CommodityEntryViewModel> SortCommodityEntries(IEnumerable<CommodityEntryViewModel> entries)
        {
            // Sort by: Loss or shortage > Gain > Same, then by net change descending
            return entries
                .OrderBy(e => e.NetChange >= 0 ? (string.IsNullOrEmpty(e.ErrorMessage) ? (e.NetChange > 0 ? 1 : 2) : 0) : 0)
                .ThenByDescending(e => e.NetChange);
        }

        private void UpdateCommodityEntries()
        {
            var prod = _engine.CalculateProduction(_model);

            // The raw commodities pass the dwelling's amount, two production figures and the
            // model's shortage message. Gold is given 0 where the others pass an amount, RawGold +
            // RawTax for both figures, and no message. The four manufactured goods show a shortage
            // only when the dwelling has workers for that output and the production result lists
            // one for it.
            var entries = new List<CommodityEntryViewModel>
            {
                new CommodityEntryViewModel("Food", _model.Food, prod.NetFood ,prod.RawFood , _model.GetShortageMessage(CommodityType.Food)),
                new CommodityEntryViewModel("Wood", _model.Wood, prod.NetWood , prod.RawWood ,  _model.GetShortageMessage(CommodityType.Wood)),
                new CommodityEntryViewModel("Ore", _model.Ore,  prod.NetOre ,  prod.RawOre , _model.GetShortageMessage(CommodityType.Ore)),
                new CommodityEntryViewModel("Fur", _model.Fur,  prod.NetFur ,  prod.RawFur ,  _model.GetShortageMessage(CommodityType.Fur)),
                new CommodityEntryViewModel("Sugar", _model.Sugar,  prod.NetSugar ,  prod.RawSugar ,  _model.GetShortageMessage(CommodityType.Sugar)),
                new CommodityEntryViewModel("Tobacco", _model.Tobacco,  prod.NetTobacco,  prod.RawTobacco ,  _model.GetShortageMessage(CommodityType.Tobacco)),

                // Gold gain this turn = FromResources + tax
                new CommodityEntryViewModel("Gold",0, prod.RawGold + prod.RawTax ,  prod.RawGold + prod.RawTax ,null),

                new CommodityEntryViewModel("Tools",
                    _model.Tools,
                    prod.NetTools ,
                     prod.RawPotentialTools ,     // what this turn *would* produce if you had the input
                     _model.HasWorkersForOutput(CommodityType.Tools)
                        && prod.Shortages.ContainsKey(CommodityType.Tools)
                        ? prod.Shortages[CommodityType.Tools]
                        : null),

                new CommodityEntryViewModel("Cigars",
                    _model.Cigars,
                    prod.RawCigars ,
                    prod.RawPotentialCigars ,
                    _model.HasWorkersForOutput(CommodityType.Cigars)
                        && prod.Shortages.ContainsKey(CommodityType.Cigars)
                        ? prod.Shortages[CommodityType.Cigars]
                        : null),

                new CommodityEntryViewModel("Rum",
                    _model.Rum,
                    prod.RawRum,
                    prod.RawPotentialRum,
                    _model.HasWorkersForOutput(CommodityType.Rum)
                        && prod.Shortages.ContainsKey(CommodityType.Rum)
                        ? prod.Shortages[CommodityType.Rum]
                        : null),

                new CommodityEntryViewModel("Cast Iron",
                    _model.CastIron,
                    prod.NetCastIron ,
                    prod.RawPotentialCastIron ,
                    _model.HasWorkersForOutput(CommodityType.CastIron)
                        && prod.Shortages.ContainsKey(CommodityType.CastIron)
                        ? prod.Shortages[CommodityType.CastIron]
                        : null),
            };

            var sortedEntries = SortCommodityEntries(entries);

            // Cleared and refilled rather than reassigned, because the CommodityEntries setter
            // raises no change notice and bindings hold this instance.
            CommodityEntries.Clear();
            foreach (var entry in sortedEntries)
                CommodityEntries.Add(entry);
        }





        /// <summary>
        /// These six types are treated as resource buildings: they feed ResourceTiles and
        /// ResourceBuildings and are kept out of Homes and ManufacturingBuildings.
        /// </summary>
        private bool IsResourceBuilding(BuildingType type)
        {
            return
                type == BuildingType.Grocery ||
                type == BuildingType.Furrier ||
                type == BuildingType.Smelter ||
                type == BuildingType.Sawmill ||
                type == BuildingType.Barracks ||
                type == BuildingType.Shipyard;
        }

        /// <summary>
        /// The lists these steps add to are cleared first, so each entry appears once.
        /// </summary>
        internal void RefreshDwelling()
        {
            // ResourceTiles, TileJobSlots and the row job and view collections are not cleared, so
            // they keep what the constructor built, and InitializeColonists places colonists into
            // those existing slots.
            LaborPoolSlots.Clear();
            ResourceBuildings.Clear();
            Homes.Clear();
            ManufacturingBuildings.Clear();
            BuildQueue.Clear();

            // Commodities are recalculated first, from the model as it stands, before the lists
            // are refilled.
            RefreshCommodities();
            InitializeColonists();
            InitializeBuildings();
            InitializeBuildQueue();
        }
    }
}
