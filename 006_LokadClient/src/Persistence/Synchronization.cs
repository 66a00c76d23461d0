/*
 * XML data classes for cached series, cached tasks and task options, each with a parameterless
 * constructor for the serializer and a ToModel/FromModel pair that maps to the immutable
 * CachedSerie, CachedTask and TaskOptions models. A task converts its series array element by
 * element, so a cached task round-trips together with all its series.
 */
using System;
using System.Xml.Serialization;
using Guidelines;
using Lokad.Client.Sync;

namespace Lokad.Client.Persistence
{
	/// <summary>Cached serie representation</summary>
	[XmlData, XmlType]
	public sealed class CachedSerieData
	{
		public string ShortName { get; set; }
		public string OriginalName { get; set; }
		public Guid SerieID { get; set; }
		public Guid TaskID { get; set; }
		public double Average { get; set; }
		public DateTime FirstTime { get; set; }
		public DateTime LastTime { get; set; }
		public int Hash { get; set; }

		public CachedSerie ToModel()
		{
			// The serie hash is stored flattened into FirstTime, LastTime and Hash, and is rebuilt
			// here from those three fields.
			var serieHash = new SerieHash(FirstTime, LastTime, Hash);

			return new CachedSerie(ShortName, OriginalName, SerieID, TaskID, serieHash, Average);
		}

		public static CachedSerieData FromModel(CachedSerie serie)
		{
			// The model's Identifier is persisted under the name ShortName and is passed back as
			// the constructor's first argument in ToModel.
			return new CachedSerieData
				{
					OriginalName = serie.OriginalName,
					ShortName = serie.Identifier,
					SerieID = serie.SerieID,
					TaskID = serie.TaskID,
					FirstTime = serie.Hash.FirstTime,
					LastTime = serie.Hash.LastTime,
					Hash = serie.Hash.Hash,
					Average = serie.Average
				};
		}

		public CachedSerieData()
		{

		}
	}


	/// <summary>Cached task representation</summary>
	[XmlData, XmlType]
	public sealed class CachedTaskData
	{
		public Guid OptionsID { get; set; }
		public CachedSerieData[] Series { get; set; }
		public DateTime Updated { get; set; }
		public string Title { get; set; }

		public CachedTaskData()
		{
			// Series defaults to an empty array, so a task created without series holds zero of
			// them instead of null.
			Series = new CachedSerieData[0];
		}


		public CachedTask ToModel()
		{
			var optionsId = OptionsID;
			var series = Series.Convert(s => s.ToModel());
			var updated = Updated;
			// A null Title becomes an empty Maybe, the inverse of GetValue(null) in FromModel, so
			// a missing title survives a round trip.
			var title = Title == null ? Maybe<string>.Empty : Title;

			return new CachedTask(optionsId, series, updated, title);
		}


		public static CachedTaskData FromModel(CachedTask model)
		{
			return new CachedTaskData
				{
					OptionsID = model.OptionsID,
					Series = model.Series.Convert(s => CachedSerieData.FromModel(s)),
					Updated = model.Updated,
					Title = model.Title.GetValue(null)
				};
		}
	}

	[XmlData]
	public sealed class TaskOptionsData
	{
		public Guid ID { get; set; }
		public string Prefix { get; set; }
		public Api.Period Period { get; set; }
		public int FuturePeriods { get; set; }
		public DateTime PeriodStarts { get; set; }
		public TaskOptions ToModel()
		{
			return new TaskOptions(ID, Prefix, Period, FuturePeriods, PeriodStarts);
		}

		public static TaskOptionsData FromModel(TaskOptions model)
		{
			return new TaskOptionsData
				{
					ID = model.ID,
					Prefix = model.Prefix,
					Period = model.Period,
					PeriodStarts = model.PeriodStarts,
					FuturePeriods = model.FuturePeriods
				};
		}
	}

}
