// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent, which
// MonoGame does not have: a plain game component, as there are no LIVE services to pump here.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game aGame)
            : base(aGame)
        {
        }
    }
}
