// Stands in for the maker's shared library (Lokad.Enforce), which can't be had.
using System;
using System.Collections.Generic;
using Lokad.Reflection;
using Lokad.Rules;

namespace Lokad
{
	/// <summary>
	/// Argument and state checks that throw on failure.
	/// </summary>
	public static class Enforce
	{
		/// <summary>Throws <see cref="ArgumentNullException"/> naming the argument read by the delegate.</summary>
		public static void Argument<T>(Func<T> argumentReference)
		{
			if (argumentReference() == null)
				throw new ArgumentNullException(DelegateReader.GetMemberName(argumentReference));
		}

		/// <summary>Checks the argument is not null and runs the rules on each of its items.</summary>
		public static void Argument<T>(Func<IEnumerable<T>> argumentReference, params Rule<T>[] rules)
		{
			var items = argumentReference();
			var name = DelegateReader.GetMemberName(argumentReference);
			if (items == null)
				throw new ArgumentNullException(name);
			var messages = Scope.GetMessages(items, name, (list, scope) =>
				{
					var index = 0;
					foreach (var item in list)
					{
						using (var child = scope.Create("[" + index++ + "]"))
						{
							child.ValidateInScope(item, rules);
						}
					}
				});
			if (messages.IsError)
				throw new ArgumentException(messages.ToString(), name);
		}

		public static void Arguments<T1, T2>(Func<T1> first, Func<T2> second)
		{
			Argument(first);
			Argument(second);
		}

		public static void Arguments<T1, T2, T3>(Func<T1> first, Func<T2> second, Func<T3> third)
		{
			Argument(first);
			Argument(second);
			Argument(third);
		}

		public static void That(bool condition)
		{
			if (!condition)
				throw new InvalidOperationException("Condition is not met");
		}

		public static void That(bool condition, string message)
		{
			if (!condition)
				throw new InvalidOperationException(message);
		}

		/// <summary>Runs the rule on the value; throws <see cref="RuleException"/> on error.</summary>
		public static void That<T>(Func<T> reference, Rule<T> rule)
		{
			var messages = Scope.GetMessages(reference(), DelegateReader.GetMemberName(reference), rule);
			if (messages.IsError)
				throw new RuleException(messages);
		}
	}
}
