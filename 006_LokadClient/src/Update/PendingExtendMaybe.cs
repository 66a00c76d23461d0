/*
 * Filters a Maybe: an empty input, or a value that fails the predicate, gives Empty; otherwise the
 * input is returned.
 */
namespace Lokad.Client.Update
{
	public static class PendingExtendMaybe
	{
		public static Maybe<TValue> Where<TValue>(this Maybe<TValue> value, System.Func<TValue, bool> selector)
		{
			if (!value.HasValue) return Maybe<TValue>.Empty;

			if (!selector(value.Value)) return Maybe<TValue>.Empty;

			return value;
		}
	}
}
