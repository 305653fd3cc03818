/*
 * The host's part: builds the scene once, then runs one command a line from standard input
 * until the input ends. ExampleHost holds the commands; the README lists them.
 */
using System;

public static class Program
{
	public static void Main()
	{
		GameScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			ExampleHost.Execute(line, Console.Out);
		}
	}
}
