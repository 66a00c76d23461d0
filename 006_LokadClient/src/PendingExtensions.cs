/*
 * Array helpers that return a new array without, or with a substitute for, a given element, or the
 * same array instance when that element is absent.
 */
using System.Linq;

namespace Lokad.Client
{
	public static class PendingExtensions
	{
		public static TSource[] Remove<TSource>(this TSource[] sequence, TSource search)
			where TSource : class
		{
			return sequence.Contains(search)
				? sequence.Where(s => s != search).ToArray()
				: sequence;
		}


		public static TSource[] Replace<TSource>(this TSource[] sequence, TSource search, TSource replace)
			where TSource : class
		{
			return sequence.Contains(search)
				? sequence.Select(item => ReferenceEquals(item, search) ? replace : item).ToArray()
				: sequence;
		}
	}
}
