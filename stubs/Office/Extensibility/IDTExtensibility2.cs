// Stands in for Extensibility.dll: the IDTExtensibility2 interface an Office host calls on a COM add-in
// as it loads, starts and unloads it, with the connect and disconnect modes it passes.
using System;
using System.Runtime.InteropServices;

namespace Extensibility
{
	[Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
	public interface IDTExtensibility2
	{
		void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
		void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
		void OnAddInsUpdate(ref Array custom);
		void OnStartupComplete(ref Array custom);
		void OnBeginShutdown(ref Array custom);
	}

	public enum ext_ConnectMode
	{
		ext_cm_AfterStartup = 0,
		ext_cm_Startup = 1
	}

	public enum ext_DisconnectMode
	{
		ext_dm_HostShutdown = 0,
		ext_dm_UserClosed = 1
	}
}
