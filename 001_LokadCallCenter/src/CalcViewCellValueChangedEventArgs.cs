/*
 * Carries one grid cell edit: the row's identifier, the edited column's property name and the new
 * value. All three are fixed at construction and read-only.
 */
using System;

namespace Lokad.CallCenter
{
	[Serializable]
	public class CalcViewCellValueChangedEventArgs : EventArgs
	{
		private readonly string identifier;
		private readonly string propertyName;
		private readonly object value;

		public CalcViewCellValueChangedEventArgs(string identifier, string propertyName, object value)
		{
			this.identifier = identifier;
			this.propertyName = propertyName;
			this.value = value;
		}

		public string Identifier
		{
			get { return identifier; }
		}

		public string PropertyName
		{
			get { return propertyName; }
		}

		public object Value
		{
			get { return value; }
		}
	}
}
