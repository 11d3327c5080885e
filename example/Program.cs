// Starts the game on the stand-ins: loads intro, then runs one command a line from standard input.
using System;

public static class Program
{
	public static void Main()
	{
		Host host = new Host(Console.Out) { realTime = true };
		host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!host.Execute(line)) break;
	}
}
