// Stand-in for the Google Analytics V3 plugin (the GoogleAnalyticsV3 component; the game imports the
// namespace Xplorer): a plain stand-in that keeps and prints the hits instead of sending them.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Xplorer
{
	public class AnalyticsHit
	{
		public string m_kind;      // screen, event, transaction or item
		public string[] m_fields;

		public override string ToString()
		{
			return m_kind + ": " + string.Join(" | ", m_fields);
		}
	}
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	// Every hit logged, in order; the ones from m_dispatched on are not dispatched yet.
	public List<Xplorer.AnalyticsHit> m_hits = new List<Xplorer.AnalyticsHit>();
	private int m_dispatched;

	private void hit(string kind, params object[] fields)
	{
		Xplorer.AnalyticsHit logged = new Xplorer.AnalyticsHit {
			m_kind = kind,
			m_fields = Array.ConvertAll(fields, f => Convert.ToString(f, CultureInfo.InvariantCulture))
		};
		m_hits.Add(logged);
		Console.Error.WriteLine("[analytics] " + logged);
	}

	public void LogScreen(string title)
	{
		hit("screen", title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		hit("event", eventCategory, eventAction, eventLabel, value);
	}

	public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
	{
		hit("transaction", transID, affiliation, revenue, tax, shipping, currencyCode);
	}

	public void LogItem(string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
	{
		hit("item", transID, name, sku, category, price, quantity, currencyCode);
	}

	public void DispatchHits()
	{
		Console.Error.WriteLine("[analytics] dispatching " + (m_hits.Count - m_dispatched) + " hits");
		m_dispatched = m_hits.Count;
	}
}
