using System.Configuration;

namespace Lokad.CallCenter.Editor.Properties
{
	/// <summary>
	/// Mono's settings provider saves an empty value for each setting still at its default, and an empty
	/// date reads back as DateTime.MinValue, which the date pickers refuse at the next start. Each value is
	/// set to itself before saving, so it is written out.
	/// </summary>
	internal sealed partial class Settings
	{
		public Settings()
		{
			SettingsSaving += (sender, e) =>
			{
				foreach (SettingsPropertyValue value in PropertyValues)
				{
					value.PropertyValue = value.PropertyValue;
				}
			};
		}
	}
}
