// Starts the game as the engine would, then reads the host's commands, one a line, and prints what the screen shows after each.
using System;

public static class Program {
	public static void Main () {
		Host.Start();
		Console.WriteLine(Host.Status());
		string line;
		while ((line = Console.ReadLine()) != null) {
			string status = Host.Run(line);
			if (status != null) Console.WriteLine(status);
		}
	}
}
