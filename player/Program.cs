// Starts the game and runs it from the commands typed on standard input, one a line.
using System;
using UnityEngine;

Host.Start();
Console.WriteLine(Host.Status());
string line;
while(!Engine.hasQuit && (line = Console.ReadLine()) != null) {
    Console.WriteLine(Host.Do(line));
}
