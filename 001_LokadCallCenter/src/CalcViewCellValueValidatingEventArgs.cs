/*
 * Carries a grid cell value before it is accepted, with the same read-only identifier, property
 * name and value as the changed-event arguments. It adds settable Cancel and ErrorMessage so a
 * handler can reject the value and say why.
 */
using System;

namespace Lokad.CallCenter
{
	[Serializable]
	public class CalcViewCellValueValidatingEventArgs : EventArgs
	{
		private readonly string identifier;
		private readonly string propertyName;
		private readonly object value;

		public CalcViewCellValueValidatingEventArgs(string identifier, string propertyName, object value)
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

		public bool Cancel { get; set; }
		public string ErrorMessage { get; set; }
	}
}
