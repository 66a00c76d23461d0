/*
 * Numeric result codes, zero meaning success and the others a kind of failure.
 */
using System.Windows.Forms;

namespace Lokad.Excel.SalesForecasting
{
    public enum ErrorCode
    {
        Success = 0,
        UnhandledError = 1,
        ExcelOMError = 2,
    }
}
