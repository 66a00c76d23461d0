using System.Reflection;

namespace Lokad.Excel.SalesForecasting
{
	/// <summary>
	/// Reaches Excel objects by member name at run time through Type.InvokeMember.
	/// </summary>
	internal class BindingHelper
	{
		public static object GetProperty(object binder, string property, object[] args)
		{
		// A null target or an empty name returns null instead of throwing, so chained lookups on a
		// missing object fall through as null. Errors raised by the member itself arrive wrapped
		// in TargetInvocationException.
		if (binder == null)
			return null;

		if (property == null || string.Empty == property)
			return null;

		return binder.GetType().InvokeMember(property,
			BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance |
			BindingFlags.GetProperty, null, binder, args);
		}

		public static object GetProperty(object binder, string property)
		{
			return GetProperty(binder, property, null);
		}
		public static object GetProperty(object binder, string property, object arg1)
		{
			// The argument is always wrapped, so a null arg1 is passed as one null argument, not
			// as no arguments.
			return GetProperty(binder, property, new object[] { arg1 });
		}

		/// <summary>
		/// PutProperty
		/// </summary>
		public static void PutProperty(object binder, string property, object[] args)
		{
			// A null target or an empty name is silently ignored.
			if (binder == null)
				return;

			if (property == null || string.Empty == property)
				return;

			binder.GetType().InvokeMember(property,
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance |
				BindingFlags.SetProperty, null, binder, args);
		}

		public static void PutProperty(object binder, string property, object arg1)
		{
			PutProperty(binder, property, new object[] { arg1 });
		}
		#region Method
		/// <summary>
		/// InvokeMethod
		/// </summary>
    public static object InvokeMethod(object binder, string property, object[] args)
    {
      if (binder == null)
        return null;

      if (property == null || string.Empty == property)
        return null;

      return binder.GetType().InvokeMember(property,
        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance |
        BindingFlags.InvokeMethod, null, binder, args);
    }

    public static object InvokeMethod(object binder, string property, object arg1)
    {
      return InvokeMethod(binder, property, new object[] { arg1 });
    }

    public static object InvokeMethod(object binder, string property, object arg1, object arg2)
    {
      return InvokeMethod(binder, property, new object[] { arg1, arg2 });
    }

    public static object InvokeMethod(object binder, string property, object arg1, object arg2, object arg3)
    {
      return InvokeMethod(binder, property, new object[] { arg1, arg2, arg3 });
    }

    public static object InvokeMethod(object binder, string property, object arg1, object arg2, object arg3, object arg4)
    {
      return InvokeMethod(binder, property, new object[] { arg1, arg2, arg3, arg4 });
    }

		#endregion
	}
}
