/*
 * Turns one map Tile into display values for the map and dwelling panels. RecomputeCache derives
 * the terrain name, colour, description and shortened dwelling name. For a tile with a dwelling,
 * it also derives eight job slots, one per surrounding tile, each showing the dwelling's colonist
 * assigned there. The game state supplies neighbour terrain through its Map array, and the parent
 * map view model supplies the shared select command. The Terrain and Visibility setters write to
 * the model first and then recompute.
 */
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.MapPanel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    /// <summary>
    /// View model for one map tile. Display values are computed once into the cached fields, and
    /// bindings see new values only after Refresh, RefreshDwelling or a setter recomputes them.
    /// </summary>
    public sealed class TileViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only to read neighbouring tiles' terrain when building job slots.
        /// </summary>
        private readonly GameState _state;

        private string _cachedTerrainName;
        private Brush _cachedBackgroundColor;
        private string _cachedDescription;
        private string _cachedDwellingNameShort;
        private IEnumerable<JobSlotViewModel> _cachedJobSlots;
        private bool _cachedHasDwelling;
        private bool _cachedIsUnknown;
        private bool _cachedIsImproved;


        public Tile Model { get; }
        public MapPanelViewModel ParentMapViewModel { get; }

        public string ImprovementMarker => IsImproved ? "+" : "";
        public string UnitName => string.Empty;
        public string TerrainName => _cachedTerrainName;
        public Brush BackgroundColor => _cachedBackgroundColor;
        public string Description => _cachedDescription;
        public string DwellingNameShort => _cachedDwellingNameShort;
        public bool HasDwelling => _cachedHasDwelling;
        public bool IsUnknown => _cachedIsUnknown;
        public bool IsImproved => _cachedIsImproved;
        public IEnumerable<JobSlotViewModel> JobSlots => _cachedJobSlots;

        public TileViewModel(Tile model, GameState state, MapPanelViewModel parent)
        {
            Model = model;
            _state = state;
            ParentMapViewModel = parent;

            RecomputeCache();
        }

        private void RecomputeCache()
        {
            // An unexplored tile hides its contents: its name becomes "?", its colour black, and
            // HasDwelling false even if a dwelling exists.
            _cachedIsUnknown = Model.Visibility == Visibility.Unknown;
            _cachedIsImproved = Model.IsImproved;
            _cachedHasDwelling = !_cachedIsUnknown && Model.Dwelling != null;
            _cachedTerrainName = _cachedIsUnknown ? "?" : Model.Terrain.ToString();

            // Precedence is unexplored, then dwelling, then terrain colour.
            if (_cachedIsUnknown)
            {
                _cachedBackgroundColor = Brushes.Black;
            }
            else if (_cachedHasDwelling)
            {
                _cachedBackgroundColor = Brushes.DarkGray;
            }
            else
            {
                _cachedBackgroundColor = TerrainToBrush(Model.Terrain);
            }

            // This checks the model directly, so an unexplored tile with a dwelling still gets a
            // short name even though HasDwelling is false.
            if (Model.Dwelling == null)
            {
                _cachedDwellingNameShort = "";
            }
            else
            {
                var full = Model.Dwelling.Name;
                // A name of up to six characters is kept whole; a longer one is cut to three plus
                // "...", so "Jamestown" (9) becomes "Jam...".
                _cachedDwellingNameShort = full.Length <= 6 ? full : full.Substring(0, 3) + "...";
            }

            if (_cachedIsUnknown)
            {
                // For example, an unexplored tile at (3, 5) reads "(3, 5): Unexplored", while a
                // known improved woods tile reads "Woods tile (Improved)".
                _cachedDescription = string.Format("({0}, {1}): Unexplored", X, Y);
            }
            else
            {
                string desc = _cachedTerrainName + " tile";
                if (_cachedIsImproved)
                {
                    desc += " (Improved)";
                }

                _cachedDescription = desc;
            }

            if (_cachedHasDwelling)
            {
                // ToList materialises the slots once, so every read of JobSlots returns the same
                // objects until the next recompute.
                _cachedJobSlots = CreateJobSlots().ToList();
            }
            else
            {
                _cachedJobSlots = Enumerable.Empty<JobSlotViewModel>();
            }
        }

        private Brush TerrainToBrush(TerrainType terrain)
        {
            switch (terrain)
            {
                case TerrainType.Field: return Brushes.Goldenrod;
                case TerrainType.Woods: return Brushes.ForestGreen;
                case TerrainType.Thicket: return Brushes.DarkOliveGreen;
                case TerrainType.Water: return Brushes.SteelBlue;
                case TerrainType.Tundra: return Brushes.LightSteelBlue;
                case TerrainType.Swamp: return Brushes.DarkSlateBlue;
                case TerrainType.Hill: return Brushes.SandyBrown;
                case TerrainType.Mountain: return Brushes.Sienna;
                case TerrainType.Desert: return Brushes.Yellow;
                // Pink marks any terrain value not listed above.
                default: return Brushes.Pink;
            }
        }

        /// <summary>
        /// Builds a 3x3 grid around the tile, minus the centre (row 1, col 1), in row-major order.
        /// Row and column run 0 to 2 and map to offsets -1 to +1, so for a tile at (5, 5), slot (0,
        /// 0) covers tile (4, 4).
        /// </summary>
        private IEnumerable<JobSlotViewModel> CreateJobSlots()
        {
            var slots = new List<JobSlotViewModel>();

            int cx = Model.X;
            int cy = Model.Y;

            slots.Add(BuildSlot(0, 0, cx - 1, cy - 1));
            slots.Add(BuildSlot(0, 1, cx, cy - 1));
            slots.Add(BuildSlot(0, 2, cx + 1, cy - 1));
            slots.Add(BuildSlot(1, 0, cx - 1, cy));
            slots.Add(BuildSlot(1, 2, cx + 1, cy));
            slots.Add(BuildSlot(2, 0, cx - 1, cy + 1));
            slots.Add(BuildSlot(2, 1, cx, cy + 1));
            slots.Add(BuildSlot(2, 2, cx + 1, cy + 1));

            return slots;
        }

        private JobSlotViewModel BuildSlot(int row, int col, int tx, int ty)
        {
            // The map is MapWidth columns by MapHeight rows. An off-map neighbour becomes an empty
            // Field slot, so the grid always has eight entries.
            if (tx < 0 || tx >= GameState.MapWidth ||
                ty < 0 || ty >= GameState.MapHeight)
            {
                return new JobSlotViewModel(row, col, null, TerrainType.Field);
            }

            // The map is indexed [x, y].
            var terrain = _state.Map[tx, ty].Terrain;

            Colonist worker = null;
            if (Model.Dwelling != null)
            {
                // The first colonist assigned to this tile fills the slot; any later one assigned
                // to the same tile is not shown.
                foreach (var c in Model.Dwelling.Colonists)
                {
                    if (c.AssignedTile.HasValue)
                    {
                        var t = c.AssignedTile.Value;
                        // Item1 and Item2 are the X and Y of the assigned tile.
                        if (t.Item1 == tx && t.Item2 == ty)
                        {
                            worker = c;
                            break;
                        }
                    }
                }
            }

            return new JobSlotViewModel(row, col, worker, terrain);
        }


        public int X => Model.X;
        public int Y => Model.Y;

        public ICommand SelectTileCommand => ParentMapViewModel.SelectTileCommand;

        public TerrainType Terrain
        {
            get => Model.Terrain;
            // Recomputes all cached values but notifies only the terrain-related properties.
            set
            {
                if (Model.Terrain != value)
                {
                    Model.Terrain = value;
                    RecomputeCache();
                    OnPropertyChanged(nameof(Terrain));
                    OnPropertyChanged(nameof(TerrainName));
                    OnPropertyChanged(nameof(BackgroundColor));
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        public Visibility Visibility
        {
            get => Model.Visibility;
            set
            {
                if (Model.Visibility != value)
                {
                    Model.Visibility = value;
                    OnPropertyChanged(nameof(Visibility));
                    OnPropertyChanged(nameof(IsVisible));
                    // Visibility affects nearly every cached value, so this does a full refresh.
                    Refresh();
                }
            }
        }

        /// <summary>
        /// True only for Known, while IsUnknown is true only for Unknown, so any other visibility
        /// value makes both false.
        /// </summary>
        public bool IsVisible => Model.Visibility == Visibility.Known;

        /// <summary>
        /// Read live from the model rather than cached, and neither refresh method notifies it.
        /// </summary>
        public string DwellingName => Model.Dwelling?.Name ?? "";

        /// <summary>
        /// Recomputes all cached values but notifies only the dwelling-related properties and the
        /// background colour; call Refresh when terrain, visibility or improvement may also have
        /// changed.
        /// </summary>
        public void RefreshDwelling()
        {
            RecomputeCache();
            OnPropertyChanged(nameof(BackgroundColor));
            OnPropertyChanged(nameof(DwellingNameShort));
            OnPropertyChanged(nameof(HasDwelling));
            OnPropertyChanged(nameof(JobSlots));
        }

        /// <summary>
        /// Recomputes and notifies every cached display property.
        /// </summary>
        public void Refresh()
        {
            RecomputeCache();
            OnPropertyChanged(nameof(TerrainName));
            OnPropertyChanged(nameof(BackgroundColor));
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(DwellingNameShort));
            OnPropertyChanged(nameof(HasDwelling));
            OnPropertyChanged(nameof(IsUnknown));
            OnPropertyChanged(nameof(IsImproved));
            OnPropertyChanged(nameof(JobSlots));
        }

        public void oRefresh()
        {
        }
    }
}
