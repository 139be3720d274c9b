// Stand-in for UnbiasedTime, not the plug-in: a small working replacement written from its caller in src/.
// The local time is read from the clock once and then advanced by a monotonic stopwatch, so changing the
// machine's clock during a run does not move it.
using System;
using System.Diagnostics;

public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();

	private readonly DateTime start = DateTime.Now;
	private readonly Stopwatch sinceStart = Stopwatch.StartNew();

	public DateTime Now()
	{
		return start + sinceStart.Elapsed;
	}
}
