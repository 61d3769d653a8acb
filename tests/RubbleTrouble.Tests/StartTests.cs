using System.Linq;
using Microsoft.Xna.Framework.Media;
using RubbleTrouble.Menus;
using RubbleTrouble.Screens;
using Xunit;

namespace RubbleTrouble.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsToItsTitleScreenWithTheTrialMenuAndTheTitleTrack()
        {
            Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is TitleScreen &&
                GameHost.Field<Menu>(GameHost.CurrentScreen, "iMenu").MenuOptions.Count > 0, 300));

            Menu lMenu = GameHost.Invoke(() => GameHost.Field<Menu>(GameHost.CurrentScreen, "iMenu"));
            Assert.Equal(new[] { "NewGameMenuOption", "BuyGameMenuOption", "OptionsOption", "HighScoreOption", "InstructionsMenuOption", "CreditsOption", "QuitOption" },
                lMenu.MenuOptions.Select(o => o.GetType().Name));
            Assert.Equal(MediaState.Playing, GameHost.Invoke(() => MediaPlayer.State));
            Assert.Equal("", GameHost.ErrorLog);
        }
    }
}
