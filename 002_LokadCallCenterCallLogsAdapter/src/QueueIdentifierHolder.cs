using System;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// A bit type-safe string wrapper for storing queue identifiers. While it 
	/// takes more memory than built-in <see cref="String"/>, it is much more clear
	/// semantically.
	/// </summary>
	public class QueueIdentifierHolder : IComparable<QueueIdentifierHolder>, IComparable
	{
		/// <summary>
		/// Identifier of the queue.
		/// </summary>
		private readonly string _identifier;

		/// <summary>
		/// The structure that holds the queue identifier.
		/// </summary>
		/// <param name="identifier"></param>
		public QueueIdentifierHolder(string identifier)
		{
			// Null is accepted here, but comparisons pass it straight to the comparer.
			_identifier = identifier;
		}


		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public string Identifier
		{
			get { return _identifier; }
		}

		#region IComparable<QueueIdentifierHolder> Members

		/// <summary>
		/// Compares the current object with another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		public virtual int CompareTo(QueueIdentifierHolder other)
		{
			// Null arguments are rejected rather than sorted first, unlike the usual CompareTo
			// convention.
			Enforce.Argument(() => other);
			return QueueIdentifierComparer.Default.Compare(Identifier, other.Identifier);
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Compares the current object with another object of the same type.
		/// </summary>
		/// <param name="obj">An object to compare with this object.</param>
		/// <returns>
		/// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning Less than zero This object is less than the other parameter.Zero This object is equal to other. Greater than zero This object is greater than other.
		/// </returns>
		public int CompareTo(object obj)
		{
			// Only QueueIdentifierHolder instances are comparable; any other type throws
			// ArgumentException.
			Enforce.Argument(() => obj);
			var identifierHolder = obj as QueueIdentifierHolder;
			// ReSharper disable HeuristicUnreachableCode
			if(identifierHolder == null)
			{
				throw new ArgumentException("Unexpected type for QueueIdentifierHolder comparison:" + obj.ToString());
			}
			// ReSharper restore HeuristicUnreachableCode
			return CompareTo(identifierHolder);
		}

		#endregion
	}
}
