// Stands in for the SOAP client of the forecasting service's API v2 (Lokad.Api): each call of ILokadApi
// is sent to the service's TimeSeries2.asmx endpoint (the stand-in in stubs/ForecastingService).
using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Lokad.Api
{
	[WebServiceBinding(Name = "LokadApiSoap", Namespace = LokadApiClient.Namespace)]
	public class LokadApiClient : SoapHttpClientProtocol, ILokadApi
	{
		public const string Namespace = "lokad.com/ws/2";

		[SoapDocumentMethod(Namespace + "/GetSeries", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public SerieInfoPage GetSeries(Identity identity, Guid cursor, int pageSize)
		{
			return (SerieInfoPage) Invoke("GetSeries", new object[] { identity, cursor, pageSize })[0];
		}

		[SoapDocumentMethod(Namespace + "/GetTasks", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public TaskInfoPage GetTasks(Identity identity, Guid cursor, int pageSize)
		{
			return (TaskInfoPage) Invoke("GetTasks", new object[] { identity, cursor, pageSize })[0];
		}

		[SoapDocumentMethod(Namespace + "/AddSeries", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public Guid[] AddSeries(Identity identity, SerieInfo[] series)
		{
			return (Guid[]) Invoke("AddSeries", new object[] { identity, series })[0];
		}

		[SoapDocumentMethod(Namespace + "/DeleteSeries", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public void DeleteSeries(Identity identity, Guid[] serieIDs)
		{
			Invoke("DeleteSeries", new object[] { identity, serieIDs });
		}

		[SoapDocumentMethod(Namespace + "/UpdateSerieSegments", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public void UpdateSerieSegments(Identity identity, SegmentForSerie[] segments)
		{
			Invoke("UpdateSerieSegments", new object[] { identity, segments });
		}

		[SoapDocumentMethod(Namespace + "/GetSerieSegments", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public SerieSegmentPage GetSerieSegments(Identity identity, Guid[] serieIDs, SegmentCursor cursor, int pageSize)
		{
			return (SerieSegmentPage) Invoke("GetSerieSegments", new object[] { identity, serieIDs, cursor, pageSize })[0];
		}

		[SoapDocumentMethod(Namespace + "/SetTags", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public void SetTags(Identity identity, TagsForSerie[] tagsForSerie)
		{
			Invoke("SetTags", new object[] { identity, tagsForSerie });
		}

		[SoapDocumentMethod(Namespace + "/SetEvents", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public void SetEvents(Identity identity, EventsForSerie[] eventsForSerie)
		{
			Invoke("SetEvents", new object[] { identity, eventsForSerie });
		}

		[SoapDocumentMethod(Namespace + "/GetTags", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public TagsForSerie[] GetTags(Identity identity, Guid[] serieIDs)
		{
			return (TagsForSerie[]) Invoke("GetTags", new object[] { identity, serieIDs })[0];
		}

		[SoapDocumentMethod(Namespace + "/GetEvents", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public EventsForSerie[] GetEvents(Identity identity, Guid[] serieIDs)
		{
			return (EventsForSerie[]) Invoke("GetEvents", new object[] { identity, serieIDs })[0];
		}

		[SoapDocumentMethod(Namespace + "/AddTasks", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public Guid[] AddTasks(Identity identity, TaskInfo[] tasks)
		{
			return (Guid[]) Invoke("AddTasks", new object[] { identity, tasks })[0];
		}

		[SoapDocumentMethod(Namespace + "/GetTasksBySerieIDs", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public TaskInfo[] GetTasksBySerieIDs(Identity identity, Guid[] serieIDs)
		{
			return (TaskInfo[]) Invoke("GetTasksBySerieIDs", new object[] { identity, serieIDs })[0];
		}

		[SoapDocumentMethod(Namespace + "/UpdateTasks", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public void UpdateTasks(Identity identity, TaskInfo[] tasks)
		{
			Invoke("UpdateTasks", new object[] { identity, tasks });
		}

		[SoapDocumentMethod(Namespace + "/DeleteTasks", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public void DeleteTasks(Identity identity, Guid[] taskIDs)
		{
			Invoke("DeleteTasks", new object[] { identity, taskIDs });
		}

		[SoapDocumentMethod(Namespace + "/GetForecasts", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public Forecast[] GetForecasts(Identity identity, Guid[] taskIDs)
		{
			return (Forecast[]) Invoke("GetForecasts", new object[] { identity, taskIDs })[0];
		}

		[SoapDocumentMethod(Namespace + "/GetAccountInfo", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public AccountInfo GetAccountInfo(Identity identity)
		{
			return (AccountInfo) Invoke("GetAccountInfo", new object[] { identity })[0];
		}

		[SoapDocumentMethod(Namespace + "/SetPartner", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public void SetPartner(Identity identity, long partnerId)
		{
			Invoke("SetPartner", new object[] { identity, partnerId });
		}

		[SoapDocumentMethod(Namespace + "/GetSeriesByPrefix", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public SerieInfoPage GetSeriesByPrefix(Identity identity, string prefix, Guid cursor, int pageSize)
		{
			return (SerieInfoPage) Invoke("GetSeriesByPrefix", new object[] { identity, prefix, cursor, pageSize })[0];
		}

		[SoapDocumentMethod(Namespace + "/AddReport", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
		public Guid AddReport(Identity identity, Report report)
		{
			return (Guid) Invoke("AddReport", new object[] { identity, report })[0];
		}
	}
}
