<%@ WebService Language="C#" Class="Lokad.ForecastingService.TimeSeriesService, ForecastingService" %>
