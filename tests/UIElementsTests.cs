/*
 * Tests element-based controls hosted in UIElementControl: labels, buttons, spin buttons, progress
 * bars, layout and mouse hit testing. It also covers GraphicsEx text measurement and the flag and
 * Thickness helpers these rest on. Host wraps one root element, creates its handle and records
 * each invalidated rectangle, so tests can check what a change asks to repaint. Down, Up, Key and
 * Paint call the protected handlers as a form would. Pixel tests paint into a white bitmap and
 * count pixels of a colour class in a region, and timing tests pump the message loop so timers
 * run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Renvaren.Drawing;
using Renvaren.UIElements;
using Renvaren.UIElements.Controls;
using Xunit;

public class UIElementsTests
{
    // The host with its input and paint hooks opened, as a form would drive it.
    class Host : UIElementControl
    {
        public readonly List<Rectangle> Invalid = new List<Rectangle>();
        /// <summary>
        /// The handler is attached after CreateHandle, so Invalid only holds invalidations raised
        /// after construction.
        /// </summary>
        public Host(UIControl element, int w, int h) : base(element)
        {
            Size = new Size(w, h);
            CreateHandle();
            Invalidated += (s, e) => Invalid.Add(e.InvalidRect);
        }
        public void Down(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        public void Up(int x, int y) => OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        /// <summary>
        /// Sends a key down and then its key up, as one full press.
        /// </summary>
        public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); OnKeyUp(new KeyEventArgs(k)); }
        public Bitmap Paint()
        {
            var bmp = new Bitmap(Width, Height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                OnPaint(new PaintEventArgs(g, ClientRectangle));
            }
            return bmp;
        }
    }

    static bool Dark(Color c) => c.R + c.G + c.B < 300;
    static bool Green(Color c) => c.G > 100 && c.R < 80 && c.B < 80;

    /// <summary>
    /// r must lie inside the bitmap, since GetPixel throws for coordinates outside it.
    /// </summary>
    static int Count(Bitmap b, Rectangle r, Func<Color, bool> f)
    {
        int n = 0;
        for (int x = r.Left; x < r.Right; x++)
            for (int y = r.Top; y < r.Bottom; y++)
                if (f(b.GetPixel(x, y))) n++;
        return n;
    }

    [Fact]
    public void LabelFormatsWrapsAndPaintsItsTextBesideTheImage()
    {
        var label = new UILabel { Text = "one two three four five six seven", TextFormat = "<{0}>" };
        var host = new Host(label, 200, 60);
        // TextFormat places Text at {0}, so DisplayText is Text enclosed in angle brackets.
        label.Text = "alpha beta gamma delta epsilon zeta eta theta";
        Assert.Equal("<alpha beta gamma delta epsilon zeta eta theta>", label.DisplayText);
        // With an 80-pixel width limit the wrapped text grows taller. Without wrapping it stays
        // one line and exceeds 80.
        Size wrapped = label.MeasureContentSize(null, new Size(80, int.MaxValue));
        label.WordWrap = false;
        Size line = label.MeasureContentSize(null, new Size(80, int.MaxValue));
        Assert.True(wrapped.Height > line.Height && line.Width > 80);

        var img = new Bitmap(16, 16);
        using (var g = Graphics.FromImage(img)) g.Clear(Color.Red);
        // The red 16x16 image, aligned middle-left, fills the first columns. With padding 4 the
        // text lies to its right, from x 22 on.
        label.Image = img;
        label.ImageAlignment = Renvaren.Drawing.Alignment.MiddleLeft;
        label.TextPadding = new Thickness(4);
        Bitmap b = host.Paint();
        Assert.True(Count(b, new Rectangle(0, 0, 17, 60), c => c.R > 200 && c.G < 50) > 200);
        Assert.True(Count(b, new Rectangle(22, 0, 178, 60), Dark) > 20);
    }

    [Fact]
    public void ButtonClicksByMouseAndKeysTogglesWithAutoCheckAndLooksPressed()
    {
        var button = new UIButton { Text = "OK" };
        var host = new Host(button, 80, 30);
        int clicks = 0;
        button.Click += (s, e) => clicks++;
        Color normal = host.Paint().GetPixel(10, 10);
        // A press changes the look at (10, 10), and releasing inside the button clicks once.
        host.Down(10, 10);
        Assert.True(button.IsPressed);
        Assert.NotEqual(normal, host.Paint().GetPixel(10, 10));
        host.Up(10, 10);
        Assert.Equal(1, clicks);
        Assert.False(button.IsPressed);
        host.Down(10, 10);
        host.Up(200, 10);                      // released outside: cancelled
        Assert.Equal(1, clicks);
        // The mouse press focused the button, so the keys below reach it. Space, Enter and
        // PerformClick each add a click, taking the count from 1 to 4.
        Assert.Same(button, host.FocusedElement);
        host.Key(Keys.Space);
        host.Key(Keys.Enter);
        button.PerformClick();
        Assert.Equal(4, clicks);

        // With AutoCheck a click leaves the button pressed, and Space toggles it back.
        button.AutoCheck = true;
        host.Down(10, 10); host.Up(10, 10);
        Assert.True(button.IsPressed);
        host.Key(Keys.Space);
        Assert.False(button.IsPressed);
    }

    [Fact]
    public void SpinButtonRepeatsWhileHeldWithAnAcceleratingStep()
    {
        var spin = new UISpinButton { AdornmentType = AdornmentType.UpArrow, RepeatDelay = 20, RepeatRate = 10, RepeatIncreaseRate = 3 };
        var host = new Host(spin, 30, 30);
        var steps = new List<int>();
        spin.SpinChanged += (s, e) => steps.Add(e.Increment);
        Assert.True(Count(host.Paint(), new Rectangle(0, 0, 30, 30), Dark) > 5);   // the arrow
        // The press fires one step of 1 at once, before any repeat.
        host.Down(15, 15);
        Assert.Equal(new[] { 1 }, steps);
        // Waits up to two seconds for eight steps while pumping messages so the repeat timer
        // fires.
        var end = DateTime.Now.AddSeconds(2);
        while (steps.Count < 8 && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
        host.Up(15, 15);
        int n = steps.Count;
        // After RepeatDelay, repeats follow at RepeatRate and the increment grows by one after
        // each group of three steps: 1,1,1,2,2,2,3,3.
        Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3, 3 }, steps.GetRange(0, 8));
        // After release no further steps arrive.
        Pump(100);
        Assert.Equal(n, steps.Count);
    }

    [Fact]
    public void ProgressBarTracksValueAndPaintsTheFilledPart()
    {
        // In TextFormat, {1} is replaced by the value and {3} by the maximum.
        var bar = new UIProgressBar { Minimum = 10, Maximum = 110, Step = 30, TextFormat = "{1} of {3}" };
        var host = new Host(bar, 120, 20);
        // 40 minus 50 is -10, which is clamped to Minimum 10.
        bar.Value = 40;
        bar.Increment(-50);
        Assert.Equal(10, bar.Value);
        // Each step adds 30: 10 to 40 to 70.
        bar.PerformStep(); bar.PerformStep();
        Assert.Equal(70, bar.Value);
        Assert.Equal("70 of 110", bar.DisplayText);
        bar.ShowText = false;
        // 60 of the 100-unit range is filled. Along y 10 the fill must have no gap from x 5 to 60
        // and must not reach x 100.
        Bitmap b = host.Paint();
        Assert.True(Count(b, new Rectangle(5, 10, 56, 1), c => !Green(c)) == 0 && !Green(b.GetPixel(100, 10)));   // one fill, no gaps
        // In block style gaps may fall between blocks, so only the ends of the fill are checked.
        bar.BarStyle = ProgressBarBarStyle.ContinuousBlocks;
        b = host.Paint();
        Assert.True(Green(b.GetPixel(5, 10)) && Green(b.GetPixel(56, 10)) && !Green(b.GetPixel(100, 10)));

        // A vertical bar fills from the bottom up.
        bar.Orientation = Orientation.Vertical;
        host.Size = new Size(20, 120);
        b = host.Paint();
        Assert.True(Green(b.GetPixel(10, 110)) && !Green(b.GetPixel(10, 10)));

        // The marquee moves while running and freezes when stopped, and it leaves Value at 70.
        bar.BarStyle = ProgressBarBarStyle.MarqueeContinuous;
        int at = MarqueeAt(host);
        bar.StartMarquee();
        Pump(400);
        bar.StopMarquee();
        int stopped = MarqueeAt(host);
        Pump(300);
        Assert.True(stopped != at && MarqueeAt(host) == stopped);
        Assert.Equal(70, bar.Value);
    }

    static void Pump(int ms)
    {
        var end = DateTime.Now.AddMilliseconds(ms);
        while (DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
    }

    // The lowest green row of a vertical bar.
    static int MarqueeAt(Host host)
    {
        Bitmap b = host.Paint();
        for (int y = b.Height - 1; y >= 0; y--)
            if (Green(b.GetPixel(10, y))) return y;
        return -1;
    }

    [Fact]
    public void ProgressBarRepaintsTheVacatedPartWhenTheValueDrops()
    {
        var bar = new UIProgressBar { ShowText = false, Value = 80 };
        var host = new Host(bar, 120, 20);
        Bitmap b = host.Paint();
        // painted is the rightmost green column along y 10 for value 80.
        int painted = Enumerable.Range(0, 120).Last(x => Green(b.GetPixel(x, 10)));
        host.Invalid.Clear();
        bar.Value = 20;
        Assert.Contains(host.Invalid, r => r.Left <= 40 && r.Right > painted);    // every pixel the fill covered
        bar.ProgressBackground.BorderColor = Color.Black;
        bar.ProgressBackground.BorderThickness = 4;    // the bar is painted inside this border
        // Going to 25 before clearing the list means only the change from 25 to 50 is recorded.
        bar.Value = 25;
        host.Invalid.Clear();
        bar.Value = 50;                                // painted from x 6 to 60
        Assert.Contains(host.Invalid, r => r.Left <= 6 && r.Right >= 60);
    }

    [Fact]
    public void BounceMarqueeReflectsAtTheNearEdge()
    {
        var bar = new UIProgressBar { ShowText = false, BarStyle = ProgressBarBarStyle.MarqueeContinuous,
            MarqueeStyle = ProgressBarMarqueeStyle.Bounce, Step = 30 };
        var host = new Host(bar, 120, 20);
        // Bar 116 wide, marquee 20: 30..120 turns at 116, back to -34, which reflects to -6.
        for (int i = 0; i < 9; i++)
            bar.PerformStep();
        Bitmap b = host.Paint();
        // The marquee now lies near the left edge, covering x 5 but not x 20.
        Assert.True(Green(b.GetPixel(5, 10)) && !Green(b.GetPixel(20, 10)));
    }

    // The rules the jobs rest on.

    [Fact]
    public void MeasureStringBreaksLinesAtCrLfAndWrapsAtWidth()
    {
        using (var bmp = new Bitmap(1, 1))
        using (var g = Graphics.FromImage(bmp))
        {
            Font f = Control.DefaultFont;
            Size one = GraphicsEx.MeasureString(g, "Hello", f, false);
            // CR LF and a lone CR each break the line, giving two line heights within one pixel.
            Assert.InRange(GraphicsEx.MeasureString(g, "Hello\r\nWorld", f, false).Height, 2 * one.Height - 1, 2 * one.Height + 1);
            Assert.InRange(GraphicsEx.MeasureString(g, "Hello\rWorld", f, false).Height, 2 * one.Height - 1, 2 * one.Height + 1);

            const string text = "one two three four five six";
            Size line = GraphicsEx.MeasureString(g, text, f, false);
            Assert.Equal(one.Height, line.Height);
            // The width overload wraps the text to half its single-line width, so the result fits
            // and spans at least two lines.
            Size wrapped = GraphicsEx.MeasureString(g, text, f, line.Width / 2, false);
            Assert.True(wrapped.Width <= line.Width / 2 && wrapped.Height >= 2 * one.Height);
            // With the last argument true, trailing spaces count toward the width.
            Assert.True(GraphicsEx.MeasureString(g, "Hello   ", f, true).Width > one.Width);
        }
    }

    [Fact]
    public void FlagsNeedAllBitsAndReportChanges()
    {
        var el = new UIElement();
        var ab = ElementInternalFlags.Pressed | ElementInternalFlags.Template;
        // SetFlags returns true only when a flag changed, so setting Pressed a second time returns
        // false.
        Assert.True(el.SetFlags(ElementInternalFlags.Pressed, true));
        Assert.False(el.SetFlags(ElementInternalFlags.Pressed, true));
        // HasFlags needs every bit: only Pressed is set, so the pair is not reported.
        Assert.False(el.HasFlags(ab));
        Assert.True(el.SetFlags(ab, true));
        Assert.True(el.HasFlags(ab));
        // Each flag in the mask (second argument) takes its state from the first: TransparentMouse
        // is set and Pressed and Template are cleared. IsFocusable lies outside the mask and keeps
        // the state it had on the new element.
        el.SetFlags(ElementInternalFlags.TransparentMouse, ab | ElementInternalFlags.TransparentMouse);
        Assert.True(el.HasFlags(ElementInternalFlags.TransparentMouse | ElementInternalFlags.IsFocusable));
        Assert.False(el.HasFlags(ElementInternalFlags.Pressed));
    }

    [Fact]
    public void ThicknessAndLayoutArithmetic()
    {
        var t = new Thickness(1, 2, 3, 4);
        // Sides are left 1, top 2, right 3, bottom 4: x 10+1, y 10+2, width 100-1-3 = 96, height
        // 100-2-4 = 94.
        Assert.Equal(new Rectangle(11, 12, 96, 94), t.ToRectangle(new Rectangle(10, 10, 100, 100)));
        // The extra 5 is added to every side: 16, 17, 86, 84.
        Assert.Equal(new Rectangle(16, 17, 86, 84), t.ToRectangle(new Rectangle(10, 10, 100, 100), 5));
        // All is -1 when the sides differ, otherwise their shared value.
        Assert.Equal(-1, t.All);
        Assert.Equal(4, new Thickness(4).All);
        // Horizontal sides are multiplied by 2 and vertical ones by 0.5: (1,2,3,4) becomes
        // (2,1,6,2).
        t.Scale(2, 0.5f);
        Assert.Equal(new Thickness(2, 1, 6, 2), t);

        var panel = new UIControl();
        var host = new Host(panel, 200, 100);
        // Right and center alignment with margin 5 and size 50x20 in 200x100 gives x 200-5-50 =
        // 145 and y (100-20)/2 = 40.
        var right = new UIButton { Layout = new ElementLayout(HAlignment.Right, VAlignment.Center, new Thickness(5), new Size(50, 20)) };
        // The four numbers are distances from the left, top, right and bottom edges: width
        // 200-10-30 = 160, height 100-20-40 = 40.
        var fill = new UIButton { Layout = new ElementLayout(10, 20, 30, 40) };
        panel.AddElement(right);
        panel.AddElement(fill);
        Assert.Equal(new Rectangle(145, 40, 50, 20), right.Bounds);
        Assert.Equal(new Rectangle(10, 20, 160, 40), fill.Bounds);
        // Resizing the host lays the elements out again: 300-5-50 = 245.
        host.Size = new Size(300, 100);
        Assert.Equal(new Rectangle(245, 40, 50, 20), right.Bounds);
    }

    [Fact]
    public void MouseHitTestingPassesThroughTransparentElements()
    {
        var panel = new UIControl();
        var host = new Host(panel, 200, 100);
        // The button covers the panel except its right 100 pixels. The label, added later, covers
        // the top 50 rows over it.
        var button = new UIButton { Layout = new ElementLayout(0, 0, 100, 0) };
        var label = new UILabel { Text = "over the button", Layout = new ElementLayout(0, 0, 100, 50) };
        panel.AddElement(button);
        panel.AddElement(label);
        int clicks = 0;
        button.Click += (s, e) => clicks++;
        // The click at y 20 passes through the label to the button.
        host.Down(20, 20); host.Up(20, 20);
        Assert.Equal(1, clicks);
        // Once TransparentMouse is cleared the label catches the click at y 20. At y 80, below the
        // label, the button still gets it.
        label.SetFlags(ElementInternalFlags.TransparentMouse, false);
        host.Down(20, 20); host.Up(20, 20);
        Assert.Equal(1, clicks);
        host.Down(20, 80); host.Up(20, 80);
        Assert.Equal(2, clicks);
    }
}
