using Lokad.Client.Events;

namespace Lokad.Client 
{
	/// <summary> Generator of random client model classes </summary>
	public static class RandClientModels
	{
		/// <summary> Generates a new instance of proxy connection </summary>
		public static ProxyConnection NextProxyConnection()
		{
			// Case 0 gives no credentials, case 1 random credentials and host, any other value
			// fixed credentials.
			switch (Rand.Next(3))
			{
				case 0:
					return new ProxyConnection(string.Empty, string.Empty, "localhost:80");
				case 1:
					return new ProxyConnection(Rand.NextString(5, 10), 
						Rand.NextString(5, 10),
						string.Format("proxy.server{0}.com:{1}",Rand.Next(10), Rand.Next(2000)));
				default:
					return new ProxyConnection("admin", "admin", "proxy.company.com:8080");
			}
		}

		/// <summary>Generates a random event model</summary>
		public static EventModel NextEvent()
		{
			// 60% - chances to get 0 for the uplift
			var uplift = Rand.NextBool(0.6) ? 0 : Rand.Next(100)/10.0;
			// 50% - chance to not to specify the future impact date
			var futureDate = Rand.NextBool(0.5) ? System.DateTime.MinValue : Rand.NextDate(2000, 2100);
			// Tag names come from Rand.Next(1000), so one event can repeat a tag.
			var tags = Range.Array(Rand.Next(1, 5), i => "Tag_" + Rand.Next(1000));

			return new EventModel(Rand.NextDate(1900, 2100), "Event_" + Rand.Next(100), uplift, futureDate, tags);
		}

		public static EventModel[] NextEvents(int lowerBound, int upperBound)
		{
			// The event count is drawn between the two bounds.
			return Range.Array(Rand.Next(lowerBound, upperBound), n => NextEvent());
		}
	}
}
