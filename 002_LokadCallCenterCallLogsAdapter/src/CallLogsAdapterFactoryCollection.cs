/*
 * A list of adapter factories with one shared static instance and lookup by unique identifier.
 */
using System;
using System.Collections.Generic;

namespace Lokad.CallCenter.CallLogsAdapter
{
	public class CallLogsAdapterFactoryCollection : List<ICallLogsAdapterFactory>
	{
		/// <summary>
		/// The current instance of the <see cref="CallLogsAdapterFactoryCollection"/>.
		/// </summary>
		public static CallLogsAdapterFactoryCollection Default
		{
			get { return _default; }
		}

		private static readonly CallLogsAdapterFactoryCollection _default = new CallLogsAdapterFactoryCollection();
		
		/// <summary>
		/// Linear scan returning the first factory whose UniqueIdentifier equals the key by
		/// ordinal, case-sensitive comparison, or null if none matches; a null key throws.
		/// </summary>
		public virtual ICallLogsAdapterFactory this[string identifier]
		{
			get
			{
				foreach (var factory in this)
				{
					if(identifier.Equals(factory.UniqueIdentifier))
					{
						return factory;
					}
				}
				return null;
			}
		}

        [Obsolete("Use item indexer, this[] instead")]
		public virtual ICallLogsAdapterFactory[] Factories
		{
			get { return ToArray(); }
			set
			{
				// The setter replaces the whole contents.
				Clear();
				AddRange(value);
			}
		}
	}
}
