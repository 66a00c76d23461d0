/*
 * Carries a report settings validation result through an event; both parts start as success, so
 * Result reports success unless a handler replaces it.
 */
using System;
using Lokad.SafetyStock.Common;
using Lokad.SafetyStock.Validators;

namespace Lokad.SafetyStock
{
    public class ReportSettingsValidationEventArgs : EventArgs
    {
        private ReportSettingsValidationResult validationResult = new ReportSettingsValidationResult(
            ValidationResultBase.Success,
            ValidationResultBase.Success);

        public ReportSettingsValidationResult Result
        {
            get
            {
				return validationResult;
            }

            set
            {
                validationResult = value;
            }
        }
    }
}
