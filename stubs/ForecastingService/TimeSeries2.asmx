<%@ WebService Language="C#" Class="Lokad.ForecastingService.LokadApiService, ForecastingService" %>
