using System;
using Lokad.Api;

namespace Lokad.CallCenter
{
	public static class CallFormulas
	{
		/// <summary>
		/// Computes the expected number of agents needed for a call queue
		/// </summary>
		public static double GetAgentCount(ICallQueue queue, Period period, double forecastedCallCount, double mape)
		{
			return GetAgentCount(
				queue.AverageCallDuration, queue.AverageWrapUpDuration, queue.ServiceLevel, queue.AverageSpeedOfAnswer, 
				period, forecastedCallCount, mape);
		}

		/// <summary>
		/// Agents needed for the forecast calls of one period, from the queue's own settings.
		/// </summary>
		public static double GetAgentCount(this ICallQueue queue, Period period, double forecastedCallCount)
		{
			return GetAgentCount(queue, period, forecastedCallCount, queue.Mape);
		}

		public static double GetAgentCount(TimeSpan averageCallDuration, TimeSpan averageWrapUpDuration, double serviceLevel, TimeSpan speedOfAnswer, Period period, double forecastedCallCount, double mape)
		{
			// Seconds one call keeps an agent busy, talk plus wrap-up; for example 180 s talk and
			// 60 s wrap-up gives 240.
			var tc = averageCallDuration.TotalSeconds + averageWrapUpDuration.TotalSeconds;
			var tt = speedOfAnswer.TotalSeconds;
			// Offered load in Erlangs: 120 calls of 240 s over a 1800 s period gives 16.
			var u = (forecastedCallCount * tc) / PeriodOperations.ToTimeSpan(period).TotalSeconds; // no need to multiply by mape for length in seconds demand
			return GetAgentCount(u, tc, tt, serviceLevel);
		}
		
		/// <summary>
		/// Returns the smallest integer agent count whose service level reaches sl, found by
		/// doubling then bisection; 0 when there is no load.
		/// </summary>
		internal static double GetAgentCount(double u, double tc, double tt, double sl)
		{
			if (sl < 0) sl = 0;
			// A target of 1 or more is capped just below 1, because no finite agent count ever
			// reaches it.
			if (sl >= 1) sl = 0.999;
			if (u == 0) return 0;

			// Determine min and max values of m for bisection search
			int mMin = 0, mMax = 1;
			var slMax = GetServiceLevel(mMax, u, tc, tt);
			// Doubles the upper bound until it meets the target; mMax must end above u, otherwise
			// Erlang C is not meaningful.
			while (slMax < sl)
			{
				mMax *= 2;
				slMax = GetServiceLevel(mMax, u, tc, tt);
			}

			// Perform bisection search: mMin stays below the target and mMax reaches it, so mMax
			// ends as the smallest count that yields at least sl
			while (mMax - mMin > 1)
			{
				var mTry = (mMax + mMin) / 2;
				var slTry = GetServiceLevel(mTry, u, tc, tt);
				if (slTry >= sl) mMax = mTry;
				else mMin = mTry;
			}

			return mMax;
		}

		internal static double GetServiceLevel(int m, double u, double tc, double tt)
		{
			// Probability that a call is answered within tt seconds: one minus the chance of
			// waiting, times the exponential decay of that wait.
			return 1 - ErlangC(m, u) * Math.Exp(-(m - u) * (tt / tc));
		}

		internal static double ErlangC(int m, double u)
		{
			var uM = PowerFact(m, u);
			var uj = 1.0;
			for (var j = 1; j < m; j++) uj += PowerFact(j, u);
			// Erlang C probability that an arriving call has to wait, given m agents and load u.
			return uM / (uM + (1 - (u / m)) * uj);
		}

		/// <summary>
		/// Computes x^m / m! as the exp of a sum of logs, so large m does not overflow as a
		/// separate power and factorial would.
		/// </summary>
		internal static double PowerFact(int m, double x)
		{
			double toExp = 0;
			for (int i = 1; i <= m; i++) toExp += Math.Log(x / i);
			return Math.Exp(toExp);
		}
	}
}
