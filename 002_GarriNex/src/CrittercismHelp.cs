using System;
using Toast.LogNCrash;

/// <summary>
/// The game's crash report helper: a handled exception goes to the crash reporter as an error.
/// </summary>
public static class CrittercismHelp
{
	public static void LogHandledException(Exception ex)
	{
		LogNCrash.SendError("Handled Exception", ex);
	}
}
