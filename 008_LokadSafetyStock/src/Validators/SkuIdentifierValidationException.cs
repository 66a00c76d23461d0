using System;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Validators
{
	/// <summary>Exception thrown when a sku identifier fails validation</summary>
	[Serializable]
	public class SkuIdentifierValidationException : ValidationException
	{
		/// <summary>Initializes a new instance of the <see cref="SkuIdentifierValidationException"/> class.</summary>
		public SkuIdentifierValidationException(Exception innerException) : base(innerException)
		{
		}
	}
}
