/*
 * Carries an adapter settings validation result through an event; the result starts as success, so
 * it stays successful unless a handler assigns another one.
 */
using System;
using Lokad.SafetyStock.Common;
using Lokad.SafetyStock.Validators;

namespace Lokad.SafetyStock
{
    public class AdapterSettingsValidationEventArgs : EventArgs
    {
        private AdapterSettingsValidationResult validationResult = new AdapterSettingsValidationResult(
            ValidationResultBase.Success);

        public AdapterSettingsValidationResult Result
        {
            get { return validationResult; }

            set
            {
                validationResult = value;
            }
        }
    }
}
