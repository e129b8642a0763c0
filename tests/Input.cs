using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renvaren.UIElements;

// Mouse and key input as a host control receives it, for the tests of the UI elements.
static class Input
{
    public static void Mouse(Control c, string ev, int x, int y) =>
        typeof(Control).GetMethod("OnMouse" + ev, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });

    public static void Key(Control c, Keys k) =>
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(k) });

    public static void Type(Control c, string s)
    {
        foreach (char ch in s)
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyPressEventArgs(ch) });
    }

    // Runs the scroll animation or run-out to its end, as the timer would.
    public static void Settle(UIScrollView v)
    {
        while (v.ScrollStep()) Thread.Sleep(5);
    }

    // A press and release in the middle of r (element coordinates) of el, in its host.
    public static void Click(UIElement el, Rectangle r)
    {
        Point p = el.HostLocation;
        int x = p.X + r.X + r.Width / 2, y = p.Y + r.Y + r.Height / 2;
        Mouse(el.Host, "Down", x, y);
        Mouse(el.Host, "Up", x, y);
    }

    public static void Click(UIElement el) => Click(el, new Rectangle(Point.Empty, el.Size));

    // A click in the middle of the cell of index, then the view comes to rest.
    public static void ClickCell(UIListView v, int index)
    {
        Rectangle r = v.GetCellBounds(index);
        r.Offset(v.ContentRectangle.Location);
        Click(v, r);
        Settle(v);
    }
}
