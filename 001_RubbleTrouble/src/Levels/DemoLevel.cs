/*
 * Supplies the fixed layout and settings of a demo level: a short, timed clear-the-screen run with
 * no dynamite, bags or pickups. No players are attached, since both player-data arguments to the
 * base constructor are null.
 */
namespace RubbleTrouble.Levels
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using RubbleTrouble.Graphics;
    using SolveLin.ScreenContol;
    using RubbleTrouble.Screens;
    using SolveLin.Graphics;

    internal class DemoLevel : Level
    {
        public DemoLevel(SpriteFont aFont)
            : base(null, null, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string lLevelName = "Demo";
            LevelStyleType lLevelStyle = LevelStyleType.DEMO;
            LevelObjectiveType lLevelObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lSecondsForLevel = 10;
            uint lNumberOfRocks = 100;
            uint lNumberToClear = 0;
            uint lMillisecondDelay = 0;
            string lRandomObjects = "GDRE";
            uint lNumberOfDynamiteSticks = 0;
            uint lNumberOfBags = 0;
            uint lNumberOfPickups = 0;
            // Four rows: the top row is a solid run of X cells and the three below are all '.'
            // characters.
            string[] lLevelData = new string[]{"XXXXXXXXXXXXXXXXXXXXXXX",
                                              ".......................",
                                              ".......................",
                                              "......................."};
            // LevelType takes its values by position, so the order must match the locals above.
            // The second slot, which the other levels fill with a background path, gets null here.
            return new LevelType(  lLevelName,
                                   null,
                                   lLevelStyle,
                                   lLevelObjective,
                                   lSecondsForLevel,
                                   lNumberOfRocks,
                                   lNumberToClear,
                                   lMillisecondDelay,
                                   lRandomObjects,
                                   lNumberOfDynamiteSticks,
                                   lNumberOfBags,
                                   lNumberOfPickups,
                                   lLevelData);
        }
    }
}
