/*
 * checks the state the game reaches on start: its title screen, its menu options in order, music
 * playing, and an empty error log
 */
using Xunit;

namespace RubbleTrouble.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsToItsTitleScreenWithTheTrialMenuAndTheTitleTrack()
        {
            Assert.Equal("TitleScreen: NewGameMenuOption, BuyGameMenuOption, OptionsOption, HighScoreOption, " +
                "InstructionsMenuOption, CreditsOption, QuitOption; music Playing", GameHost.StartedTo);
            Assert.Equal("", GameHost.ErrorLog);
        }
    }
}
