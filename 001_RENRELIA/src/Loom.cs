using System;
using System.Threading;

/// <summary>
/// Runs work off the main thread.
/// </summary>
public class Loom
{
	public static Thread RunAsync(Action a)
	{
		Thread t = new Thread(() => a());
		t.IsBackground = true;
		t.Start();
		return t;
	}
}
