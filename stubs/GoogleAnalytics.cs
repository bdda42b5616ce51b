// Stand-in for the analytics plugin, not the plugin: it records each event hit and sends nothing.
using System.Collections.Generic;

public static class GoogleAnalytics
{
	public static class Client
	{
		public static readonly List<string> Hits = new List<string> ();

		public static void SendEventHit (string category, string action, string label, int value, bool nonInteraction)
		{
			Hits.Add (category + " / " + action + " / " + label + " / " + value);
		}
	}
}
