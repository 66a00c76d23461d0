/*
 * XML-serializable root holding the cached task list; ToModel and FromModel map it to and from
 * CachedTask models one element at a time through CachedTaskData.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using Guidelines;
using Lokad.Api;
using Lokad.Client.Sync;
using Lokad.Rules;
using Sys = System.Configuration;
using Microsoft.Win32;
using Lokad.Diagnostics;

namespace Lokad.Client.Persistence
{
	/// <summary>Cached tasks</summary>
	[XmlData, XmlType]
	public sealed class CachedData
	{
		public CachedTaskData[] Tasks { get; set; }


		public CachedData()
		{
			// Starts with an empty array rather than null, so a new instance holds zero tasks.
			Tasks = new CachedTaskData[0];
		}

		public CachedTask[] ToModel()
		{
			return Tasks.Convert(t => t.ToModel());
		}

		public static CachedData FromModel(CachedTask[] cachedTasks)
		{
			return new CachedData
				{
					Tasks = cachedTasks.Convert(t => CachedTaskData.FromModel(t))
				};
		}
	}
}
