// Stand-in for the Unity engine (UnityEngine.Debug, UnityEngine.UnityException): log lines go to Console.Out.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		// One line "Exception: <type>: <message>" and the first stack line, as the engine logs a
		// script's exception before going on with the frame.
		internal static void LogExceptionLine(Exception e)
		{
			Console.Out.WriteLine("Exception: " + e.GetType().FullName + ": " + e.Message);
			string stack = e.StackTrace;
			if (!string.IsNullOrEmpty(stack))
			{
				string first = stack.Split('\n')[0].TrimEnd('\r');
				Console.Out.WriteLine(first);
			}
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
