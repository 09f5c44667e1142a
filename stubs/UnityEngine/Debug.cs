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

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogWarning(string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			LogExceptionLine(exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogExceptionLine(exception);
		}

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				LogError("Assertion failed");
			}
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				LogError("Assertion failed: " + Text(message));
			}
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
		{
		}

		public static bool isDebugBuild
		{
			get { return true; }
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
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}

		public UnityException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
