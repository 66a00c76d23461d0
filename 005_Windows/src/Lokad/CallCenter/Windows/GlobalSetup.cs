using System;
using System.Reflection;
using Lokad.Api;
using Lokad.Client;
using Lokad.Client.Feedback;
using Lokad.Client.Forms;
using Lokad.Client.Update;
using Lokad.Shared.Forms;

namespace Lokad.CallCenter.Windows
{
	/// <summary>
	/// Just in case if I create unit tests in some near future 
	/// I'm going to need these settings. Good for consistency.
	/// </summary>
	static class GlobalSetup
	{
		static UpdateProductProperties LoadUpdateDetails()
		{
			// The updater file name is fixed and always a success result.
			var fileInvariant = Result<string>.CreateSuccess("Update.exe");
			// The running assembly's version is the one compared against the update manifest.
			var versionInfo = Assembly.GetExecutingAssembly().GetName().Version;
			var manifest = ClientConstants.L3C.ManifestUrl;

			return new UpdateProductProperties(versionInfo, fileInvariant, manifest, true);
		}

		// ReSharper disable MemberHidesStaticFromOuterClass
		internal static Func<Maybe<ServiceConnection>, IFeedbackService> FeedbackBuilder =
			FeedbackFactory.BuildDefaultService;

		/// <summary>
		/// Built once, when the class is first used, and shared by every caller.
		/// </summary>
		internal static readonly UpdateProductProperties Update = LoadUpdateDetails();
		internal static readonly IClientInteractions Interactions = new FormsInteractions("Lokad Call Center Calculator");
		// ReSharper restore MemberHidesStaticFromOuterClass
	}
}
