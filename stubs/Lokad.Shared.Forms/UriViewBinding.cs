// Stands in for the maker's WinForms kit (Lokad.Shared.Forms): a named URL for list controls
// (DisplayMember "Name", ValueMember "Url").

using System;

namespace Lokad.Shared.Forms
{
	public sealed class UriViewBinding
	{
		public UriViewBinding(string name, Uri url)
		{
			Name = name;
			Url = url;
		}

		public string Name { get; private set; }
		public Uri Url { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
