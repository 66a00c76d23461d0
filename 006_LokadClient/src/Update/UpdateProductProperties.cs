using System;

namespace Lokad.Client.Update
{
	/// <summary>
	/// Update manager configuration
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
	public sealed class UpdateProductProperties
	{
		/// <summary>
		/// Gets current product version
		/// </summary>
		public readonly Version Version;

		public readonly Result<string> UpdaterLocation;

		/// <summary>
		/// Path or url of the manifest file that contains the latest version of the product.
		/// </summary>
		public readonly Uri ManifestUrl;

		/// <summary>
		/// Informs user, whether product needs to be restarted, when it is updated
		/// </summary>
		public readonly bool RestartIsRecommended;

		public UpdateProductProperties(Version version, Result<string> updaterLocation, Uri deploymentManifestUrl, bool restartIsRecommended)
		{
			Version = version;
			RestartIsRecommended = restartIsRecommended;
			ManifestUrl = deploymentManifestUrl;
			UpdaterLocation = updaterLocation;
		}
	}
}
