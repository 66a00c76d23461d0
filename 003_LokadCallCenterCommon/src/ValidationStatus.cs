namespace Lokad.CallCenter.Common {
	/// <summary>
	/// Common validation status.
	/// </summary>
	public enum ValidationStatus {
		/// <summary>
		/// Validation was successfull.
		/// </summary>
		Success = 0,
		/// <summary>
		/// Validation was unsuccessfull, but not so critical to break execution.
		/// </summary>
		Warning,
		/// <summary>
		/// Validation was unsuccessfull. 
		/// </summary>
		Fail
	}
}
