using System;
using System.Collections.Generic;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Represents the collection of inventory adapters that are serializable.
	/// </summary>
	[Serializable]
	public class InventoryAdapterFactoryCollection : List<IInventoryAdapterFactory>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InventoryAdapterFactoryCollection"/> class
		/// with the range of inventory adapter factories.
		/// </summary>
		/// <param name="factories">The factories to be added.</param>
		public InventoryAdapterFactoryCollection(params IInventoryAdapterFactory[] factories)
		{
			AddRange(factories);
		}

		/// <summary>
		/// Gets the inventory adapter factory by unique identifier.
		/// </summary>
		public IInventoryAdapterFactory this[string identifier]
		{
			get
			{
				foreach (var adapterFactory in this)
				{
					// identifier must not be null. The search is linear and case-sensitive, and
					// the first match wins, so a later factory with a duplicate identifier is
					// never returned.
					if (identifier.Equals(adapterFactory.UniqueIdentifier))
					{
						return adapterFactory;
					}
				}
				// No match yields null rather than an exception.
				return null;
			}
		}

		/// <summary>
		/// Shared by every caller in the process and empty when created.
		/// </summary>
		private static readonly InventoryAdapterFactoryCollection _default
			= new InventoryAdapterFactoryCollection();

		/// <summary>
		/// Gets the default instance of <see cref="InventoryAdapterFactoryCollection"/>.
		/// </summary>
		public static InventoryAdapterFactoryCollection Default
		{
			get
			{
				return _default;
			}
		}
	}
}
