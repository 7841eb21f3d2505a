/*
 * Holds window-level state. There is no game until StartNewGameCommand runs; after that, Game
 * holds one GameViewModel built around a freshly started GameEngineService. IsGameActive and State
 * are derived from Game. When the engine raises GameEnded, a modal VictoryStatusWindow shows a
 * title chosen from the end type together with the state's reason lines, and Game is cleared once
 * the dialog closes.
 */
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Europe;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.EuropePanel;
using ColonizationGame.Views;

namespace ColonizationGame.ViewModels
{
    public sealed class MainWindowViewModel : ViewModelBase
    {
        private GameViewModel _game;

        public GameViewModel Game
        {
            get => _game;
            // IsGameActive is derived from Game, so the setter raises it alongside Game.
            private set
            {
                _game = value;
                OnPropertyChanged(nameof(Game));
                OnPropertyChanged(nameof(IsGameActive));
            }
        }
        public bool IsGameActive => Game != null;
        
        public GameState State => Game?.State;

        public RelayCommand<object> StartNewGameCommand { get; }

        public MainWindowViewModel()
        {
            StartNewGameCommand = new RelayCommand<object>(_ => StartNewGame());
        }
        
        private void StartNewGame()
        {
            var engine = new GameEngineService();
            // The engine must be started before the GameViewModel is built, because that
            // constructor reads the engine's state for dwellings, Europe and the rest.
            engine.StartNewGame();

            var vm = new GameViewModel(engine.State, engine);
            Game = vm;

            // The handler reads through Game instead of the local engine, so it uses whichever
            // GameViewModel is current when the event fires.
            engine.GameEnded += () =>
            {
                var endType = Game.State.LastEndType;
                var reasons = Game.State.LastEndReasonLines;
                var title = FormatVictoryTitle(endType);

                var window = new VictoryStatusWindow(title, reasons)
                {
                    Owner = System.Windows.Application.Current.MainWindow
                };
                // ShowDialog blocks until the window closes, so Game is cleared only after the
                // player dismisses the result.
                window.ShowDialog();

                Game = null;
                OnPropertyChanged(nameof(IsGameActive));
            };
            
            // Victory conditions are loaded by scenario name and assigned after the view model and
            // end handler are in place.
            Game.State.VictoryConditions =
                VictoryCondition.LoadConditionsFromScenario("Tutorial");
        }
        
        private string FormatVictoryTitle(VictoryCondition.GameEndType endType)
        {
            // Each OR_ and AND_ pair maps to the same title. For example, AND_MODERATE gives
            // "Moderate Victory!". Only OR_LOSS maps to "Defeat!", and any value not listed falls
            // through to "Game Over".
            switch (endType)
            {
                case VictoryCondition.GameEndType.OR_MAJOR:
                case VictoryCondition.GameEndType.AND_MAJOR:
                    return "Major Victory!";
                case VictoryCondition.GameEndType.OR_MODERATE:
                case VictoryCondition.GameEndType.AND_MODERATE:
                    return "Moderate Victory!";
                case VictoryCondition.GameEndType.OR_MINOR:
                case VictoryCondition.GameEndType.AND_MINOR:
                    return "Minor Victory!";
                case VictoryCondition.GameEndType.OR_LOSS:
                    return "Defeat!";
                default:
                    return "Game Over";
            }
        }
    }
}
