// Stands in for the EasyAnalytics plug-in (a Google Analytics tracker): no network; it records the
// tracking id it is given and the views it is sent.
using System.Collections.Generic;

public class EasyAnalytics
{
	static EasyAnalytics instance = new EasyAnalytics();
	public static EasyAnalytics Instance { get { return instance; } }

	public string trackingId;
	public List<string> sentViews = new List<string>();

	public void trackerWithTrackingId(string trackingId) { this.trackingId = trackingId; }

	public void sendView(string viewName) { sentViews.Add(viewName); }
}
