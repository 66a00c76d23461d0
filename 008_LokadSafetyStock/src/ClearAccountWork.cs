using System;
using System.Collections.Generic;
using Lokad.SafetyStock.Common;
using Lokad.Web.Services;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Clears the Lokad account
	/// </summary>
	internal class ClearAccountWork : CalculatorModelWorkBase
	{
		internal readonly ILokadSettings lokadSettings;
		internal readonly TimeSeries timeSeries;

		/// <summary>
		/// Initializes a new instance of the <see cref="ClearAccountWork"/> class.
		/// </summary>
		/// <param name="timeSeries">The time series service.</param>
		/// <param name="model">The model.</param>
		public ClearAccountWork(TimeSeries timeSeries, ICalculatorWorkInteraction model) : base(model)
		{
			Helper.CheckThatParameterIsNotNull(timeSeries, "timeSeries");
			this.timeSeries = timeSeries;
			lokadSettings = model.LokadSettings;
		}

		/// <summary>
		/// Do the work of clearing the Lokad account
		/// </summary>
		protected override void DoWork()
		{
			DoWorkMessage("Clearing the Lokad account.");
			var serieNames = GetExistingSeries(lokadSettings.Prefix);
			DoWorkProgress(50);
			DeleteSeries(serieNames);
			DoWorkProgress(99);
		}

		/// <summary>
		/// Returns a list of all series names in the account with a specific prefix
		/// </summary>
		/// <param name="prefix">Search prefix</param>
		/// <returns>all time series names</returns>
		internal List<string> GetExistingSeries(string prefix)
		{
		    var serieNames = new List<string>();

			foreach (string serieName in timeSeries.GetAllSerieNames())
			{
				if (serieName.StartsWith(prefix, StringComparison.InvariantCulture))
				{
					serieNames.Add(serieName);
				}
			}

			return serieNames;
		}

		internal void DeleteSeries(List<string> serieNames)
		{
			List<List<string>> lslist = SerieOperations.Split(timeSeries.MaxDeleteSerieNames, serieNames);
			for (int i = 0; i < lslist.Count; i++)
			{
				timeSeries.DeleteSeries(lslist[i].ToArray());
			}
		}
	}
}
