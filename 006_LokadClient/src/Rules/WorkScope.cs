using System;
using Lokad.Rules;

namespace Lokad.Client.Rules
{
	public sealed class WorkScope : IWorkScope, IScope, IDisposable
	{
		readonly Messenger _messenger;
		readonly string _path;
		readonly Action<RuleLevel> _reporter;

		RuleLevel _level;

		/// <summary>Extended messenger</summary>
		/// <param name="level">Message level</param>
		/// <param name="path">Message path</param>
		/// <param name="message">Message (if any)</param>
		public delegate void Messenger(RuleLevel level, string path, string message);

		/// <summary>
		/// Root scope: its reporter ignores the level, so disposing it reports nothing upward.
		/// </summary>
		public WorkScope(string path, Messenger messenger)
			: this(path, _ => { }, messenger)
		{
		}

		WorkScope(string path, Action<RuleLevel> reporter, Messenger messenger)
		{
			_messenger = messenger;
			_path = path;
			_reporter = reporter;
		}

		void IDisposable.Dispose()
		{
			// The parent sees this scope's worst level only when it is disposed.
			_reporter(_level);
		}

		IWorkScope IWorkScope.Detach()
		{
			// Keeps path and messenger but reports to nobody, so errors here never raise this
			// scope's level.
			return new WorkScope(_path, _ => { }, _messenger);
		}

		IWorkScope CreateScope(string name)
		{
			// At the root the child path is just the name.
			var endPath = _path.Length == 0 ? name : Lokad.Rules.Scope.ComposePath(_path, name);
			// The child starts at this scope's level and on dispose raises it through
			// ReportNoDetach; messages go to the same messenger under the child path.
			return new WorkScope(endPath, ReportNoDetach, _messenger) { _level = _level };
		}

		IWorkScope IWorkScope.Create(string scopeName)
		{
			return CreateScope(scopeName);
		}

		Lokad.Rules.IScope Lokad.Rules.IScope.Create(string name)
		{
			return CreateScope(name);
		}

		void Lokad.Rules.IScope.Write(RuleLevel level, string message)
		{
			// element level: always increase. Scope level is managed through the reporter.
			if (_level < level)
			{
				_level = level;
			}
			_messenger(level, _path, message);
		}

		RuleLevel Lokad.Rules.IScope.Level
		{
			get { return _level; }
		}

		void ReportNoDetach(RuleLevel level)
		{
			// we are managing our own state, but should touch the parent, not
			// the reported one (as we are mixing all the errors).
			if (_level < level)
			{
				_level = level;
			}
		}
	}
}
