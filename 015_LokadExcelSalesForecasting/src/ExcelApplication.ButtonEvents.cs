using Microsoft.Office.Core;

namespace Lokad.Excel.SalesForecasting {
    internal partial class ExcelApplication {
        /// <summary>
        /// Attaches CommandButton_Click to the button's Click event, or detaches it.
        /// </summary>
        private void AttachButtonsEvents(CommandBarButton button, bool attach) {
            if(attach) {
                button.Click += CommandButton_Click;
            } else {
                button.Click -= CommandButton_Click;
            }
        }
    }
}
