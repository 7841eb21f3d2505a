/*
 * Presents one dwelling job slot as a tile in the dwelling panel and acts as the drop target when
 * a colonist is dragged onto it. Every display string is computed on read from the wrapped
 * DwellingJobSlotViewModel, its Tile and the assigned colonist. Production figures come from
 * GameEngineService.CalculateTileOutput, using the tile, the colonist and the dwelling passed to
 * the constructor. TryAssignColonist and RemoveColonist change the slot and then raise
 * notifications for every dependent property, while Refresh raises a smaller set and is the method
 * a slot calls on its ParentTileView. A center tile never gains or loses a colonist through these
 * methods.
 */
using System;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using ColonizationGame.ViewModels.Common;
using System.Windows.Media;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    public sealed class JobTileViewModel : ViewModelBase, IColonistDropTarget
    {
        private readonly DwellingJobSlotViewModel _slot;

        private readonly GameEngineService _engine;
        private readonly Dwelling _dwelling;

        public JobTileViewModel(
            DwellingJobSlotViewModel slot,
            GameEngineService engine,
            Dwelling dwelling)
        {
            _slot = slot;
            _engine = engine;
            _dwelling = dwelling;
        }

        public DwellingJobSlotViewModel Slot => _slot;

        /// <summary>
        /// The row comes from the slot index and the column is fixed at 0, so tiles are placed by
        /// slot index alone.
        /// </summary>
        public int Row => _slot.SlotIndex;
        public int Column => 0;

        // -------------------------
        // Display / logic helpers
        // -------------------------
        public string HeaderText
        {
            get
            {
                // With a colonist, the header names its type and adds a note on the center tile;
                // for example, a Farmer there shows "Farmer (does not consume food)". Without a
                // colonist it shows the terrain name.
                if (HasColonist)
                {
                    if (IsCenterTile)
                        return ColonistTypeText + " (does not consume food)";
                    return ColonistTypeText;
                }

                return Terrain.ToString();
            }
        }

        /// <summary>
        /// Set from outside; when true, CanAcceptColonist, TryAssignColonist and RemoveColonist all
        /// refuse to change the slot.
        /// </summary>
        public bool IsCenterTile { get; set; }

        public string OutputDescription
        {
            get
            {
                // Empty text unless both a colonist and a tile are present; the number comes from
                // the engine, not from the +2 description strings below.
                if (!HasColonist || _slot.Tile == null)
                    return string.Empty;

                var tile = _slot.Tile;
                var colonist = _slot.Colonist?.Model;
                var dwelling = _dwelling;

                int output = _engine.CalculateTileOutput(tile, colonist, dwelling);
                return $"Produces {output} {GetOutputResourceName(tile.Terrain)}";
            }
        }

        public string UnassignedOutputDescription
        {
            get
            {
                if (_slot.Tile == null)
                    return string.Empty;

                var tile = _slot.Tile;
                var d = _dwelling;

                // Passes no colonist, so the figure is what the engine computes for the tile and
                // dwelling alone, shown before anyone is assigned.
                int output = _engine.CalculateTileOutput(
                    tile: tile,
                    colonist: null,
                    dwelling: d);

                return $"Would produce {output} {GetOutputResourceName(tile.Terrain)}";
            }
        }

        public string ExtraInfoDescription
        {
            get
            {
                return $"Terrain: {Terrain}";
            }
        }

        private string GetOutputResourceName(TerrainType terrain)
        {
            return _engine.GetTerrainOutputName(terrain);
        }

        /// <summary>
        /// Provides terrain for this tile.
        /// </summary>
        public TerrainType Terrain
        {
            get
            {
                // Without a tile, the terrain falls back to Field, which then feeds the header,
                // the activity text and the Goldenrod background.
                if (_slot.Tile == null)
                    return TerrainType.Field; // fallback
                return _slot.Tile.Terrain;
            }
        }

        /// <summary>
        /// Provides the currently assigned colonist as a ViewModel.
        /// </summary>
        public ColonistViewModel Colonist => _slot.Colonist;

        /// <summary>
        /// Map coordinates of the tile, if any.
        /// </summary>
        public (int X, int Y)? TileCoordinates
        {
            get
            {
                // Null when there is no tile, so a slot without a tile is not reported as
                // coordinates (0, 0).
                if (_slot?.Tile == null) return null;
                return (_slot.Tile.X, _slot.Tile.Y);
            }
        }

        /// <summary>
        /// Alias for the currently assigned colonist.
        /// </summary>
        public ColonistViewModel AssignedColonist => _slot.Colonist;

        public bool HasAssignedColonist => AssignedColonist != null;
        public int Capacity => 1;   // each tile can have exactly 1 colonist

        /// <summary>
        /// Re-raises the header, colonist, activity and output texts; the icon, type text,
        /// improvement and assignment flags are raised by TryAssignColonist and RemoveColonist
        /// instead.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged(nameof(HeaderText));
            OnPropertyChanged(nameof(ColonistDescription));
            OnPropertyChanged(nameof(ActivityDescription));
            OnPropertyChanged(nameof(OutputDescription));
            OnPropertyChanged(nameof(UnassignedOutputDescription));
        }

        // ============================================================
        // DRAG-AND-DROP SUPPORT (IColonistDropTarget implementation)
        // ============================================================

        public bool CanAcceptColonist(ColonistViewModel colonist)
        {
            // Center tile (home) cannot be assigned because colonists stay at home
            if (IsCenterTile) return false;

            // Cannot accept the same colonist already assigned
            if (AssignedColonist == colonist) return false;

            // Cannot accept while another colonist occupies the tile
            if (AssignedColonist != null) return false;

            return true;
        }

        /// <summary>
        /// Does not call CanAcceptColonist but repeats its occupied and center checks; moving a
        /// colonist onto an occupied tile needs RemoveColonist on that tile first.
        /// </summary>
        public bool TryAssignColonist(ColonistViewModel colonist)
        {
            // If slot already has a colonist, we do not reassign here.
            if (_slot.Colonist != null)
            {
                return false;
            }

            // Check if this tile can accept colonists (e.g. not center tile)
            if (IsCenterTile)
            {
                return false;
            }

            // The slot also calls Refresh through its ParentTileView; the full set of dependent
            // properties is then raised here.
            _slot.AssignColonist(colonist);
            OnPropertyChanged(nameof(AssignedColonist));
            OnPropertyChanged(nameof(HasAssignedColonist));
            OnPropertyChanged(nameof(HasColonist));
            OnPropertyChanged(nameof(ColonistIconPath));
            OnPropertyChanged(nameof(ColonistTypeText));
            OnPropertyChanged(nameof(ColonistDescription));
            OnPropertyChanged(nameof(ImprovementDescription));
            OnPropertyChanged(nameof(ActivityDescription));
            OnPropertyChanged(nameof(OutputDescription));
            OnPropertyChanged(nameof(UnassignedOutputDescription));

            return true;
        }

        public void RemoveColonist(ColonistViewModel colonist)
        {
            if (IsCenterTile) return;

            // Only the colonist currently on the slot is removed; a call with any other colonist
            // does nothing.
            if (_slot.Colonist == colonist)
            {
                _slot.RemoveColonist(colonist);
                OnPropertyChanged(nameof(AssignedColonist));
                OnPropertyChanged(nameof(HasAssignedColonist));
                OnPropertyChanged(nameof(HasColonist));
                OnPropertyChanged(nameof(ColonistIconPath));
                OnPropertyChanged(nameof(ColonistTypeText));
                OnPropertyChanged(nameof(ColonistDescription));
                OnPropertyChanged(nameof(ImprovementDescription));
                OnPropertyChanged(nameof(ActivityDescription));
                OnPropertyChanged(nameof(OutputDescription));
                OnPropertyChanged(nameof(UnassignedOutputDescription));
            }
        }

        // Helpers
        public bool HasColonist => Colonist != null;

        public string ColonistIconPath
        {
            get
            {
                if (HasColonist) return Colonist.IconPath;
                // An empty tile still binds to an image, the fixed empty-slot icon.
                return "pack://application:,,,/Images/Dwellings/empty.png";
            }
        }

        public string ColonistTypeText
        {
            get
            {
                if (!HasColonist) return string.Empty;
                return Colonist.Type.ToString();
            }
        }

        public string ColonistDescription
        {
            get
            {
                if (!HasColonist) return "Unassigned";
                return GetColonistDescription(Colonist.Type);
            }
        }

        public string ImprovementDescription
        {
            get
            {
                if (!HasColonist) return string.Empty;
                return GetImprovementDescription(Colonist.Type, Terrain);
            }
        }

        public string ActivityDescription
        {
            get
            {
                if (!HasColonist) return string.Empty;
                // Prefixes the terrain activity; for example, a colonist on Desert reads
                // "Currently Working Desert".
                return "Currently " + GetColonistActivity(Terrain);
            }
        }

        public Brush BackgroundColor => TerrainToBrush(Terrain);

        // ============================================================
        // HELPERS
        // ============================================================

        private Brush TerrainToBrush(TerrainType terrain)
        {
            // Terrain values not listed here show Pink.
            return terrain switch
            {
                TerrainType.Field => Brushes.Goldenrod,
                TerrainType.Woods => Brushes.ForestGreen,
                TerrainType.Thicket => Brushes.DarkOliveGreen,
                TerrainType.Water => Brushes.SteelBlue,
                TerrainType.Tundra => Brushes.LightSteelBlue,
                TerrainType.Swamp => Brushes.DarkSlateBlue,
                TerrainType.Hill => Brushes.SandyBrown,
                TerrainType.Mountain => Brushes.Sienna,
                TerrainType.Desert => Brushes.Yellow,
                _ => Brushes.Pink
            };
        }

        /// <summary>
        /// Display text only; the output figures shown elsewhere come from the engine, not from
        /// these +2 values.
        /// </summary>
        private string GetColonistDescription(ColonistType type)
        {
            return type switch
            {
                ColonistType.Farmer => "Skilled at growing food (+2)",
                ColonistType.Woodsman => "Skilled at chopping wood (+2)",
                ColonistType.Miner => "Skilled at extracting ore (+2)",
                ColonistType.Fisherman => "Skilled at catching fish (+2)",
                ColonistType.Trapper => "Skilled at collecting fur (+2)",
                ColonistType.Blacksmith => "Skilled at making tools (+2)",
                ColonistType.Carpenter => "Skilled at making production points (+2)",
                _ => "General labor"
            };
        }

        private string GetColonistActivity(TerrainType terrain)
        {
            // Woods and Thicket share one phrase, as do Hill and Mountain; any other terrain falls
            // through to "Working" plus its name.
            return terrain switch
            {
                TerrainType.Field => "tilling the land",
                TerrainType.Water => "fishing",
                TerrainType.Woods or TerrainType.Thicket => "hunting for game",
                TerrainType.Hill or TerrainType.Mountain => "digging for ore",
                _ => "Working " + terrain.ToString()
            };
        }

        private string GetImprovementDescription(ColonistType type, TerrainType terrain)
        {
            // Only three pairings give text: Farmer on Field, Woodsman on Woods, and Miner on Hill
            // or Mountain. Every other combination, including Fisherman on Water, returns an empty
            // string.
            if (type == ColonistType.Farmer && terrain == TerrainType.Field)
                return "+2 food";
            if (type == ColonistType.Woodsman && terrain == TerrainType.Woods)
                return "+2 wood";
            if (type == ColonistType.Miner && (terrain == TerrainType.Hill || terrain == TerrainType.Mountain))
                return "+2 ore";

            return string.Empty;
        }
    }
}
