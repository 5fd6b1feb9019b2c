// Starts the game on the stand-in engine and plays it from commands on standard input, one a line.
using System;

Session.Start();
Console.Write(Session.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(Session.Run(line).TrimEnd('\n') + "\n");
}
