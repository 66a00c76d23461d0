// Stands in for the maker's shared library (Lokad.Rules), which can't be had.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Lokad.Rules
{
	/// <summary>
	/// A message written by a rule at a path.
	/// </summary>
	[Serializable]
	public sealed class RuleMessage
	{
		public RuleMessage(string path, RuleLevel level, string message)
		{
			Path = path;
			Level = level;
			Message = message;
		}

		public string Path { get; private set; }
		public RuleLevel Level { get; private set; }
		public string Message { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: {1}", Path, Message);
		}
	}

	/// <summary>
	/// Messages collected from a rule run, with the worst level among them.
	/// </summary>
	[Serializable]
	public sealed class RuleMessages : ReadOnlyCollection<RuleMessage>
	{
		public RuleMessages(IList<RuleMessage> messages, RuleLevel level)
			: base(messages)
		{
			Level = level;
		}

		public RuleLevel Level { get; private set; }

		public bool IsError
		{
			get { return Level >= RuleLevel.Error; }
		}

		public bool IsWarn
		{
			get { return Level >= RuleLevel.Warn && Level < RuleLevel.Error; }
		}

		public override string ToString()
		{
			return string.Join(Environment.NewLine, this.Select(m => m.ToString()).ToArray());
		}
	}

	/// <summary>
	/// Thrown when rules report an error.
	/// </summary>
	[Serializable]
	public class RuleException : Exception
	{
		public RuleException(string message)
			: base(message)
		{
		}

		public RuleException(RuleMessages messages)
			: base(messages.ToString())
		{
			Messages = messages;
		}

		protected RuleException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public RuleMessages Messages { get; private set; }
	}
}
