namespace FastIntro2012
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Game1 is disposed when Run returns, which happens only after the game window closes.
            using (var game = new Game1())
                game.Run();
        }
    }
}
