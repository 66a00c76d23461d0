/*
 * Folds several validation results into one status, keeping the worst seen: Success by default,
 * Warning if any result warns, and Fail as soon as one fails.
 */
namespace Lokad.SafetyStock.Common
{
    public class CompositeValidationResult : ValidationResultBase
    {
        private readonly ValidationStatus status;

        protected CompositeValidationResult(params ValidationResultBase[] results)
        {
            status = ValidationStatus.Success;

            foreach (var result in results)
            {
                // A Fail returns at once, so later results, even ones with an unknown status, are
                // not inspected; for example {Warning, Fail, Success} gives Fail.
                switch (result.Status)
                {
                    case ValidationStatus.Success:
                        break;
                    case ValidationStatus.Warning:
                        status = ValidationStatus.Warning;
                        break;
                    case ValidationStatus.Fail:
                        status = ValidationStatus.Fail;
                        return;
                    default:
                        throw new System.ArgumentException("Invalid validation status value", "results");
                }
            }
        }

        public override ValidationStatus Status
        {
            get { return status; }
        }
    }

}
