// Stand-in for XNA's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices), which MonoGame
// does not have: the marketplace's answer to whether the game was bought. No purchase can be made
// here, so the game always counts as unpaid.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The marketplace's view of this game.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// True while the game has not been bought, which is always: only a test's own call can
        /// set it false.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;
    }
}
