/*
 * Carries a Lokad settings validation result through an event. It is built from five success
 * values, so every checked part reads as successful until a handler sets Result.
 */
using System;
using Lokad.SafetyStock.Common;
using Lokad.SafetyStock.Validators;

namespace Lokad.SafetyStock
{
    public class LokadSettingsValidationEventArgs : EventArgs
    {
        private LokadSettingsValidationResult validationResult = new LokadSettingsValidationResult(
            ValidationResultBase.Success,
            ValidationResultBase.Success,
            ValidationResultBase.Success,
            ValidationResultBase.Success,
            ValidationResultBase.Success);

        public LokadSettingsValidationResult Result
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
