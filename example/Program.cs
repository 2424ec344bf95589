// The start: does the engine's part for the game's scripts and reads the player's actions from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.Echo = Console.WriteLine;
        Console.WriteLine(Host.Commands);
        Host.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0) continue;
            try
            {
                Host.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }
}
