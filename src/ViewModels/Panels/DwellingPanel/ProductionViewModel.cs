/*
 * Exposes a Production model's five resource amounts and their sum to bindings, reading the model
 * on each access. It raises no change notifications of its own.
 */
using ColonizationGame.Models.Core;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    public sealed class ProductionViewModel : ViewModelBase
    {
        private readonly Production _model;

        public ProductionViewModel(Production model)
        {
            _model = model;
        }

        public int Food => _model.Food;
        public int Wood => _model.Wood;
        public int Ore => _model.Ore;
        public int Tools => _model.Tools;
        public int Fur => _model.Fur;

        public int Total =>
            _model.Food +
            _model.Wood +
            _model.Ore +
            _model.Tools +
            _model.Fur;

        public Production Model => _model;
    }
}
