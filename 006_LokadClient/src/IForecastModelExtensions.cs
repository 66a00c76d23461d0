/*
 * Extension methods that read and write a forecast model's tags as one delimited string.
 */
using System;
using System.Linq;
using Lokad.Api;

namespace Lokad.Client
{
	public static class IForecastModelExtensions
	{
		public static void SetTagsAsString(this IForecastModel model, string tags, char separator)
		{
			Enforce.Argument(() => tags);
			// Empty entries are dropped, so "a,,b" split on ',' gives two tags.
			model.Tags = tags.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
		}

		public static string GetTagsAsString(this IForecastModel model, char separator)
		{
			return model.Tags.Join(new string(separator,1));
		}
	}
}
