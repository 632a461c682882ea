namespace EscapeHellPrison2
{
#if WINDOWS || XBOX
    static class Program
    {
    // Entry point to the application.
    static void Main(string[] args)
    {
    using (Game1 game = new Game1()) { game.Run(); }
    }
    }
#endif
}
