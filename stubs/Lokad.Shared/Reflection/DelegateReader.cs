// Stands in for the maker's shared library (Lokad.Reflection), which can't be had.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Lokad.Reflection
{
	/// <summary>
	/// Reads the IL of a delegate's method to find the members it reads.
	/// </summary>
	static class DelegateReader
	{
		static readonly Dictionary<short, OpCode> Codes = LoadCodes();

		static Dictionary<short, OpCode> LoadCodes()
		{
			var codes = new Dictionary<short, OpCode>();
			foreach (var field in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				var code = (OpCode) field.GetValue(null);
				codes[code.Value] = code;
			}
			return codes;
		}

		/// <summary>
		/// Lists the fields and methods the delegate's body refers to, in IL order.
		/// </summary>
		public static IList<MemberInfo> ListMembers(Delegate function)
		{
			var method = function.Method;
			var members = new List<MemberInfo>();
			var body = method.GetMethodBody();
			if (body == null)
				return members;
			var il = body.GetILAsByteArray();
			var typeArgs = method.DeclaringType != null && method.DeclaringType.IsGenericType
				? method.DeclaringType.GetGenericArguments()
				: null;
			var methodArgs = method.IsGenericMethod ? method.GetGenericArguments() : null;

			var position = 0;
			while (position < il.Length)
			{
				short value = il[position++];
				if (value == 0xFE)
					value = (short) (0xFE00 | il[position++]);
				OpCode code;
				if (!Codes.TryGetValue(value, out code))
					throw new InvalidOperationException("Unknown IL opcode " + value);

				switch (code.OperandType)
				{
					case OperandType.InlineNone:
						break;
					case OperandType.ShortInlineBrTarget:
					case OperandType.ShortInlineI:
					case OperandType.ShortInlineVar:
						position += 1;
						break;
					case OperandType.InlineVar:
						position += 2;
						break;
					case OperandType.InlineI8:
					case OperandType.InlineR:
						position += 8;
						break;
					case OperandType.InlineSwitch:
						var count = BitConverter.ToInt32(il, position);
						position += 4 + 4*count;
						break;
					case OperandType.InlineField:
					case OperandType.InlineMethod:
						var token = BitConverter.ToInt32(il, position);
						position += 4;
						members.Add(method.Module.ResolveMember(token, typeArgs, methodArgs));
						break;
					default:
						position += 4;
						break;
				}
			}
			return members;
		}

		/// <summary>
		/// Name of the last field or property the delegate reads, e.g. "Name" for <c>() => x.Name</c>
		/// and "x" for <c>() => x</c>.
		/// </summary>
		public static string GetMemberName(Delegate function)
		{
			var members = ListMembers(function);
			for (int i = members.Count - 1; i >= 0; i--)
			{
				var member = members[i];
				if (member is FieldInfo)
					return member.Name;
				if (member.Name.StartsWith("get_", StringComparison.Ordinal))
					return member.Name.Substring(4);
			}
			return "<" + function.Method.Name + ">";
		}
	}
}
