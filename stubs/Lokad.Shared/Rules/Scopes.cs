// Stands in for the maker's shared library (Lokad.Rules), which can't be had.
using System;
using System.Collections.Generic;

namespace Lokad.Rules
{
	/// <summary>
	/// Scope helpers.
	/// </summary>
	public static class Scope
	{
		/// <summary>Joins a parent path and a child name.</summary>
		public static string ComposePath(string parent, string child)
		{
			return parent + "." + child;
		}

		/// <summary>Runs the rule on the item in a scope with the given name and returns what it wrote.</summary>
		public static RuleMessages GetMessages<T>(T item, string name, Rule<T> rule)
		{
			var messages = new List<RuleMessage>();
			RuleLevel level;
			using (var scope = new SimpleScope(name, (path, l, message) => messages.Add(new RuleMessage(path, l, message))))
			{
				rule(item, scope);
				level = scope.Level;
			}
			return new RuleMessages(messages, level);
		}
	}

	/// <summary>
	/// Scope that hands each message, with its path, to an action.
	/// </summary>
	public sealed class SimpleScope : IScope
	{
		readonly string _path;
		readonly Action<string, RuleLevel, string> _messenger;
		readonly Action<RuleLevel> _report;
		RuleLevel _level;

		public SimpleScope(string name, Action<string, RuleLevel, string> messenger)
			: this(name, messenger, l => { })
		{
		}

		SimpleScope(string path, Action<string, RuleLevel, string> messenger, Action<RuleLevel> report)
		{
			_path = path;
			_messenger = messenger;
			_report = report;
		}

		public IScope Create(string name)
		{
			return new SimpleScope(Scope.ComposePath(_path, name), _messenger, Raise);
		}

		public void Write(RuleLevel level, string message)
		{
			Raise(level);
			_messenger(_path, level, message);
		}

		public RuleLevel Level
		{
			get { return _level; }
		}

		void Raise(RuleLevel level)
		{
			if (level > _level)
				_level = level;
		}

		public void Dispose()
		{
			_report(_level);
		}
	}

	/// <summary>
	/// Scope that only keeps the worst level written to it or its children.
	/// </summary>
	public sealed class TrackScope : IScope
	{
		readonly Action<RuleLevel> _report;
		RuleLevel _level;

		public TrackScope()
			: this(l => { })
		{
		}

		TrackScope(Action<RuleLevel> report)
		{
			_report = report;
		}

		public IScope Create(string name)
		{
			return new TrackScope(Raise);
		}

		public void Write(RuleLevel level, string message)
		{
			Raise(level);
		}

		public RuleLevel Level
		{
			get { return _level; }
		}

		void Raise(RuleLevel level)
		{
			if (level > _level)
				_level = level;
		}

		public void Dispose()
		{
			_report(_level);
		}
	}

	/// <summary>
	/// Writes through to another scope one level lower: errors become warnings, warnings plain messages.
	/// </summary>
	sealed class LowerScope : IScope
	{
		readonly IScope _inner;
		readonly bool _owned;

		public LowerScope(IScope inner, bool owned)
		{
			_inner = inner;
			_owned = owned;
		}

		public IScope Create(string name)
		{
			return new LowerScope(_inner.Create(name), true);
		}

		public void Write(RuleLevel level, string message)
		{
			_inner.Write(level > RuleLevel.None ? level - 1 : level, message);
		}

		public RuleLevel Level
		{
			get { return _inner.Level; }
		}

		public void Dispose()
		{
			// A child made here is disposed with its wrapper; the caller's own scope is left alone.
			if (_owned)
				_inner.Dispose();
		}
	}
}
