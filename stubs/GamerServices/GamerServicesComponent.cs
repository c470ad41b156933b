// Stand-in for XNA's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices), which MonoGame
// does not have: the component that pumped sign-in and marketplace work. There is no service to
// pump here, so it only takes its place among the game's components.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Takes the place of XNA's gamer services pump among a game's components.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
