// The program's start: reads the options, starts the game on the engine stand-in and plays the commands read from
// standard input until the input ends, `quit`, or the game quits.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			HostOptions options;
			try
			{
				options = HostOptions.Parse(args);
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine("usage: dotnet run --project example -- [--platform NAME] [--editor] [--ai] [--data DIR]");
				return 2;
			}

			Runner runner = new Runner();
			runner.Start(options);
			runner.RunAll(Console.In);
			return 0;
		}
	}
}
