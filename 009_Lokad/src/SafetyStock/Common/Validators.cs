namespace Lokad.SafetyStock.Common
{
	/// <summary>
	/// This has the same shape as IValidator.Validate, with the result fixed to the base type. It
	/// is internal, so it is not visible outside this assembly.
	/// </summary>
	internal delegate ValidationResultBase ValidateMethod<T>(T item);

	/// <summary>
	/// Status of the validation
	/// </summary>
	public enum ValidationStatus
	{
		/// <summary>
		/// There were no problem, proceed!
		/// </summary>
		Success,
		/// <summary>
		/// Warning status means that operation execution might continue,
		/// though there might be potential problem with some results
		/// </summary>
		Warning,
		/// <summary>
		/// Failed validation status means, that operation must be stoped
		/// </summary>
		Fail
	}

	/// <summary>Base interface for validation</summary>
	public interface IValidator<T, R> where R : ValidationResultBase
	{
		/// <summary>Perform validation and returns result</summary>
		R Validate(T item);
	}
}
