using System.Drawing;
using System.Windows.Forms;

namespace Renvaren.UIElements.Themes
{
	public enum ResourceImagesName
	{
		ArrowRight,
	}

	/// <summary>
	/// The default theme: system colours and fonts, slightly rounded corners.
	/// </summary>
	public class UITheme
	{
		/// <summary>The corner radius the theme gives controls; below 0 it gives none.</summary>
		public int DefaultCornerRadius
		{
			get { return Constants.DPIScaleX(3); }
		}

		public UIDefaultColors DefaultColors { get { return m_colors; } }
		public UIDefaultFonts DefaultFonts { get { return m_fonts; } }

		/// <summary>Draws the theme image name.</summary>
		public Bitmap LoadImage(ResourceImagesName name)
		{
			int s = Constants.DPIScaleX(12);
			Bitmap bmp = new Bitmap(s, s);
			using (Graphics g = Graphics.FromImage(bmp))
			using (Pen pen = new Pen(SystemColors.GrayText, Constants.DPIScaleX(2)))
			{
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.DrawLines(pen, new Point[] { new Point(s / 3, s / 6), new Point(2 * s / 3, s / 2), new Point(s / 3, 5 * s / 6) });
			}
			return bmp;
		}

		/// <summary>The wheel shading behind rollers; its height is the rollers' default height.</summary>
		public Bitmap RollerBkgnd
		{
			get
			{
				if (m_rollerBkgnd == null)
				{
					int h = Constants.DPIScaleY(150);
					m_rollerBkgnd = new Bitmap(4, h);
					for (int y = 0; y < h; y++)
					{
						double d = (y - h / 2.0) / (h / 2.0);
						int c = 255 - (int)(110 * d * d);
						for (int x = 0; x < 4; x++)
							m_rollerBkgnd.SetPixel(x, y, Color.FromArgb(c, c, c));
					}
				}
				return m_rollerBkgnd;
			}
		}

		private Bitmap m_rollerBkgnd;
		private UIDefaultColors m_colors = new UIDefaultColors();
		private UIDefaultFonts m_fonts = new UIDefaultFonts();
	}

	public static class UIThemeManager
	{
		public static UITheme CurrentTheme
		{
			get { return s_theme; }
		}

		private static UITheme s_theme = new UITheme();
	}

	/// <summary>
	/// The theme's colours for the kinds of controls.
	/// </summary>
	public class UIDefaultColors
	{
		/// <summary>A push button: control-coloured face with a border of the given width.</summary>
		public void DefaultButtonAppearance(UIElementAppearance p, int borderThickness)
		{
			p.Normal.m_background = Brush(SystemColors.Control, SystemColors.ControlDark, borderThickness);
			p.Focused.m_background = Brush(SystemColors.Control, SystemColors.Highlight, borderThickness);
			p.Pressed.m_background = Brush(SystemColors.ControlDark, SystemColors.ControlDarkDark, borderThickness);
			p.Disabled.m_background = Brush(SystemColors.Control, SystemColors.ControlLight, borderThickness);
			SetTexts(p, SystemColors.ControlText);
		}

		/// <summary>A box: window-coloured with a border; focusBorder marks focus with the border.</summary>
		public void DefaultControlAppearance(UIElementAppearance p, int borderThickness, bool focusBorder)
		{
			p.Normal.m_background = Brush(SystemColors.Window, SystemColors.ControlDark, borderThickness);
			if (focusBorder)
				p.Focused.m_background = Brush(SystemColors.Window, SystemColors.Highlight, borderThickness);
			p.Disabled.m_background = Brush(SystemColors.Control, SystemColors.ControlDark, borderThickness);
			SetTexts(p, SystemColors.WindowText);
		}

		/// <summary>A label: no background.</summary>
		internal void DefaultLabelAppearance(UIElementAppearance p)
		{
			p.Normal.m_background = new UIBrush();
			SetTexts(p, SystemColors.ControlText);
		}

		private static void SetTexts(UIElementAppearance p, Color fore)
		{
			p.Text.ForeColor = fore;
			UIText disabled = new UIText();
			disabled.ForeColor = SystemColors.GrayText;
			p.Disabled.SetText(disabled);
		}

		private static UIBrush Brush(Color back, Color border, int thickness)
		{
			UIBrush b = new UIBrush();
			b.SetBrush(back, border, thickness, false);
			return b;
		}
	}

	public class UIDefaultFonts
	{
		public Font Title
		{
			get
			{
				if (m_title == null)
					m_title = new Font(Control.DefaultFont, FontStyle.Bold);
				return m_title;
			}
		}

		private Font m_title;
	}
}
