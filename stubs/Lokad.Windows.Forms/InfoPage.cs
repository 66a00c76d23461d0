// Stands in for the maker's WinForms kit (Lokad.Windows.Forms wizard controls): the welcome or
// closing page of a wizard, with a side image on the left and a large title above the text.

using System.Drawing;
using System.Windows.Forms;

#if WIZARD_NAMESPACE
namespace Lokad.Windows.Forms.Wizard
#else
namespace Lokad.Windows.Forms
#endif
{
	public class InfoPage : UserControl
	{
		string _pageTitle = "";
		string _pageText = "";
		Image _image;

		public InfoPage()
		{
			DoubleBuffered = true;
			ResizeRedraw = true;
		}

		public string PageTitle
		{
			get { return _pageTitle; }
			set { _pageTitle = value; Invalidate(); }
		}

		public string PageText
		{
			get { return _pageText; }
			set { _pageText = value; Invalidate(); }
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
			var left = 16;
			if (null != _image)
			{
				g.DrawImage(_image, 0, 0, _image.Width, Height);
				left += _image.Width;
			}
			using (var title = new Font(Font.FontFamily, Font.Size * 1.6f, FontStyle.Bold))
			{
				var width = Width - left - 16;
				var titleSize = g.MeasureString(_pageTitle, title, width);
				g.DrawString(_pageTitle, title, SystemBrushes.ControlText, new RectangleF(left, 16, width, titleSize.Height));
				var top = 32 + titleSize.Height;
				g.DrawString(_pageText, Font, SystemBrushes.ControlText, new RectangleF(left, top, width, Height - top - 8));
			}
		}
	}
}
