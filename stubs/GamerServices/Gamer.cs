// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.Gamer, SignedInGamer and
// SignedInGamerCollection, which MonoGame does not have. There is no Xbox LIVE sign-in here:
// nobody is ever signed in, so SignedInGamers[aPlayerIndex] is null for every player.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        private static SignedInGamerCollection sSignedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return sSignedInGamers; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get; private set; }
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// Never filled, unlike XNA's, so every player gives null.
        /// </summary>
        private Dictionary<PlayerIndex, SignedInGamer> iGamers = new Dictionary<PlayerIndex, SignedInGamer>();

        /// <summary>
        /// The gamer signed in on that controller, or null
        /// </summary>
        public SignedInGamer this[PlayerIndex aPlayerIndex]
        {
            get
            {
                SignedInGamer lGamer;
                iGamers.TryGetValue(aPlayerIndex, out lGamer);
                return lGamer;
            }
        }
    }
}
