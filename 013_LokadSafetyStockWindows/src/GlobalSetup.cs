using Lokad.Shared.Forms;

namespace Lokad.SafetyStock.Windows
{
	static class GlobalSetup
	{
		internal static readonly IClientInteractions Interactions = new FormsInteractions(ProductConstants.Name);
	}
}
