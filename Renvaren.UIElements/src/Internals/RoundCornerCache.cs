/*
 * Draws small solid triangle bitmaps and shares them through a static list, matched by width,
 * colour and direction. TriangleAddRef returns a 1-based short index, either raising a matching
 * item's count or storing a new item in the first freed slot. DelRef lowers the count and disposes
 * the bitmap at zero, leaving a null slot so other indices stay valid.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Renvaren.UIElements.Internals
{
	internal enum CacheItemType
	{
		Undefined,
		TriangleUp,
		TriangleDown,
		TriangleLeft,
		TriangleRight,
	}

	internal class BitmapItem
	{
		internal BitmapItem(int width, Color color, CacheItemType type)
		{
			m_width = width;
			m_color = color;
			m_type = type;
			// The arrow is two pixels narrower than width; each row is two pixels wider than the one before.
			int b = width - 2, h = (b + 1) / 2;
			bool vertical = type == CacheItemType.TriangleUp || type == CacheItemType.TriangleDown;
			// Left and right arrows swap the axes: h wide and b tall.
			m_bitmap = vertical ? new Bitmap(b, h) : new Bitmap(h, b);
			using (Graphics g = Graphics.FromImage(m_bitmap))
			using (SolidBrush brush = new SolidBrush(color))
			{
				for (int i = 0; i < h; i++)
				{
					// Example: width 9 gives b 7 and h 4. The rows run from offset 3 with length 1
					// up to offset 0 with length 7.
					int from = h - 1 - i, len = b - 2 * from;
					// Up and Left put the one-pixel tip at row 0; Down and Right mirror it.
					int row = type == CacheItemType.TriangleUp || type == CacheItemType.TriangleLeft ? i : h - 1 - i;
					g.FillRectangle(brush, vertical ? new Rectangle(from, row, len, 1) : new Rectangle(row, from, 1, len));
				}
			}
		}

		public Bitmap TriangleBmp
		{
			get { return m_bitmap; }
		}

		internal bool Matches(int width, Color color, CacheItemType type)
		{
			return m_width == width && m_color == color && m_type == type;
		}

		internal int m_refCount = 1;
		private int m_width;
		private Color m_color;
		private CacheItemType m_type;
		internal Bitmap m_bitmap;
	}

	/// <summary>
	/// Shared, reference-counted drawing bitmaps. An index is 1-based; 0 means no item.
	/// </summary>
	internal static class RoundCornerCache
	{
		public static short TriangleAddRef(int width, Color color, CacheItemType type)
		{
			// A width of 2 or less would give a bitmap of no width, so index 0 is returned.
			if (width <= 2)
				return 0;
			lock (s_items)
				return AddRef(width, color, type);
		}

		private static short AddRef(int width, Color color, CacheItemType type)
		{
			int free = -1;
			// One pass both finds a match and remembers the first null slot.
			for (int i = 0; i < s_items.Count; i++)
			{
				BitmapItem item = s_items[i];
				if (item == null)
				{
					if (free < 0)
						free = i;
				}
				else if (item.Matches(width, color, type))
				{
					item.m_refCount++;
					return (short)(i + 1);
				}
			}
			BitmapItem newItem = new BitmapItem(width, color, type);
			if (free < 0)
			{
				s_items.Add(newItem);
				// After Add, the count equals the new item's 1-based position.
				return (short)s_items.Count;
			}
			s_items[free] = newItem;
			return (short)(free + 1);
		}

		public static bool IsValidTriangle(short index, int width, Color color, CacheItemType type)
		{
			BitmapItem item = (BitmapItem)Get(index);
			return item != null && item.Matches(width, color, type);
		}

		public static object Get(short index)
		{
			// Index 0 and out-of-range indices give null. This read takes no lock.
			return index > 0 && index <= s_items.Count ? s_items[index - 1] : null;
		}

		/// <summary>
		/// Releases one reference and sets index to 0; the bitmap goes with the last reference.
		/// Locked, as finalizers call it too.
		/// </summary>
		public static void DelRef(ref short index)
		{
			lock (s_items)
			{
				BitmapItem item = (BitmapItem)Get(index);
				// An invalid index changes nothing, but the caller's index is still set to 0.
				if (item != null && --item.m_refCount == 0)
				{
					item.m_bitmap.Dispose();
					s_items[index - 1] = null;
				}
			}
			index = 0;
		}

		private static List<BitmapItem> s_items = new List<BitmapItem>();
	}
}
