// Stands in for the Office type library (office.dll, namespace Microsoft.Office.Core): the command bars an
// add-in adds to its host, their controls and buttons, a button's face (copied and pasted through the system
// clipboard, as Office does) and its Click event, which the host raises when the button is clicked (Execute).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public enum MsoBarPosition
	{
		msoBarTop = 1
	}

	public enum MsoControlType
	{
		msoControlButton = 1
	}

	public enum MsoButtonStyle
	{
		msoButtonCaption = 2,
		msoButtonIconAndCaption = 3
	}

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	/// <summary>The host's command bars, found by name or 1-based index.</summary>
	public class CommandBars
	{
		readonly List<CommandBar> bars = new List<CommandBar>();

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			var bar = new CommandBar((string) Name, (MsoBarPosition) Position, true.Equals(Temporary));
			bars.Add(bar);
			return bar;
		}

		public int Count
		{
			get { return bars.Count; }
		}

		public CommandBar this[object Index]
		{
			get { return Index is string ? bars.Find(b => b.Name == (string) Index) : bars[Convert.ToInt32(Index) - 1]; }
		}
	}

	public class CommandBar
	{
		internal CommandBar(string name, MsoBarPosition position, bool temporary)
		{
			Name = name;
			Position = position;
			Temporary = temporary;
			Controls = new CommandBarControls();
		}

		public string Name { get; private set; }
		public MsoBarPosition Position { get; private set; }
		/// <summary>A temporary bar is dropped when the host closes.</summary>
		public bool Temporary { get; private set; }
		public bool Visible { get; set; }
		public CommandBarControls Controls { get; private set; }
	}

	public class CommandBarControls
	{
		readonly List<CommandBarControl> controls = new List<CommandBarControl>();

		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			if (!MsoControlType.msoControlButton.Equals(Type))
				throw new ArgumentException("Only buttons can be added: " + Type, "Type");
			var button = new CommandBarButton();
			controls.Add(button);
			return button;
		}

		public int Count
		{
			get { return controls.Count; }
		}

		public CommandBarControl this[int Index]
		{
			get { return controls[Index - 1]; }
		}
	}

	public class CommandBarControl
	{
		public string Tag { get; set; }
		public string Caption { get; set; }
		public string TooltipText { get; set; }
		/// <summary>True puts a separator before the control.</summary>
		public bool BeginGroup { get; set; }
	}

	public class CommandBarButton : CommandBarControl
	{
		Bitmap face = new Bitmap(16, 16);

		public event _CommandBarButtonEvents_ClickEventHandler Click;

		public MsoButtonStyle Style { get; set; }

		/// <summary>The face shown with the caption when the style has an icon.</summary>
		public Bitmap Face
		{
			get { return face; }
		}

		/// <summary>Puts a copy of the button's face on the clipboard.</summary>
		public void CopyFace()
		{
			Clipboard.SetDataObject(new DataObject(new Bitmap(face)), false);
		}

		/// <summary>Takes the clipboard's image as the button's face (kept as it was when the clipboard holds none).</summary>
		public void PasteFace()
		{
			IDataObject data = Clipboard.GetDataObject();
			Bitmap image = data == null ? null : data.GetData(typeof(Bitmap)) as Bitmap;
			if (image != null)
				face = new Bitmap(image);
		}

		/// <summary>Clicks the button: raises Click for each handler attached.</summary>
		public void Execute()
		{
			bool cancelDefault = false;
			if (Click != null)
				Click(this, ref cancelDefault);
		}
	}
}
