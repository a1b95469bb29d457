/*
 * Loads scene 0 and then runs every line read from standard input as a Host command, writing out
 * whatever each command returns, until input ends.
 */
using System;

Host.Start(0);
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.Write(Host.Do(line));
}
