/*
 * Carries a colonist and the source and target slots of a move; all three are fixed at
 * construction, and slots are typed as object so any slot kind fits.
 */
namespace ColonizationGame.ViewModels.Common
{
    public sealed class MoveColonistRequest
    {
        public ColonistViewModel Colonist { get; }
        public object SourceSlot { get; }
        public object TargetSlot { get; }

        public MoveColonistRequest(ColonistViewModel colonist, object sourceSlot, object targetSlot)
        {
            Colonist = colonist;
            SourceSlot = sourceSlot;
            TargetSlot = targetSlot;
        }
    }
}
