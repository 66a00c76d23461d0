using System;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// <para>This command selects all queue identifiers and their names. It has no parameters.</para>
	/// <para>
	/// Select columns must be string.
	/// </para>
	/// </summary>
	[Serializable]
	public class SelectQueueNamesCommand : SqlCommandDefinition
	{
	}
}
