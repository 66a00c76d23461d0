// Stands in for the maker's WinForms kit (Lokad.Shared.Forms): the contract of user interactions,
// written from its callers (004 Program.cs, 005 GlobalSetup.cs and ConfigForm.cs, 006
// ExtendClientInteractions.cs and Update/UpdateController.cs). It lives in namespace Lokad, which
// encloses every caller's namespace, because FormsInteractions must implement it and this
// assembly cannot reference Lokad.Client.

using System;

namespace Lokad
{
	public interface IClientInteractions
	{
		bool Ask(string message);
		void ShowInfo(string message);
		void ShowWarning(string message);
		void FollowHyperlink(Uri url);
	}
}
