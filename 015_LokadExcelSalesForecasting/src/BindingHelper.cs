/*
 * Late-bound access to members of objects whose type is not known at compile time, such as host
 * automation objects, through Type.InvokeMember. Each group of overloads only packs its loose
 * arguments into an array and forwards to the array form.
 */
using System.Reflection;

namespace Lokad.Excel.SalesForecasting
{
	internal class BindingHelper
	{
		/// <summary>
		/// Returns null without calling anything when target is null or the name is null or empty.
		/// Name matching ignores case, and only instance members declared on the runtime type
		/// itself are considered.
		/// </summary>
		public static object GetProperty(object target, string property, object[] args)
		{
		if (target == null)
			return null;

		if (property == null || string.Empty == property)
			return null;

		return target.GetType().InvokeMember(property,
			BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance |
			BindingFlags.GetProperty, null, target, args);
		}

		public static object GetProperty(object target, string property)
		{
			// A null argument array reads a property that takes no arguments.
			return GetProperty(target, property, null);
		}
		public static object GetProperty(object target, string property, object arg1)
		{
			// Even a null arg1 is passed as one argument, not as none.
			return GetProperty(target, property, new object[] { arg1 });
		}

		/// <summary>
		/// PutProperty
		/// </summary>
		public static void PutProperty(object target, string property, object[] args)
		{
			// Does nothing for a null target or an empty name, so a null returned earlier in a
			// call chain is not reported here.
			if (target == null)
				return;

			if (property == null || string.Empty == property)
				return;

			target.GetType().InvokeMember(property,
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance |
				BindingFlags.SetProperty, null, target, args);
		}

		public static void PutProperty(object target, string property, object arg1)
		{
			PutProperty(target, property, new object[] { arg1 });
		}
		#region Method
		/// <summary>
		/// InvokeMethod
		/// </summary>
    public static object InvokeMethod(object target, string property, object[] args)
    {
      if (target == null)
        return null;

      if (property == null || string.Empty == property)
        return null;

      // Returns whatever the invoked method returns, or null in the null-target and empty-name
      // cases.
      return target.GetType().InvokeMember(property,
        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance |
        BindingFlags.InvokeMethod, null, target, args);
    }

    public static object InvokeMethod(object target, string property, object arg1)
    {
      return InvokeMethod(target, property, new object[] { arg1 });
    }

    public static object InvokeMethod(object target, string property, object arg1, object arg2)
    {
      return InvokeMethod(target, property, new object[] { arg1, arg2 });
    }

    public static object InvokeMethod(object target, string property, object arg1, object arg2, object arg3)
    {
      return InvokeMethod(target, property, new object[] { arg1, arg2, arg3 });
    }

    public static object InvokeMethod(object target, string property, object arg1, object arg2, object arg3, object arg4)
    {
      return InvokeMethod(target, property, new object[] { arg1, arg2, arg3, arg4 });
    }

		#endregion
	}
}
