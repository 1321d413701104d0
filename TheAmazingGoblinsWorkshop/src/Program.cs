namespace TheAmazingGoblinsWorkshop
{
    /// <summary>
    /// Starts the game.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            using (Game1 game = new Game1())
                game.Run();
        }
    }
}
