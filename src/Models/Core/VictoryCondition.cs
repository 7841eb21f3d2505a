/*
 * Defines a single game goal and scores every goal in GameState.VictoryConditions for one side.
 * Each goal has a kind (VType) that says what is measured, and an outcome group (VResult).
 * GetResultProgress sends each goal to UpdProgress together with the counters and text buffer of
 * that goal's group. It then checks each group as met or not and folds the met groups through
 * UpdOverallSuccess, so the strongest outcome wins; a met loss goal ends scoring first.
 * LoadConditionsFromScenario builds goal lists for named scenarios, and TryGetVictory turns the
 * scored result into a yes/no answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ColonizationGame.Models.Map;

namespace ColonizationGame.Models.Core
{
    /// <summary>
    /// One goal. For the kinds that are scored, Int1 is the target, and VResult decides which
    /// outcome group the goal counts toward.
    /// </summary>
    public class VictoryCondition
    {
        /// <summary>
        /// SQUARESEXPLORED and SURVIVEUNTIL are measured against Int1. DWELLINGS returns at once
        /// without touching any counter. NONE reaches UpdProgress's error branch and counts
        /// nothing.
        /// </summary>
        public enum VictoryType
        {
            DWELLINGS,
            SQUARESEXPLORED,
            SURVIVEUNTIL,
            NONE,
        }
        /// <summary>
        /// An OR group is met when any of its goals is met, an AND group only when all of them are.
        /// NONE means no outcome was reached.
        /// </summary>
        public enum GameEndType
        {
            OR_MAJOR,
            OR_MINOR,
            OR_MODERATE,
            OR_LOSS,
            AND_MINOR,
            AND_MAJOR,
            AND_MODERATE,
            NONE,
        }

        public const int ALL = 999;

        /// <summary>
        /// Builds a goal of kind NONE, which scores nothing, with -1 numbers and empty strings.
        /// VResult still defaults to OR_MAJOR.
        /// </summary>
        public VictoryCondition()
        {
            VType = VictoryType.NONE;
            VResult = GameEndType.OR_MAJOR;
            Int1 = -1;
            Int2 = -1;
            String1 = "";
            String2 = "";
        }

        /// <summary>
        /// Scoring reads only Int1 of the value fields. Int2 and both strings show up only in
        /// ToString.
        /// </summary>
        public VictoryCondition(VictoryType aVType, GameEndType aVResult,
            int aInt1, int aInt2 = -1, String aString1 ="", String aString2 = "")
        {
            VType = aVType;
            VResult = aVResult;
            Int1= aInt1;
            Int2= aInt2;
            String1= aString1;
            String2= aString2;
        }

        public VictoryType VType { get; set; }
        public GameEndType VResult { get; set; }
        /// <summary>
        /// Target count: the number of Known tiles needed for SQUARESEXPLORED, or the turn to reach
        /// for SURVIVEUNTIL.
        /// </summary>
        public int Int1;
        public int Int2;
        public string String1;
        public string String2;

        /// <summary>
        /// The name is matched exactly and is case-sensitive. Any other name gives an empty list
        /// with no goals. "Tutorial" yields one OR_MAJOR goal that is met once 120 tiles are Known.
        /// </summary>
        public static List<VictoryCondition> LoadConditionsFromScenario(string aScenarioName)
        {
            List<VictoryCondition> list = new List<VictoryCondition>();

            switch (aScenarioName)
            {
                case "Tutorial":
                    list.Add(new VictoryCondition(VictoryType.SQUARESEXPLORED,
                        GameEndType.OR_MAJOR, 120));
                    break;
                case "Normal Game":
                    list.Add(new VictoryCondition(VictoryType.DWELLINGS,
                        GameEndType.OR_MAJOR, ALL));
                    break;

            }

            return list;
        }

        /// <summary>
        /// Sorts every goal into its outcome group and counts how many are met. Returns the highest
        /// outcome whose group is met. aResult gets one progress line per group that holds a
        /// measurable goal. Returns NONE when no group is met.
        /// </summary>
        public static GameEndType GetResultProgress(GameState state, GameState.Side aSide,
            out List<String> aResult)
        {
            // Each group keeps a met count and a goal total. These are passed by ref so
            // UpdProgress adds to the pair for the goal's own group.
            aResult = new List<string>();
            GameEndType endgame = GameEndType.NONE;
            int orLossCount = 0;
            int orLossTotal = 0;

            int orMinorCount = 0;
            int orMinorTotal = 0;
            int orModerateCount = 0;
            int orModerateTotal = 0;
            int orMajorCount = 0;
            int orMajorTotal = 0;

            int andMinorCount = 0;
            int andMinorTotal = 0;
            int andModerateCount = 0;
            int andModerateTotal = 0;
            int andMajorCount = 0;
            int andMajorTotal = 0;

            // One buffer per group collects that group's progress phrases, which are joined by
            // AddMessage.
            System.Text.StringBuilder sbOrLoss = new System.Text.StringBuilder();
            System.Text.StringBuilder sbOrMinor = new System.Text.StringBuilder();
            System.Text.StringBuilder sbOrModerate = new System.Text.StringBuilder();
            System.Text.StringBuilder sbOrMajor = new System.Text.StringBuilder();
            System.Text.StringBuilder sbAndMinor = new System.Text.StringBuilder();
            System.Text.StringBuilder sbAndModerate = new System.Text.StringBuilder();
            System.Text.StringBuilder sbAndMajor = new System.Text.StringBuilder();

            foreach (VictoryCondition cond in state.VictoryConditions)
            {
                string errmsg;
                // AND groups pass true, so their phrases are joined with "and"; OR groups pass
                // false and use "or". The errmsg from UpdProgress is not read.
                switch (cond.VResult)
                {
                    case GameEndType.OR_LOSS:
                        cond.UpdProgress(state, aSide, false,
                            ref orLossCount, ref orLossTotal, ref sbOrLoss, out errmsg);
                        break;
                    case GameEndType.OR_MINOR:
                        cond.UpdProgress(state, aSide, false,
                            ref orMinorCount, ref orMinorTotal, ref sbOrMinor, out errmsg);
                        break;
                    case GameEndType.OR_MODERATE:
                        cond.UpdProgress(state, aSide, false,
                            ref orModerateCount, ref orModerateTotal, ref sbOrModerate, out errmsg);
                        break;
                    case GameEndType.OR_MAJOR:
                        cond.UpdProgress(state, aSide, false,
                            ref orMajorCount, ref orMajorTotal, ref sbOrMajor, out errmsg);
                        break;
                    case GameEndType.AND_MINOR:
                        cond.UpdProgress(state, aSide, true,
                            ref andMinorCount, ref andMinorTotal, ref sbAndMinor, out errmsg);
                        break;
                    case GameEndType.AND_MODERATE:
                        cond.UpdProgress(state, aSide, true,
                            ref andModerateCount, ref andModerateTotal, ref sbAndModerate, out errmsg);
                        break;
                    case GameEndType.AND_MAJOR:
                        cond.UpdProgress(state, aSide, true,
                            ref andMajorCount, ref andMajorTotal, ref sbAndMajor, out errmsg);
                        break;
                    // A VResult outside the seven groups, such as NONE, stops scoring at once with
                    // NONE, and aResult stays empty.
                    default:
                        errmsg = "Unknown end type " + cond.VResult;
                        return GameEndType.NONE;
                }
            }

            // A single met loss goal returns OR_LOSS before any progress line is added, so in that
            // case aResult is empty.
            if (orLossCount > 0)
                return VictoryCondition.GameEndType.OR_LOSS;
            // An OR group is met by any one of its goals (count > 0); an AND group only when every
            // goal in it is met (count >= total). Example: two OR_MAJOR goals with one met give a
            // major outcome.
            if (orMajorTotal > 0)
            {
                aResult.Add("Major: " + sbOrMajor?.ToString());
                if (orMajorCount > 0)
                    endgame = UpdOverallSuccess(endgame, GameEndType.OR_MAJOR);
            }
            if (orModerateTotal > 0)
            {
                aResult.Add("Moderate: " + sbOrModerate?.ToString());
                if (orModerateCount > 0)
                    endgame = UpdOverallSuccess(endgame, GameEndType.OR_MODERATE);
            }
            if (orMinorTotal > 0)
            {
                aResult.Add("Minor: " + sbOrMinor?.ToString());
                if (orMinorCount > 0)
                    endgame = UpdOverallSuccess(endgame, GameEndType.OR_MINOR);
            }

            // AND groups feed the same running result as the OR groups before them. For example, a
            // met AND_MAJOR replaces an earlier OR_MODERATE, giving AND_MAJOR.
            if (andMajorTotal > 0)
            {
                aResult.Add("Major: " + sbAndMajor?.ToString());
                if (andMajorCount >= andMajorTotal)
                    endgame = UpdOverallSuccess(endgame, GameEndType.AND_MAJOR);
            }
            if (andModerateTotal > 0)
            {
                aResult.Add("Moderate: " + sbAndModerate?.ToString());
                if (andModerateCount >= andModerateTotal)
                    endgame = UpdOverallSuccess(endgame, GameEndType.AND_MODERATE);
            }
            if (andMinorTotal > 0)
            {
                aResult.Add("Minor: " + sbAndMinor?.ToString());
                if (andMinorCount >= andMinorTotal)
                    endgame = UpdOverallSuccess(endgame, GameEndType.AND_MINOR);
            }

            // The loss progress line is added last, after the lines for all success groups.
            if (orLossTotal > 0)
            {
                aResult.Add("Loss: " + sbOrLoss?.ToString());
                if (orLossCount >= orLossTotal)
                    endgame = UpdOverallSuccess(endgame, GameEndType.OR_LOSS);
            }

            return endgame;
        }

        /// <summary>
        /// Keeps the stronger of the running outcome and a newly met one. NONE takes any new value
        /// and OR_LOSS is never replaced. Minor gives way to moderate or major, moderate gives way
        /// only to major, and major is kept against everything. Example: OR_MINOR then AND_MAJOR
        /// gives AND_MAJOR; AND_MAJOR then OR_MODERATE stays AND_MAJOR.
        /// </summary>
        private static GameEndType UpdOverallSuccess(GameEndType overallSuccess, GameEndType aNewType)
        {
            if (overallSuccess == GameEndType.NONE)
                return aNewType;
            if (overallSuccess == GameEndType.OR_LOSS)
                return overallSuccess;
            if (overallSuccess == GameEndType.OR_MINOR || overallSuccess == GameEndType.AND_MINOR)
            {
                switch (aNewType)
                {
                    case GameEndType.OR_MODERATE:
                    case GameEndType.AND_MODERATE:
                    case GameEndType.OR_MAJOR:
                    case GameEndType.AND_MAJOR:
                        return aNewType;
                    default:    // keep present state
                        return overallSuccess;
                }
            }
            if (overallSuccess == GameEndType.OR_MODERATE || overallSuccess == GameEndType.AND_MODERATE)
            {
                switch (aNewType)
                {
                    case GameEndType.OR_MAJOR:
                    case GameEndType.AND_MAJOR:
                        return aNewType;
                    default:    // keep present state
                        return overallSuccess;
                }
            }


                // Only major outcomes reach here, and they are kept whatever aNewType is.
                return overallSuccess;
        }

        /// <summary>
        /// Scores one goal. Each measured goal adds 1 to total, adds 1 to count when met, and
        /// appends one phrase. DWELLINGS returns true with no changes, so a group holding only
        /// DWELLINGS goals has total 0, adds no line and is never met.
        /// </summary>
        private bool UpdProgress(GameState state, GameState.Side aSide, 
            bool aIsAnd, 
            ref int count, ref int total, ref System.Text.StringBuilder sbProgress, out string errmsg)
        {
            string playerKey = GameState.GetPlayerKeyFromSideValue(aSide);
            errmsg = null;
            List<ColonizationGame.Models.Map.Tile> allExploredSquares;
            switch (this.VType)
            {
                case VictoryType.DWELLINGS:
                    return true;

                case VictoryType.SQUARESEXPLORED:
                    var allSquares = GetAllSquares(state);
                    allExploredSquares = GetAllExploredSquares(state);

                     total++;
                    // Example: 85 Known tiles against Int1 120 appends "Squares explored: 85/120"
                    // and leaves count alone. 120 or more Known tiles counts as met.
                    AddMessage(aIsAnd, sbProgress, "Squares explored: " + allExploredSquares.Count + "/" + this.Int1);
                    if (allExploredSquares.Count >= this.Int1)
                        count++;
                    return true;


                case VictoryType.SURVIVEUNTIL:
                    total++;
                    // Met once state.TurnNumber reaches Int1. With Int1 50, the goal counts from
                    // turn 50 onward.
                    AddMessage(aIsAnd, sbProgress, "Survive Until Turn: " + state.TurnNumber + "/" + this.Int1);
                    if (state.TurnNumber >= this.Int1)
                        count++;
                    return true;


                // Covers NONE. It returns false with a message and leaves the counters unchanged.
                default:
                    errmsg = "Unimplemented VType " + this.VType.ToString();
                    return false;
            }
        }

        /// <summary>
        /// Scans the whole MapWidth x MapHeight grid as Map[r, c]. Null cells are skipped,
        /// and only Known tiles count.
        /// </summary>
        private static List<ColonizationGame.Models.Map.Tile> GetAllExploredSquares(GameState state)
        {
            var allExploredSquares = new List<ColonizationGame.Models.Map.Tile>();
            for (int r = 0; r < GameState.MapWidth; r++)
            {
                for (int c = 0; c < GameState.MapHeight; c++)
                {
                    var tile = state.Map[r, c];
                    if (tile == null) continue;
                    if (tile.Visibility == ColonizationGame.Models.Map.Visibility.Known)
                        allExploredSquares.Add(tile);
                }
            }
            return allExploredSquares;
        }

        /// <summary>
        /// Walks the same grid as GetAllExploredSquares and collects every non-null tile, whatever
        /// its visibility.
        /// </summary>
        private static List<ColonizationGame.Models.Map.Tile> GetAllSquares(GameState state)
        {
            var allSquares = new List<ColonizationGame.Models.Map.Tile>();
            for (int r = 0; r < GameState.MapWidth; r++)
            {
                for (int c = 0; c < GameState.MapHeight; c++)
                {
                    var tile = state.Map[r, c];
                    if (tile != null)
                        allSquares.Add(tile);
                }
            }
            return allSquares;
        }

        /// <summary>
        /// Puts the group's joiner before every phrase except the first. Example: "Squares
        /// explored: 85/120   or   Survive Until Turn: 12/50".
        /// </summary>
        private void AddMessage(bool aIsAnd, System.Text.StringBuilder sbProgress, string aMesg)
        {
            if (sbProgress.Length > 0)
                sbProgress.Append((aIsAnd) ? "   and   " : "   or   ");
            sbProgress.Append(aMesg);
        }

        /// <summary>
        /// Shows VType and the four value fields; VResult is left out.
        /// </summary>
        public override string ToString()
        {
            return "VType=" + VType.ToString() +
                ", Int1=" + Int1.ToString() + ", Int2=" + Int2.ToString() +
                ", String1=" + String1 + ", String2=" + String2; ;
        }

        /// <summary>
        /// True for each of the six success groups. OR_LOSS, NONE and any other value give false.
        /// </summary>
        public static bool IsVictorious(GameEndType endType)
        {
            switch (endType)
            {
                case GameEndType.OR_MINOR: 
                case GameEndType.OR_MODERATE:
                case GameEndType.OR_MAJOR:
                case GameEndType.AND_MINOR:
                case GameEndType.AND_MODERATE:
                case GameEndType.AND_MAJOR:
                    return true;
                case GameEndType.OR_LOSS:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Any result other than NONE returns true, including OR_LOSS, so a true result may still
        /// be a loss. IsVictorious tells the two apart.
        /// </summary>
        public static bool TryGetVictory(
            GameState state,
            GameState.Side side,
            out GameEndType endType,
            out List<string> progressLines)
        {
            endType = GetResultProgress(state, side, out progressLines);
            return endType != GameEndType.NONE;
        }
    }
}
