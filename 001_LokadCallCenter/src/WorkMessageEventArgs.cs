/*
 * Event arguments that carry one string message, set once in the constructor and only readable
 * afterwards.
 */
using System;

namespace Lokad.CallCenter
{
	public class WorkMessageEventArgs : EventArgs
	{
		readonly string message;
		public WorkMessageEventArgs(string message)
		{
			this.message = message;
		}

		public string Message
		{
			get { return message; }
		}
	}
}
