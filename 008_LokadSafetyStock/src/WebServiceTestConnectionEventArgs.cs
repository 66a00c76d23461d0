/*
 * Carries a connection test result through an event, defaulting to success until a handler sets
 * it.
 */
using System;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	public class WebServiceTestConnectionEventArgs : EventArgs
	{
		ValidationResultBase result = ValidationResultBase.Success; 
		
		public ValidationResultBase Result
		{
			get { return result; }
			set { result = value; }
		}
	}
}
