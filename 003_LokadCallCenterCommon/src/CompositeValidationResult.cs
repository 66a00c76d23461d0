/*
 * Folds several validation results into one status: Success when there are none or all succeed,
 * Warning when any warns, and Fail as soon as any result fails.
 */
using System;

namespace Lokad.CallCenter.Common {
	/// <summary>
	/// Composite result for several different validators.
	/// </summary>
	public class CompositeValidationResult : ValidationResultBase {
		readonly ValidationStatus status;

		protected CompositeValidationResult(params ValidationResultBase[] results) {
			status = ValidationStatus.Success;
			foreach (var result in results) {
				switch (result.Status) {
					case ValidationStatus.Success:
						break;
					case ValidationStatus.Warning:
						status = ValidationStatus.Warning;
						break;
					case ValidationStatus.Fail:
						status = ValidationStatus.Fail;
						// Returning here stops the scan, so results after the first failure are
						// never inspected, and an unknown status among them raises no exception.
						return;
					default:
						throw new ArgumentException("Invalid validation status value", "results");
				}
			}
		}

		public override ValidationStatus Status {
			get { return status; }
		}
	}
}
