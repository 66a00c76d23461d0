// Stands in for the maker's WinForms kit (Lokad.Windows.Forms wizard controls): the band at the
// top of a wizard page with a bold title, a description below it and an image on the right.

using System.Drawing;
using System.Windows.Forms;

#if WIZARD_NAMESPACE
namespace Lokad.Windows.Forms.Wizard
#else
namespace Lokad.Windows.Forms
#endif
{
	public class Header : UserControl
	{
		string _title = "";
		string _description = "";
		Image _image;

		public Header()
		{
			DoubleBuffered = true;
			ResizeRedraw = true;
		}

		public string Title
		{
			get { return _title; }
			set { _title = value; Invalidate(); }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; Invalidate(); }
		}

		public Image Image
		{
			get { return _image; }
			set { _image = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var g = e.Graphics;
			var right = Width - 8;
			if (null != _image)
			{
				right -= _image.Width;
				g.DrawImage(_image, right, (Height - _image.Height) / 2, _image.Width, _image.Height);
				right -= 8;
			}
			using (var bold = new Font(Font, FontStyle.Bold))
			{
				g.DrawString(_title, bold, SystemBrushes.ControlText, 12, 10);
				var top = 14 + bold.Height;
				g.DrawString(_description, Font, SystemBrushes.ControlText,
					new RectangleF(24, top, right - 24, Height - top - 4));
			}
			g.DrawLine(SystemPens.ControlDark, 0, Height - 2, Width, Height - 2);
			g.DrawLine(SystemPens.ControlLightLight, 0, Height - 1, Width, Height - 1);
		}
	}
}
