using System;
using Lokad.Rules;

namespace Lokad.SafetyStock
{
	// ReSharper disable ClassWithVirtualMembersNeverInherited.Global
	/// <summary>
	/// Base class for an <see cref="IInventoryAdapter"/> implementation.
	/// </summary>
	[Serializable]
	public abstract class InventoryAdapterBase : IInventoryAdapter
	{
		#region Implementation of IInventoryAdapter

		public IInventoryAdapterDefinition Definition { get; set; }

		public InventoryAdapterSettings Settings { get; set; }

		/// <summary>
		/// ID of the partner in the cloud (allows access to config)
		/// </summary>
		public virtual long? PartnerId { get; set; }

		public abstract SkuName[] GetSkuNames();


		/// <summary>
		/// Gets a value indicating whether product names are supported.
		/// </summary>
		public virtual bool IsProductNameAvailable
		{
			get { return false; }
		}

		public virtual SkuProductName[] GetProductNames()
		{
			throw new NotSupportedException(
				"The method GetProductName must be overridden to support product name retrieval.");
		}

		public virtual bool IsOrdersPagingNotSupported
		{
			get { return false; }
		}

		public abstract SkuOrder[] GetOrders(int index, int pageSize, DateTime startTime, DateTime endTime, IScope scope);

		/// <summary>
		/// Gets a value indicating whether tags are supported.
		/// </summary>
		public virtual bool IsTagsAvailable
		{
			get { return false; }
		}

		public virtual SkuTag[] GetTags(int index, int pageSize)
		{
			throw new NotSupportedException("The method GetTags must be overridden to support tags retrieval.");
		}

		public virtual bool IsTagsPagingNotSupported
		{
			get { return false; }
		}

		public virtual SkuTag[] GetTags()
		{
			throw new NotSupportedException("The method GetTags must be overridden to support tags retrieval.");
		}

		/// <summary>
		/// Gets a value indicating whether events are supported.
		/// </summary>
		public virtual bool IsEventsAvailable
		{
			get { return false; }
		}

		public virtual SkuEvent[] GetEvents(int index, int pageSize)
		{
			throw new NotSupportedException("The method GetEvents must be overridden to support events retrieval.");
		}

		public virtual bool IsEventPagingNotSupported
		{
			get { return false; }
		}

		public virtual SkuEvent[] GetEvents()
		{
			throw new NotSupportedException("The method GetEvents must be overridden to support events retrieval.");
		}

		/// <summary>
		/// Gets the orders in default page sizes controlled by the implementation
		/// of this adapter
		/// </summary>
		/// <param name="scope">The scope.</param>
		/// <returns>Orders.</returns>
		public virtual SkuOrder[] GetOrders(IScope scope)
		{
			throw new InvalidOperationException("Paged version of GetOrders must be used.");
		}

		public virtual int SuggestedPageSize
		{
			get { return 1000; }
		}

		/// <summary>
		/// Gets a value indicating whether stock on hand is supported.
		/// </summary>
		public virtual bool IsStockOnHandAvailable
		{
			get { return false; }
		}

		public virtual SkuQuantity[] GetStocksOnHand()
		{
			throw new NotSupportedException(
				"The method GetStockOnHand must be overridden to support stock on hand retrieval.");
		}

		/// <summary>
		/// Gets a value indicating whether or not supplier information is available.
		/// </summary>
		public virtual bool IsSupplierAvailable
		{
			get { return false; }
		}

		public virtual SkuSupplier[] GetSuppliers()
		{
			throw new NotSupportedException(
				"The method GetSuppliers must be overridden to support supplier retrieval.");
		}

		/// <summary>
		/// Gets a value indicating whether or not lead time is available in this adapter
		/// </summary>
		public virtual bool IsLeadTimeAvailable
		{
			get { return false; }
		}
	
		/// <summary>
		/// Gets lead times.
		/// </summary>
		/// <returns>Lead times.</returns>
		/// <remarks>An adapter should return either <see cref="GetLeadTimes"/> or <see cref="GetSuppliers"/>, but not both.</remarks>
		public virtual SkuLeadTime[] GetLeadTimes()
		{
			throw new NotSupportedException(
				"The method GetLeadTimes must be overridden to support lead-time retrieval.");
		}

		/// <summary>
		/// Gets a value indicating whether this adapter can provide service level information.
		/// </summary>
		/// <value><c>true</c> if this instance has service level; otherwise, <c>false</c>.</value>
		public virtual bool IsServiceLevelAvailable
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the service level.
		/// </summary>
		/// <returns>Service levels</returns>
		public virtual SkuServiceLevel[] GetServiceLevels()
		{
			throw new NotSupportedException(
				"The method GetLeadTimes must be overridden to support lead-time retrieval.");
		}

		/// <summary>
		/// Indiciates if <see cref="IInventoryAdapter.SetReorderPoints"/>
		/// is supported.
		/// </summary>
		public virtual bool IsReorderPointWritable
		{
			get { return false; }
		}

		/// <summary>
		/// Sets the reorder points.
		/// </summary>
		/// <param name="reorderPoints">The reorder points.</param>
		public virtual void SetReorderPoints(SkuQuantity[] reorderPoints)
		{
			throw new NotSupportedException("The method SetReorderPoints must be overridden" +
				" to support setting reorder points.");
		}

		public virtual bool IsSelectOneAvailable
		{
			get { return false; }
		}

		public virtual int SelectOne()
		{
			throw new NotSupportedException("The method SelectOne must be overridden to support database testing.");
		}

		#endregion
	}
}
