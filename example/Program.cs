// The console start: plays the engine's part for the game's scripts. It starts on the menu and takes
// typed commands, one a line, until its input ends (see Game.Do and the README).
using System;

public static class Program
{
    public static void Main()
    {
        Game.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Game.Do(line);
        }
    }
}
