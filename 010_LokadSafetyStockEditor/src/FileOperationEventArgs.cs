using System;

namespace Lokad.SafetyStock.Editor
{
	/// <summary>
	/// Arguments for file operation events.
	/// </summary>
	[Serializable]
	public class FileOperationEventArgs: EventArgs
	{
		private String filePath;
		/// <summary>
		/// Initializes a new instance of the <see cref="FileOperationEventArgs"/> class.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		public FileOperationEventArgs(String filePath)
		{
			this.filePath = filePath;
		}
		/// <summary>
		/// Gets the file path.
		/// </summary>
		/// <value>The file path.</value>
		public String FilePath
		{
			get
			{
				return this.filePath;
			}
		}
	}
}
