// Stands in for the maker's shared library (Lokad.Rules), which can't be had.
using System;
using System.Collections.Generic;
using Lokad.Reflection;

namespace Lokad.Rules
{
	/// <summary>
	/// Validation and message helpers for <see cref="IScope"/>.
	/// </summary>
	public static class ExtendIScope
	{
		/// <summary>
		/// Runs the rules on the value in a child scope named after the member the delegate reads;
		/// a null value is an error and skips the rules.
		/// </summary>
		public static void Validate<T>(this IScope scope, Func<T> reference, params Rule<T>[] rules)
		{
			using (var child = scope.Create(DelegateReader.GetMemberName(reference)))
			{
				child.ValidateInScope(reference(), rules);
			}
		}

		/// <summary>Runs the rules on the item in this scope; a null item is an error and skips the rules.</summary>
		public static void ValidateInScope<T>(this IScope scope, T item, params Rule<T>[] rules)
		{
			if (item == null)
			{
				scope.Error("Object of type '{0}' should not be null", typeof(T).Name);
				return;
			}
			foreach (var rule in rules)
			{
				rule(item, scope);
			}
		}

		/// <summary>Runs the rule on each item, in child scopes named "name[index]".</summary>
		public static void ValidateMany<T>(this IScope scope, IEnumerable<T> items, string name, Rule<T> rule)
		{
			if (items == null)
			{
				scope.Error("Collection '{0}' should not be null", name);
				return;
			}
			var index = 0;
			foreach (var item in items)
			{
				using (var child = scope.Create(name + "[" + index++ + "]"))
				{
					child.ValidateInScope(item, rule);
				}
			}
		}

		/// <summary>Same, named after the member the delegate reads.</summary>
		public static void ValidateMany<T>(this IScope scope, Func<IEnumerable<T>> reference, Rule<T> rule)
		{
			scope.ValidateMany(reference(), DelegateReader.GetMemberName(reference), rule);
		}

		/// <summary>A view of the scope that writes every message one level lower.</summary>
		public static IScope Lower(this IScope scope)
		{
			return new LowerScope(scope, false);
		}

		public static void Error(this IScope scope, string message)
		{
			scope.Write(RuleLevel.Error, message);
		}

		public static void Error(this IScope scope, string format, params object[] args)
		{
			scope.Write(RuleLevel.Error, string.Format(format, args));
		}

		public static void Warn(this IScope scope, string message)
		{
			scope.Write(RuleLevel.Warn, message);
		}

		public static void Warn(this IScope scope, string format, params object[] args)
		{
			scope.Write(RuleLevel.Warn, string.Format(format, args));
		}

		public static void Info(this IScope scope, string message)
		{
			scope.Write(RuleLevel.None, message);
		}

		public static void Info(this IScope scope, string format, params object[] args)
		{
			scope.Write(RuleLevel.None, string.Format(format, args));
		}

		public static bool IsError(this IScope scope)
		{
			return scope.Level >= RuleLevel.Error;
		}
	}
}
