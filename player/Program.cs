// The host example's entry: `dotnet run --project player [-- SCENE|COMPONENT]`, then commands,
// one a line, from standard input (see Host.Run).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Console.Write(Host.Start(args.Length > 0 ? args[0] : "main"));
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Console.Write(Host.Run(line));
	}
}
