using System.Reflection;
using System.Windows.Forms;

namespace Lokad.CallCenter.Editor
{
	/// <summary>
	/// Help > About: product name, version, copyright and maker, read from the assembly attributes.
	/// </summary>
	partial class AboutBox : Form
	{
		public AboutBox()
		{
			// InitializeComponent creates the labels, so it must run before their texts are set.
			InitializeComponent();

			var assembly = Assembly.GetExecutingAssembly();
			Text = "About " + Attribute<AssemblyTitleAttribute>(assembly).Title;
			productNameLabel.Text = Attribute<AssemblyProductAttribute>(assembly).Product;
			// The version comes from the assembly name, not from an attribute.
			versionLabel.Text = "Version " + assembly.GetName().Version;
			copyrightLabel.Text = Attribute<AssemblyCopyrightAttribute>(assembly).Copyright;
			companyNameLabel.Text = Attribute<AssemblyCompanyAttribute>(assembly).Company;
		}

		static T Attribute<T>(Assembly assembly) where T : System.Attribute
		{
			return (T) System.Attribute.GetCustomAttribute(assembly, typeof (T));
		}
	}
}
