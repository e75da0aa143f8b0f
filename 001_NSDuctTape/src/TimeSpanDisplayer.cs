/*
 * Shows on its UILabel, every frame, the signed time between since and until as
 * hours:minutes:seconds.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TimeSpanDisplayer : MonoBehaviour
{
    public DateTime? since;
    public DateTime? until;

    public void Set(DateTime? since, DateTime? until)
    {
        this.since = since;
        this.until = until;
    }

	private void Update ()
	{
        // A missing end counts as now, so leaving since null shows a countdown to until, and
        // leaving until null shows time elapsed since since.
        DateTime sinceDate = since ?? DateTime.Now;
        DateTime untilDate = until ?? DateTime.Now;
        var span = untilDate - sinceDate;
        // Hours come from TotalHours, so they can go past 24, e.g. "26:05:09". A negative span is
        // shown as "-00:01:30".
        GetComponent<UILabel>().text = string.Format("{0}{1:D2}:{2:D2}:{3:D2}", span.Ticks >= 0 ? string.Empty : "-", (int)Math.Abs(span.TotalHours), Math.Abs(span.Minutes), Math.Abs(span.Seconds));
	}
}
