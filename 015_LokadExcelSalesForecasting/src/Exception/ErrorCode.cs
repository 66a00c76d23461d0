using System.Windows.Forms;

namespace Lokad.Excel.SalesForecasting.Exception
{
    public enum ErrorCode
    {
        Success = 0,
        UnhandledError = 1,
        ExcelOMError = 2,
    }
}
