using System;
using MathNet.Numerics.Distributions;
using Lokad.Forecasting.Client;


namespace Lokad.SafetyStock
{
	/// <summary>
	/// Collection of formulas related to the safety stock. We could move it to a proper place <c>later</c>.
	/// </summary>
	/// <remarks>
	/// This class is here because Model2 has no math kernel, and we could not put it there.
	/// </remarks>
	public static class SkuFormulas
	{
		private static TimeSpan MaxTimeSpan = new TimeSpan(10000, 0, 0, 0);

		/// <summary>
		/// calculate stock cover (Literature name:Cycle stock)
		/// -> This calculation assumes no safety stock.
		/// -> If we should try to include safety stock in the future,
		/// -> we would be into a recursive formula.
		/// </summary>
		public static TimeSpan GetStockCover(double stockOnHand, TimeValue[] futureDemand)
		{
			if (stockOnHand < 0)
				throw new ArgumentOutOfRangeException("stockOnHand", "StockOnHand cannot be negative.");
			if (futureDemand == null)
				throw new ArgumentNullException("futureDemand");

			if (futureDemand.Length <= 1)
				return MaxTimeSpan;

			if (stockOnHand == 0)
				return TimeSpan.Zero;

			double demand = 0;
			int i;

			for (i = 0; (i < futureDemand.Length && demand < stockOnHand); i++)
			{
				demand += futureDemand[i].Value;
			}
			i--;

			TimeSpan time;

			if (demand <= 0)
			{
				return MaxTimeSpan;
			}
			else if (demand >= stockOnHand)
			{
				//fraction - should be 1 before final demand period and 0 in final demand period
				double fraction = 1 - (demand - stockOnHand) / futureDemand[i].Value;

				//timeSpanOfPeriod
				TimeSpan tsPeriod;
				if (i < (futureDemand.Length - 1))
					tsPeriod = (futureDemand[i + 1].Time - futureDemand[i].Time);
				else
					tsPeriod = (futureDemand[i].Time - futureDemand[i - 1].Time);

				//timeToPeriod
				TimeSpan tsFromStart = futureDemand[i].Time - futureDemand[0].Time;

				time = (tsFromStart) + new TimeSpan((long)(tsPeriod.Ticks * fraction));
			}
			else
			{
				double scale = (stockOnHand / demand) * futureDemand.Length / (futureDemand.Length - 1);
				time = new TimeSpan((long)(((futureDemand[i].Time - futureDemand[0].Time).Ticks) * scale));
			}

			return time;
		}

		/// <summary>
		/// In theory this is the same as adding the necessary additional stock to reach desired service level.
		/// </summary>
		public static double GetReorderPoint(TimeValue[] futureDemand,
			double mape, TimeSpan leadTime, double serviceLevel)
		{
			if (futureDemand == null)
				throw new ArgumentNullException("futureDemand");
			if (futureDemand.Length <= 1)
				throw new ArgumentException("", "futureDemand");
			if (mape < 0 || mape > 1)
				throw new ArgumentOutOfRangeException("mape", "MAPE should be in range zero-one (inclusive).");
			if (serviceLevel < 0 || serviceLevel > 1)
				throw new ArgumentOutOfRangeException("serviceLevel", "Service level should be in range zero-on (inclusive).");

			if (serviceLevel == 0)
				return 0;
			if (serviceLevel == 1)
				return double.PositiveInfinity;
			if (leadTime.Equals(TimeSpan.Zero))
				return 0;

			int i = 0;
			double demand = 0;
			while (i < futureDemand.Length - 1 && futureDemand[i + 1].Time - futureDemand[0].Time <= leadTime)
			{
				demand += futureDemand[i].Value;
				i++;
			}

			TimeSpan tsPeriod;
			if (i < (futureDemand.Length - 1))
				tsPeriod = (futureDemand[i + 1].Time - futureDemand[i].Time);
			else
				tsPeriod = (futureDemand[i].Time - futureDemand[i - 1].Time);

			TimeSpan tsFull = futureDemand[futureDemand.Length - 1].Time - futureDemand[0].Time + tsPeriod;

			if (tsFull < leadTime)
			{
				demand += futureDemand[futureDemand.Length - 1].Value;
				i++;
			}

			double finalDemand;
			double finalSegments;

			if (i < futureDemand.Length)
			{
				//percent of period in leadtime
				TimeSpan tsInPeriod = leadTime - (futureDemand[i].Time - futureDemand[0].Time);
				double pInPeriod = (((double)tsInPeriod.Ticks) / ((double)tsPeriod.Ticks));

				finalDemand = demand + pInPeriod * futureDemand[i].Value;

				//partial period
				finalSegments = i + pInPeriod;
			}
			else
			{
				finalDemand = demand * ((double)leadTime.Ticks) / ((double)tsFull.Ticks);

				//calculate equivalent number of segments to check variability over
				finalSegments = ((double)i) * ((double)leadTime.Ticks) / ((double)tsFull.Ticks);
			}

			if (finalDemand <= 0)
			{
				//zero demand.
				return 0;
			}

			//find number of standard deviations for correct confidence interval
			Normal normalDistribution = new Normal(0, 1);
			double numberStdDeviations = normalDistribution.InverseCumulativeDistribution(serviceLevel);

			//adjust expected demand to account for variability, mape
			double adjustment = mape * finalDemand * numberStdDeviations / (Math.Sqrt(finalSegments));

			return finalDemand + adjustment;
		}
	}
}
