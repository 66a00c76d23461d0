/*
 * SalesEntry carries one product's ID, display name, SKU and sales quantities; SmilehouseProvider
 * fills one per product, with one entry in Quantities for each day of history, the last one being
 * yesterday.
 */
using System;
using Lokad.Web.Services;
using Lokad.Configuration;

namespace Lokad.Data
{
	[Serializable]
	public class SalesEntry
	{
		string _productId;
        string _productName;
        string _sku;
        double[] _quantities;

		public string ProductId
		{
			get { return _productId; }
			set { _productId = value; }
		}

        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        public string Sku
        {
            get { return _sku; }
            set { _sku = value; }
        }

		public double[] Quantities
		{
			get { return _quantities; }
			set { _quantities = value; }
		}
	}
}
