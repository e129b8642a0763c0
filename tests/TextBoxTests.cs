/*
 * Drives the text box and animated label controls through subclasses that call their protected
 * key, mouse and paint handlers directly. Each test then checks the resulting text, selection,
 * scroll position or painted pixels. Box and Ticker create their window handle in the constructor,
 * before any input is fed. Shoot renders a paint handler into a white bitmap, and Count with Dark
 * turns that picture into numbers the assertions compare. Pump lets timer-driven animation run for
 * a fixed wall-clock time by processing the message queue on the test thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.UIElements;
using Renvaren.UIElements.Controls;
using Xunit;

public class TextBoxTests
{
    // The controls with their input and paint hooks opened, as a form would drive them.
    class Box : UITextBoxControl
    {
        /// <summary>
        /// The 200x24 default is set before the handle is created. The inner element is focused so
        /// Type and Key edit it without a prior click.
        /// </summary>
        public Box(int w = 200, int h = 24)
        {
            Size = new Size(w, h);
            CreateHandle();
            UIControl.Focus();
        }
        /// <summary>
        /// One KeyPress is raised per character and no KeyDown, so Type only exercises character
        /// insertion.
        /// </summary>
        public void Type(string s) { foreach (char c in s) OnKeyPress(new KeyPressEventArgs(c)); }
        public void Key(Keys k) => OnKeyDown(new KeyEventArgs(k));
        /// <summary>
        /// A down at x0, a single move to x1 and an up at x1, all at height y. With x0 equal to x1
        /// this is a plain click.
        /// </summary>
        public void Drag(int x0, int x1, int y)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x0, y, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x1, y, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x1, y, 0));
        }
        public Bitmap Shot() => Shoot(this, OnPaint);
    }

    class Ticker : UIAnimatedLabelControl
    {
        public Ticker() { Size = new Size(100, 20); CreateHandle(); }
        public Bitmap Shot() => Shoot(this, OnPaint);
    }

    /// <summary>
    /// The bitmap is cleared to white first, so any other pixel comes from the paint handler. The
    /// Graphics is disposed before the bitmap is returned.
    /// </summary>
    static Bitmap Shoot(Control c, Action<PaintEventArgs> paint)
    {
        var bmp = new Bitmap(c.Width, c.Height);
        using (var g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            paint(new PaintEventArgs(g, c.ClientRectangle));
        }
        return bmp;
    }

    static int Count(Bitmap b, Func<Color, bool> f)
    {
        int n = 0;
        for (int x = 0; x < b.Width; x++)
            for (int y = 0; y < b.Height; y++)
                if (f(b.GetPixel(x, y))) n++;
        return n;
    }

    /// <summary>
    /// The channel sum must be below 300. Black text (0) counts, while white (765) and mid grey
    /// 128,128,128 (384) do not.
    /// </summary>
    static bool Dark(Color c) => c.R + c.G + c.B < 300;

    /// <summary>
    /// Waits ms milliseconds of wall time, calling DoEvents every 5 ms so timer ticks are
    /// dispatched on this thread.
    /// </summary>
    static void Pump(int ms)
    {
        var end = DateTime.Now.AddMilliseconds(ms);
        while (DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
    }

    [Fact]
    public void TypingSelectingAndReplacingTheSelection()
    {
        var box = new Box();
        box.Type("Hello world");
        Assert.Equal("Hello world", box.Text);
        // Three shift+left presses from the end of "Hello world" select its last three characters.
        box.Key(Keys.Left | Keys.Shift);
        box.Key(Keys.Left | Keys.Shift);
        box.Key(Keys.Left | Keys.Shift);
        Assert.Equal("rld", box.SelectedText);
        // Typing replaces the selection: "Hello wo" plus "ld!" gives "Hello wold!".
        box.Type("ld!");
        Assert.Equal("Hello wold!", box.Text);
        // Back removes "!", Home moves the caret to 0, and Delete removes "H", leaving "ello
        // wold".
        box.Key(Keys.Back);
        box.Key(Keys.Home);
        box.Key(Keys.Delete);
        Assert.Equal("ello wold", box.Text);

        // With HideSelection off the highlight is painted, which the blue-pixel count below relies
        // on.
        box.HideSelection = false;
        // Dragging from x 1 to x 199 across the 200-pixel box selects all nine characters.
        box.Drag(1, 199, 12);
        Assert.Equal("ello wold", box.SelectedText);
        Assert.True(Count(box.Shot(), c => c.B > 150 && c.R < 120) > 50);    // the highlight
        // A click at the right edge clears the selection and puts the caret after the last
        // character, index 9.
        box.Drag(199, 199, 12);
        Assert.False(box.IsTextSelection);
        Assert.Equal(9, box.SelectionStart);
    }

    [Fact]
    public void MultilineWrapsAndEnterStartsANewLineOrClicksTheAcceptButton()
    {
        var box = new Box(80, 80) { Multiline = true, Text = "one two three four five six" };
        // In an 80-wide box the text wraps, so shift+down from the start selects only the first
        // visual line, ending with the space where it broke.
        box.Key(Keys.Down | Keys.Shift);
        string first = box.SelectedText;
        Assert.True(first.Length > 3 && first.Length < 20 && first.EndsWith(" "), first);
        // Without word wrap there is a single line, so shift+down from Home has no line below and
        // selects nothing.
        box.WordWrap = false;
        box.Key(Keys.Home);
        box.Key(Keys.Down | Keys.Shift);
        Assert.False(box.IsTextSelection);

        var ok = new UIButton();
        int clicks = 0;
        ok.Click += (s, e) => clicks++;
        box.AcceptButton = ok;
        // While AcceptsReturn is still on, Return in a multiline box inserts CR LF at the caret,
        // position 0, instead of clicking the accept button.
        box.Key(Keys.Return);
        Assert.Equal("\r\none two three four five six", box.Text);
        // Once AcceptsReturn is off, and again once the box is single-line, Return clicks the
        // accept button, giving the two counted clicks.
        box.AcceptsReturn = false;
        box.Key(Keys.Return);
        box.Multiline = false;
        box.Key(Keys.Return);
        Assert.Equal(2, clicks);

        box = new Box(80, 80) { Multiline = true, Text = "ab\r\ncd" };
        // Ctrl+End puts the caret at index 6, after "cd". Shift+up moves it to index 2 on the line
        // above, so CR LF and "cd" are selected.
        box.Key(Keys.End | Keys.Control);
        box.Key(Keys.Up | Keys.Shift);
        Assert.Equal("\r\ncd", box.SelectedText);
        box.Key(Keys.Left | Keys.Shift);
        Assert.Equal("b\r\ncd", box.SelectedText);
        // The selection shrinks from its left end: the first right drops "b" and the second skips
        // both CR and LF, leaving "cd".
        box.Key(Keys.Right | Keys.Shift);
        box.Key(Keys.Right | Keys.Shift);    // over the CR LF pair at once
        Assert.Equal("cd", box.SelectedText);
        // Left with a selection collapses the caret to the selection's start, index 4, rather than
        // one before it.
        box.Key(Keys.Left);
        Assert.Equal(4, box.SelectionStart);
        Assert.False(box.IsTextSelection);
    }

    [Fact]
    public void WrappedMultilineKeepsItsLeftEdgeWhileTyping()
    {
        // For every width from 60 to 99, typing text that wraps must never scroll horizontally.
        for (int w = 60; w < 100; w++)
        {
            var box = new Box(w, 80) { Multiline = true };
            box.Type("one two three four five six");
            Assert.Equal(0, box.ScrollPosition.X);
        }
    }

    [Fact]
    public void ReadOnlyMaxLengthCasingAndPasswordChar()
    {
        // In read-only mode, typing, backspace and Paste all leave "abc" unchanged.
        var box = new Box { ReadOnly = true, Text = "abc" };
        box.Type("x");
        box.Key(Keys.Back);
        box.Paste("y");
        Assert.Equal("abc", box.Text);

        box.ReadOnly = false;
        // With MaxLength 5 and upper casing, only "DE" of "def" fits, giving "abcDE".
        box.MaxLength = 5;
        box.CharacterCasing = UITextBoxCharacterCasing.Upper;
        box.Key(Keys.End);
        box.Type("def");
        Assert.Equal("abcDE", box.Text);
        // Select(1, 2) covers "bc", and the three characters kept leave room for two. Only "XY" of
        // the uppercased first line goes in, and it stays selected.
        box.Select(1, 2);
        box.Paste("xyz\r\nmore", true);        // one line, cut to the room left
        Assert.Equal("aXYDE", box.Text);
        Assert.Equal("XY", box.SelectedText);

        // "iiii" paints few dark pixels. With PasswordChar 'W' each character is drawn as a wide
        // W, adding over 40 dark pixels, while Text still returns the real characters.
        box.Text = "iiii";
        int plain = Count(box.Shot(), Dark);
        box.PasswordChar = 'W';
        Assert.True(Count(box.Shot(), Dark) > plain + 40);
        Assert.Equal("iiii", box.Text);
    }

    [Fact]
    public void PlaceholderShowsWhileEmpty()
    {
        // The placeholder is drawn in red, so counting strongly red pixels tells whether it is
        // showing.
        var box = new Box { DefaultText = "Search", DefaultTextColor = Color.Red };
        Func<int> red = () => Count(box.Shot(), c => c.R > 150 && c.G < 100);
        Assert.True(box.UIControl is UITextBox t && t.IsDefaultTextVisible);
        Assert.True(red() > 20);
        box.Type("a");
        Assert.Equal(0, red());
        // Deleting the only character empties the box again, so the placeholder returns. An empty
        // DefaultText then shows nothing.
        box.Key(Keys.Back);
        Assert.True(red() > 20);
        box.DefaultText = "";
        Assert.Equal(0, red());
    }

    [Fact]
    public void EmbeddedButtonRaisesButtonClickAndKeepsTheFocus()
    {
        var box = new Box { Text = "abc" };
        var clear = new UIButton { Text = "x", Size = new Size(20, 20) };
        box.Buttons.Add(clear);
        int clicks = 0;
        box.ButtonClick += (s, e) => { clicks++; box.Text = ""; };
        // The button sits at the right end, 4 pixels from the edge, with its height cut to 18
        // inside the 24-high box.
        Assert.Equal(new Rectangle(176, 3, 20, 18), clear.Bounds);
        // A click at x 185 lands inside the button, so ButtonClick fires and the handler clears
        // the text. Focus stays on the text element rather than moving to the button.
        box.Drag(185, 185, 12);
        Assert.Equal(1, clicks);
        Assert.Equal("", box.Text);
        Assert.Same(box.UIControl, box.FocusedElement);
        box.Buttons.Clear();
        box.Type("a text that runs to the right end");
        // With the buttons removed, the same click lands in the text and moves the caret past
        // index 20.
        box.Drag(185, 185, 12);
        Assert.True(box.SelectionStart > 20);
    }

    [Fact]
    public void AnimatedLabelScrollsALongTextOnlyAndStops()
    {
        // Text that fits the 100-pixel label does not start an animation.
        var label = new Ticker { Text = "short" };
        Assert.False(label.StartAnimation());
        Assert.False(label.AnimationStarted);

        // Forty spaces push the tail far past 100 pixels. The left function returns the first
        // column holding a dark pixel, or -1 if none does.
        label.Text = "WWWW" + new string(' ', 40) + "a long tail";
        label.AnimationType = AnimationType.LeftToRight;
        label.AnimationSpeed = 6000;
        Func<int> left = () => { Bitmap b = label.Shot(); for (int x = 0; x < b.Width; x++) for (int y = 0; y < b.Height; y++) if (Dark(b.GetPixel(x, y))) return x; return -1; };
        int start = left();
        Assert.True(label.StartAnimation());
        Assert.True(label.AnimationStarted);
        // After 300 ms the text has moved right. StopAnimation reports true once and false when
        // already stopped.
        Pump(300);
        Assert.True(label.StopAnimation());
        Assert.False(label.StopAnimation());
        int stopped = left();
        Assert.True(stopped > start, $"{start} -> {stopped}");
        // A stopped label no longer moves, and ResetTextPosition puts the text back where it
        // started.
        Pump(200);
        Assert.Equal(stopped, left());
        label.ResetTextPosition();
        Assert.Equal(start, left());
    }
}
