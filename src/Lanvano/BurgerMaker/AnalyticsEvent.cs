using System.Collections.Generic;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// A named analytics event with its parameters; a parameter added again takes the new value.
	/// An event made oncePerSession is sent only the first time it is logged.
	/// </summary>
	public class AnalyticsEvent
	{
		public readonly string name;
		public readonly bool   oncePerSession;
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public bool sent;

		public AnalyticsEvent(string name) : this(name, true)
		{
		}

		public AnalyticsEvent(string name, bool oncePerSession)
		{
			this.name = name;
			this.oncePerSession = oncePerSession;
		}

		public void AddParameter(string key, string value)
		{
			parameters[key] = value;
		}
	}
}
