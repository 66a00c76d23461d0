/*
 * A COM interface bound only through IDispatch, so calls are late bound; its single ForecastSales
 * method takes login, URL, period and application arguments and returns an untyped object.
 */
using System;
using System.Runtime.InteropServices;

namespace Lokad.Excel.SalesForecasting
{
    [ComImport,
    Guid("CA3BC431-12F5-40A5-97A4-4CA855DC4D17"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    internal interface ILokadFunctions
    {
        object ForecastSales(
            String userName,
            String password,
            String url,
            String prefix,
            Int32 period,
            Int32 pastPeriods,
            Int32 futurePeriods,
            Int32 maxTasks,
            String periodStart,
            String application,
            String connectionString,
            object applicationOption);
    }
}
