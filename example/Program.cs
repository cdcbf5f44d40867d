using System;
using UnityEngine;

// Does the engine's part: builds the scene, then plays the commands typed on standard input.
Player.Start();
string line;
while (!Application.quitting && (line = Console.ReadLine()) != null)
{
    if (!Player.Command(line))
    {
        Console.WriteLine("not understood: " + line);
    }
    Console.Write(Player.Show());
}
if (Application.quitting)
{
    Console.WriteLine("the app quits");
}
