using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Levels
{
    public class EasyLevel1 : Level
    {
        public EasyLevel1(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : 
            base(aPlayer1Data,aPlayer2Data,aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string tName = "Easy Level 1";
            string tImage = @"Backgrounds\cave1";
            uint tType = (uint)LevelStyleType.CLEAR_THE_RUBBLE;
            uint tObjective = (uint)LevelObjectiveType.CLEAR_THE_SCREEN;
            uint tStartingDiamonds = 60;
            uint tStartingMoney = 50;
            uint tRequiredDiamonds = 35;
            uint tTime = 200;
            string packed = "DDDDDDEEEEIIIIIIIGSS";
            uint tDynamiteChances = 15;
            uint tPlatformChances = 15;
            uint tMysteryChances = 25;

            string[] tGridDefinition = new string[]{
                "^....X....^",
                "|.........|",
                "|.........|",
                "|.........|",
                "L==}   {==/",
                "...|.1.|...",
                "...|...|...",
                "...|...|...",
                "...|...|...",
                "...L===/..Q"};

            return new LevelType(tName, tImage, (LevelStyleType)tType, (LevelObjectiveType)tObjective,
                tStartingDiamonds, tStartingMoney, tRequiredDiamonds, tTime,packed, tDynamiteChances
                ,tPlatformChances,tMysteryChances,tGridDefinition);
        }
    }
}
