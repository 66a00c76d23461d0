namespace Lokad.CallCenter.Common {
	/// <summary>
	/// Simple interface to validate items.
	/// </summary>
	public interface IValidator<TItem, TValidationResult>
		where TValidationResult : ValidationResultBase {
		/// <summary>
		/// Validates the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		TValidationResult Validate(TItem item);
	}
}
