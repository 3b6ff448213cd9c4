// The start: dotnet run --project host -- [Map|Shop1|Shop2|Shop3|Tutorial]
// Reads one command a line from standard input until it ends; the player log goes to standard error.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Map");
        // The first frame builds the scene, the second runs its Starts.
        EngineLoop.Frame();
        EngineLoop.Frame();
        Console.WriteLine(Player.Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Player.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
    }
}
