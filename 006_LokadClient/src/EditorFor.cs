/*
 * Supplies a default edit request that always fails with an "Undefined" error.
 */
namespace Lokad.Client
{
	public static class EditorFor<TModel> where TModel : class
	{
		public static readonly EditRequest<TModel> Null =
			original => Result<TModel>.CreateError("Undefined");
	}
}
