/*
 * Wraps one BuildItem for a build queue list and passes its type, remaining cost and progress
 * straight through, raising no change notifications of its own.
 */
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.DwellingPanel
{
    public class BuildQueueItemViewModel : ViewModelBase
    {
        private BuildItem _model;

        public BuildQueueItemViewModel(BuildItem model)
        {
            _model = model;
        }

        public BuildItem Model => _model;

        public BuildItemType Type => _model.Type;
        public int RemainingCost => _model.RemainingCost;
        public int Progress => _model.Progress;
    }
}
