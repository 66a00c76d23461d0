using Lokad.Rules;

namespace Lokad.Client.Rules
{
	/// <summary>Scope of a running work; its messages go to the process view</summary>
	public interface IWorkScope : IScope
	{
		/// <summary>Same path and messages, but its level no longer raises this scope's</summary>
		IWorkScope Detach();
		new IWorkScope Create(string name);
	}
}
