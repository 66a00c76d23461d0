// Stands in for the maker's WinForms kit (Lokad.Shared.Forms): runs a rule on an item and shows
// what it reports beside the controls bound to the item's members, through an ErrorProvider.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Lokad.Rules;

namespace Lokad.Shared.Forms
{
	public sealed class Validator<T>
	{
		readonly Control _first;
		readonly ErrorProvider _provider;
		readonly List<KeyValuePair<string, Control>> _bindings = new List<KeyValuePair<string, Control>>();

		/// <summary>
		/// Messages that name no bound member are shown beside <paramref name="first"/>.
		/// </summary>
		public Validator(Control first, ErrorProvider provider)
		{
			_first = first;
			_provider = provider;
		}

		public Validator<T> Bind(Control control, Expression<Func<T, object>> member)
		{
			var body = member.Body;
			var unary = body as UnaryExpression;
			if (null != unary)
				body = unary.Operand;
			_bindings.Add(new KeyValuePair<string, Control>(((MemberExpression) body).Member.Name, control));
			return this;
		}

		public void ClearErrors()
		{
			_provider.SetError(_first, "");
			foreach (var binding in _bindings)
			{
				_provider.SetError(binding.Value, "");
			}
		}

		/// <summary>
		/// Clears the errors, runs the rule and marks the controls of the members it reports a
		/// warning or error on. The result's Level is the worst level written.
		/// </summary>
		public RuleMessages RunRules(T item, Rule<T> rule)
		{
			ClearErrors();
			var messages = Scope.GetMessages(item, typeof(T).Name, rule);
			var texts = new Dictionary<Control, List<string>>();
			foreach (var message in messages.Where(m => m.Level >= RuleLevel.Warn))
			{
				var control = FindControl(message.Path);
				List<string> list;
				if (!texts.TryGetValue(control, out list))
					texts.Add(control, list = new List<string>());
				list.Add(message.Message);
			}
			foreach (var pair in texts)
			{
				_provider.SetError(pair.Key, string.Join(Environment.NewLine, pair.Value.ToArray()));
			}
			return messages;
		}

		/// <summary>
		/// The control bound to the innermost path segment that names a bound member.
		/// </summary>
		Control FindControl(string path)
		{
			var segments = path.Split('.', '[', ']');
			for (int i = segments.Length - 1; i >= 0; i--)
			{
				foreach (var binding in _bindings)
				{
					if (binding.Key == segments[i])
						return binding.Value;
				}
			}
			return _first;
		}
	}
}
