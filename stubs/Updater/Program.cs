// Stand-in for the maker's updater (Update.exe), which the Call Center Calculator starts from
// Lokad.Client.Update.UpdateManager.LaunchUpdater. It only tells what it is and exits.
using System;

namespace Lokad.Update
{
	static class Program
	{
		static void Main()
		{
			Console.WriteLine("Update.exe: stand-in for the updater; nothing is downloaded or installed.");
		}
	}
}
