using System;
using System.Drawing;

namespace Renvaren.UIElements
{
	/// <summary>
	/// Screen DPI scale factors (1.0 at 96 DPI) and helpers that scale pixel values by them.
	/// </summary>
	public static class Constants
	{
		static Constants()
		{
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				s_xScale = g.DpiX / 96f;
				s_yScale = g.DpiY / 96f;
			}
		}

		public static float X_DPIScale { get { return s_xScale; } }
		public static float Y_DPIScale { get { return s_yScale; } }

		public static int DPIScaleX(int v)
		{
			return (int)Math.Round(v * s_xScale);
		}

		public static int DPIScaleY(int v)
		{
			return (int)Math.Round(v * s_yScale);
		}

		public static Size DPIScaleSize(int v)
		{
			return new Size(DPIScaleX(v), DPIScaleY(v));
		}

		public static Size DPIScaleSize(int w, int h)
		{
			return new Size(DPIScaleX(w), DPIScaleY(h));
		}

		public static Thickness DPIScaleThickness(int l, int t, int r, int b)
		{
			return new Thickness(DPIScaleX(l), DPIScaleY(t), DPIScaleX(r), DPIScaleY(b));
		}

		private static float s_xScale, s_yScale;
	}
}
