using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Renvaren.Drawing
{
	public enum Alignment
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
		/// <summary>Centered both ways, as MiddleCenter.</summary>
		Center,
		/// <summary>Centered vertically, at the left.</summary>
		VCenter,
	}

	[Flags]
	public enum DrawStringOptions
	{
		/// <summary>CR/LF pairs and lone CRs break lines as LF does.</summary>
		ConvertCRLF = 1,
		/// <summary>Text cut at the rectangle ends with "...".</summary>
		Ellipsis = 2,
		NoWordWrap = 4,
	}

	[Flags]
	public enum RoundedCornerStyles
	{
		None = 0,
		TopLeft = 1,
		TopRight = 2,
		BottomLeft = 4,
		BottomRight = 8,
		AllCorners = 15,
	}

	public enum FillDirection
	{
		LeftRight,
		BottomUp,
	}

	/// <summary>
	/// String and image drawing helpers. Strings are measured and drawn with the same layout rules.
	/// </summary>
	public static class GraphicsEx
	{
		/// <summary>Measures s wrapped at width; line breaks are taken as ConvertCRLF draws them.</summary>
		public static Size MeasureString(Graphics g, string s, Font f, int width, bool measureTrailingSpaces)
		{
			using (StringFormat sf = CreateFormat(DrawStringOptions.ConvertCRLF, Alignment.TopLeft))
			{
				if (measureTrailingSpaces)
					sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				return Size.Ceiling(g.MeasureString(ConvertCRLF(s), f, width, sf));
			}
		}

		/// <summary>Measures s unwrapped; only line breaks start new lines.</summary>
		public static Size MeasureString(Graphics g, string s, Font f, bool measureTrailingSpaces)
		{
			using (StringFormat sf = CreateFormat(DrawStringOptions.ConvertCRLF | DrawStringOptions.NoWordWrap, Alignment.TopLeft))
			{
				if (measureTrailingSpaces)
					sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				return Size.Ceiling(g.MeasureString(ConvertCRLF(s), f, PointF.Empty, sf));
			}
		}

		public static void DrawString(Graphics g, string s, Font f, Color color, Rectangle r, Alignment align, DrawStringOptions options)
		{
			if ((options & DrawStringOptions.ConvertCRLF) != 0)
				s = ConvertCRLF(s);
			using (StringFormat sf = CreateFormat(options, align))
			using (SolidBrush b = new SolidBrush(color))
			{
				g.DrawString(s, f, b, r, sf);
			}
		}

		/// <summary>Draws img at its pixel size, whatever its resolution.</summary>
		public static void DrawImageEx(Graphics g, Image img, int x, int y)
		{
			g.DrawImage(img, new Rectangle(x, y, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
		}

		public static void DrawImageEx(Graphics g, Image img, Rectangle dest, int srcX, int srcY, int srcW, int srcH, object imageAttr)
		{
			g.DrawImage(img, dest, srcX, srcY, srcW, srcH, GraphicsUnit.Pixel, imageAttr as ImageAttributes);
		}

		private static string ConvertCRLF(string s)
		{
			return s == null ? null : s.Replace("\r\n", "\n").Replace('\r', '\n');
		}

		private static StringFormat CreateFormat(DrawStringOptions options, Alignment align)
		{
			StringFormat sf = new StringFormat();
			if ((options & DrawStringOptions.NoWordWrap) != 0)
				sf.FormatFlags |= StringFormatFlags.NoWrap;
			if ((options & DrawStringOptions.Ellipsis) != 0)
			{
				sf.FormatFlags |= StringFormatFlags.LineLimit;
				sf.Trimming = StringTrimming.EllipsisCharacter;
			}
			switch (align)
			{
				case Alignment.TopCenter:
				case Alignment.MiddleCenter:
				case Alignment.BottomCenter:
				case Alignment.Center:
					sf.Alignment = StringAlignment.Center;
					break;
				case Alignment.TopRight:
				case Alignment.MiddleRight:
				case Alignment.BottomRight:
					sf.Alignment = StringAlignment.Far;
					break;
			}
			switch (align)
			{
				case Alignment.MiddleLeft:
				case Alignment.MiddleCenter:
				case Alignment.MiddleRight:
				case Alignment.Center:
				case Alignment.VCenter:
					sf.LineAlignment = StringAlignment.Center;
					break;
				case Alignment.BottomLeft:
				case Alignment.BottomCenter:
				case Alignment.BottomRight:
					sf.LineAlignment = StringAlignment.Far;
					break;
			}
			return sf;
		}
	}
}
