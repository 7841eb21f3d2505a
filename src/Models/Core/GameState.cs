/*
 * Holds all the mutable state of one game: the 15 by 40 tile map, the dwellings, the Europe state,
 * gold, wagon and ship counts, both sides' troop tallies and the turn counter. Other classes read
 * and change it through its public setters. ProductionCalculator reads Map and TAX_PER_COLONIST,
 * and TransferCalculator changes wagon use and writes to Log. EndGameCheck asks VictoryCondition
 * about the human side and keeps the last result for display.
 */
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using System.Collections.Generic;
using ColonizationGame.Models.Europe;

namespace ColonizationGame.Models.Core
{
    public sealed class GameState
    {
        /// <summary>
        /// Map is indexed [x, y], so x runs 0 to 14 and y runs 0 to 39. ProductionCalculator
        /// bounds-checks assigned tiles against these two constants.
        /// </summary>
        public const int MapWidth = 15;
        public const int MapHeight = 40;
        public enum Side {GREEN, WHITE, BLACK, PURPLE, OTHER, UNKNOWN }

        /// <summary>
        /// Flat tax each colonist adds per turn, so a dwelling with 3 colonists yields 3 × 13 = 39.
        /// </summary>
        public const int TAX_PER_COLONIST = 13;
        public const string SCEN_TUTORIAL = "Tutorial";
        public const string SCEN_NORMAL = "Normal Game";
        public const string PackImagesPath = "pack://application:,,,/images";

        public Tile[,] Map { get; }
        public List<Dwelling> Dwellings { get; }
        public EuropeState Europe { get; }
        public List<VictoryCondition> VictoryConditions { get; internal set; }

        public int Gold { get; set; }

        public int WagonsTotal { get; set; }
        public int WagonsUsed { get; set; }

        public int ShipsTotal { get; set; }
        public int ShipsUsed { get; set; }

        public int ImmigrantsPurchased { get; set; }

        public int Militia { get; set; }
        public int Infantry { get; set; }
        public int Cavalry { get; set; }
        public int Cannons { get; set; }

        public int EnemyMilitia { get; set; }
        public int EnemyInfantry{ get; set; }
        public int EnemyCavalry { get; set; }
        public int EnemyCannons { get; set; }

        public int TurnNumber { get; set; }   // 1 = starting year
        /// <summary>
        /// With TurnNumber starting at 1, the first year shown is 1601.
        /// </summary>
        public int Year => 1600 + TurnNumber;

        /// <summary>
        /// The human always plays WHITE, and EndGameCheck tests victory only for this side.
        /// </summary>
        public Side HumanSide => Side.WHITE;

        public GameLog Log { get; }

        public VictoryCondition.GameEndType LastEndType { get; private set; }

        /// <summary>
        /// Null until EndGameCheck first succeeds. A failed check leaves both this and LastEndType
        /// at their previous values.
        /// </summary>
        public List<string> LastEndReasonLines { get; private set; }

        #region CTOR

        public GameState()
        {
            // VictoryConditions is not assigned here and stays null until it is set from within
            // the assembly. The troop counts start at zero by default.
            Map = new Tile[MapWidth, MapHeight];
            Dwellings = new List<Dwelling>();
            Log = new GameLog();
            Europe = new EuropeState();

            Gold = 0;

            WagonsTotal = 0;
            WagonsUsed = 0;

            ShipsTotal = 0;
            ShipsUsed = 0;

            TurnNumber = 1;
        }



        #endregion CTOR


        /// <summary>
        /// Maps a side to its lowercase key. UNKNOWN and any value outside the named cases give
        /// "unknown".
        /// </summary>
        public static string GetPlayerKeyFromSideValue(Side aSide)
        { switch (aSide)
            {
                case Side.GREEN:
                    return "green";
                case Side.WHITE:
                    return "white";
                case Side.BLACK:
                    return "black";
                case Side.PURPLE:
                    return "purple";
                case Side.OTHER:
                    return "other";
                default:
                    return "unknown";
            } 
        }



        #region VICTORY

        /// <summary>
        /// Returns true, and records the end type and reason lines, only when
        /// VictoryCondition.TryGetVictory reports a result for the human side.
        /// </summary>
        public bool EndGameCheck()
        {
            if (VictoryCondition.TryGetVictory(this, HumanSide, out var type, out var reasonLines))
            {
                LastEndType = type;
                LastEndReasonLines = reasonLines;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Each major, moderate or minor grade, whether OR or AND, ends the game as a win, and
        /// OR_LOSS ends it as a defeat. Any other value returns false with a null reason, but the
        /// progress messages are still passed back.
        /// </summary>
        public bool IsGameEnding(Side aSide, out VictoryCondition.GameEndType  aEndType, out List<string> mesgL, out string reason)
        {
            aEndType = VictoryCondition.GetResultProgress(this, aSide, out mesgL);
            switch (aEndType)
            {
                case VictoryCondition.GameEndType.OR_MAJOR:
                case VictoryCondition.GameEndType.AND_MAJOR:
                    reason = aSide.ToString() + " is decisively Victorious!";
                    return true;

                case VictoryCondition.GameEndType.OR_MODERATE:
                case VictoryCondition.GameEndType.AND_MODERATE:
                    reason = aSide.ToString() + " is moderately Victorious.";
                    return true;

                case VictoryCondition.GameEndType.OR_MINOR:
                case VictoryCondition.GameEndType.AND_MINOR:
                    reason = aSide.ToString() + " is minorly Victorious.";
                    return true;

                case VictoryCondition.GameEndType.OR_LOSS:
                    reason = aSide.ToString() + " is Defeated!";
                    return true;

                default:
                    reason = null;
                    return false;
            }
        }
        #endregion

    }
}
