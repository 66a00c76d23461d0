using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Lokad.Excel.SalesForecasting
{
	/// <summary>
	/// Gives the dialogs opened in its scope the themed (common controls 6) look, which Excel does not
	/// activate for its add-ins: activates, for the scope, an activation context made from the framework's
	/// XPThemes.manifest. Where the framework has no such manifest (not on Windows), it does nothing.
	/// </summary>
	internal class EnableThemingInScope : IDisposable
	{
		private IntPtr cookie;
		private static IntPtr hActCtx;
		private static bool contextCreationSucceeded;

		public EnableThemingInScope(bool enable)
		{
			if (enable && OSFeature.Feature.IsPresent(OSFeature.Themes) && EnsureActivateContextCreated())
			{
				if (!ActivateActCtx(hActCtx, out cookie))
					cookie = IntPtr.Zero;
			}
		}

		public void Dispose()
		{
			if (cookie != IntPtr.Zero)
			{
				DeactivateActCtx(0, cookie);
				cookie = IntPtr.Zero;
			}
		}

		private static bool EnsureActivateContextCreated()
		{
			lock (typeof(EnableThemingInScope))
			{
				if (!contextCreationSucceeded)
				{
					string installDir = Path.GetDirectoryName(typeof(object).Assembly.Location);
					string manifest = Path.Combine(installDir, "XPThemes.manifest");
					if (!File.Exists(manifest))
						return false;
					ACTCTX context = new ACTCTX();
					context.cbSize = Marshal.SizeOf(typeof(ACTCTX));
					context.lpSource = manifest;
					// the manifest names its assemblies relative to the framework folder
					context.lpAssemblyDirectory = installDir;
					context.dwFlags = ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID;
					hActCtx = CreateActCtx(ref context);
					contextCreationSucceeded = hActCtx != new IntPtr(-1);
				}
				return contextCreationSucceeded;
			}
		}

		private const int ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID = 0x004;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct ACTCTX
		{
			public int cbSize;
			public uint dwFlags;
			public string lpSource;
			public ushort wProcessorArchitecture;
			public ushort wLangId;
			public string lpAssemblyDirectory;
			public string lpResourceName;
			public string lpApplicationName;
			public IntPtr hModule;
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr CreateActCtx(ref ACTCTX actctx);

		[DllImport("kernel32.dll")]
		private static extern bool ActivateActCtx(IntPtr hActCtx, out IntPtr lpCookie);

		[DllImport("kernel32.dll")]
		private static extern bool DeactivateActCtx(uint dwFlags, IntPtr lpCookie);
	}
}
