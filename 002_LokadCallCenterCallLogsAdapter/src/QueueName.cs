using System;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// Enumerates queue identifiers with their names.
	/// </summary>
	[Serializable]
	public class QueueName : QueueInfo<string>
	{
		/// <summary>
		/// Queue display name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			// The display name is kept in the base class's queue value field.
			get { return _queueValue; }
		}

		/// <summary>
		/// Initializes the instance of <see cref="QueueName"/>.
		/// </summary>
		/// <param name="queueIdentifier">The queue identifier.</param>
		/// <param name="queueName">The queue's display name.</param>
		public QueueName(string queueIdentifier, string queueName) : base(queueIdentifier, queueName)
		{
		}
	}
}
