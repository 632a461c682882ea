/*
 * Builds a centred menu with one entry per difficulty name and a Back entry; picking a name starts
 * a GameplayScreen with that name's array index, so "Easy" passes 0 and "Very Hard" passes 3.
 */
namespace EscapeHellPrison2
{
    /// <summary>
    /// Chooses the difficulty that Enemy.LoadContent reads, 0 to 3 (0 gives the strongest hits),
    /// then loads the first level.
    /// </summary>
    class DifficultyScreen : MenuScreen
    {
        static readonly string[] Difficulties = { "Easy", "Normal", "Hard", "Very Hard" };

        public DifficultyScreen()
            : base("Difficulty")
        {
            CurrentFontPosition = FontPosition.Center;

            for (int i = 0; i < Difficulties.Length; i++)
            {
                // A copy per pass, so each handler keeps its own index instead of sharing the loop
                // variable.
                int difficulty = i;
                MenuEntry entry = new MenuEntry(Difficulties[i], "mainmenu");
                entry.Selected += (sender, e) =>
                    LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new GameplayScreen(difficulty));
                MenuEntries.Add(entry);
            }

            MenuEntry back = new MenuEntry("Back", "mainmenu");
            back.Selected += OnCancel;
            MenuEntries.Add(back);
        }
    }
}
