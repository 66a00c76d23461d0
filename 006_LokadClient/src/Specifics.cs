/*
 * Holds display strings looked up by field name. ForecastItemName is resolved by passing a lambda
 * that references the field, and the name of that field becomes the resource key; for Empty, the
 * name is used as the value itself.
 */
using System;
using System.Resources;
using Lokad.Quality;
using Lokad.Reflection;

namespace Lokad.Client
{
	[Immutable]
	public sealed class Specifics
	{
		public static readonly Specifics Empty 
			= new Specifics(func => func.Variable().Name);

		public Specifics(ResourceManager manager)
			: this(func => LoadString(manager, func))
		{		
		}

		Specifics(Func<Func<string>, string> lookup)
		{
			ForecastItemName = lookup(() => ForecastItemName);
		}

		static string LoadString(ResourceManager manager, Func<string> reference)
		{
			var name = reference.Variable().Name;
			// With no manager, the key itself, "ForecastItemName", is returned.
			return manager != null ? manager.GetString(name) : name;
		}

		public readonly string ForecastItemName;
	}
}
