/*
 * Describes one cell of a job grid as fixed display data: a one-character code for the colonist
 * type and a background colour showing whether that colonist's specialty suits the terrain. Both
 * are computed once in the constructor, and the class raises no change notifications, so a changed
 * assignment needs a new instance.
 */
using System;
using System.Windows.Media;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    public sealed class JobSlotViewModel
    {
        public int Row { get; }
        public int Column { get; }
        public char Letter { get; }
        public Brush Background { get; }

        public Colonist Colonist { get; }
        public TerrainType Terrain { get; }

        public JobSlotViewModel(int row, int column, Colonist colonist, TerrainType terrain)
        {
            Row = row;
            Column = column;
            Colonist = colonist;
            Terrain = terrain;

            // An empty cell gets a blank letter and a transparent background and skips the type
            // and terrain checks.
            if (colonist == null)
            {
                Letter = ' ';
                Background = Brushes.Transparent;
                return;
            }

            // Types not listed, such as Trapper, show '?'; the plain Colonist type uses a
            // lower-case 'c'.
            Letter = colonist.Type switch
            {
                ColonistType.Farmer => 'F',
                ColonistType.Fisherman => 'I',
                ColonistType.Miner => 'M',
                ColonistType.Woodsman => 'W',
                ColonistType.Blacksmith => 'B',
                ColonistType.Carpenter => 'C',
                ColonistType.Colonist => 'c',
                _ => '?'
            };

            // Only Field, Water, Mountain and Woods can match, each with one specialist type;
            // every other terrain yields Gold. Example: a Miner on Mountain gets LightGreen, while
            // a Miner on Hill gets Gold.
            bool matching = terrain switch
            {
                TerrainType.Field => colonist.Type == ColonistType.Farmer,
                TerrainType.Water => colonist.Type == ColonistType.Fisherman,
                TerrainType.Mountain => colonist.Type == ColonistType.Miner,
                TerrainType.Woods => colonist.Type == ColonistType.Woodsman,
                TerrainType.Desert => false,
                TerrainType.Hill => false,
                TerrainType.Swamp => false,
                TerrainType.Thicket => false,
                TerrainType.Tundra => false,
                _ => false
            };

            Background = matching ? Brushes.LightGreen : Brushes.Gold;
        }
    }
}
