namespace Deception
{
    internal static class Program
    {
        /// <summary>
        ///   The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            // Disposing the game releases its graphics device and content once Run returns, so Run
            // must stay inside the using block.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
