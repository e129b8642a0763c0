/*
 * Tests for the option view, a sectioned settings list with checkbox, switch, radio, text, date
 * and page rows. Each test builds sections with the Section and View helpers, then drives the view
 * with clicks on row titles, keys and typed text from the Input helpers. The outcome is checked
 * through item state, selection, page navigation, events and row bounds. ItemBounds returns
 * content coordinates, so ClickRow subtracts the scroll offset before clicking. The last test
 * round-trips sections through XML and compares them with a text summary built by Describe.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Renvaren.UIElements;
using Renvaren.UIElements.Controls;
using Xunit;
using static Input;

public class OptionViewTests
{
    // The option view as the example window hosts it, with sections.
    static UIOptionViewControl View(int height, params OptionSection[] sections)
    {
        // The view is 300 wide; the height lets tests choose whether rows overflow and need
        // scrolling.
        var c = new UIOptionViewControl { Size = new Size(300, height) };
        foreach (OptionSection s in sections)
            c.Sections.Add(s);
        return c;
    }

    static OptionSection Section(string text, params OptionLabel[] items)
    {
        var s = new OptionSection { Text = text };
        foreach (OptionLabel item in items)
            s.Items.Add(item);
        return s;
    }

    /// <summary>
    /// Most assertions go through the inner element rather than the control, since selection and
    /// row bounds live there.
    /// </summary>
    static UIOptionView V(UIOptionViewControl c) => (UIOptionView)c.UIControl;

    // A click in the row of item, on its title.
    static void ClickRow(UIOptionViewControl c, OptionLabel item)
    {
        Rectangle r = V(c).ItemBounds(item);
        // ItemBounds is in content coordinates; the scroll offset is removed to get the visible
        // position. The click covers only the first 20 pixels of the row, away from any right-hand
        // control.
        r.Offset(0, -c.ScrollPosition.Y);
        Click(V(c), new Rectangle(r.X, r.Y, 20, r.Height));
    }

    [Fact]
    public void CheckAndSwitchRowsToggleByClickAndKeys()
    {
        var check = new OptionCheckBox { Text = "Notifications" };
        var dark = new OptionSwitchButton { Text = "Dark mode", FullRowCheck = false };
        var off = new OptionCheckBox { Text = "Disabled", Enabled = false };
        OptionSection general = Section("General", check, off, dark);
        var clicked = new List<OptionItem>();
        general.ItemClicked += (s, e) => clicked.Add(e.Item);
        UIOptionViewControl c = View(300, general);
        ClickRow(c, check);
        Assert.True(check.Checked);
        Assert.Same(check, V(c).SelectedItem);
        // Clicking a disabled row neither toggles it nor moves the selection, and it raises no
        // ItemClicked.
        ClickRow(c, off);
        Assert.False(off.Checked);
        Assert.Same(check, V(c).SelectedItem);

        ClickRow(c, dark);
        // With FullRowCheck off, a click on the row leaves the switch alone; only a click on its
        // right-hand control toggles it.
        Assert.False(dark.Checked);
        Click(V(c), dark.RightControl.Bounds);
        Assert.True(dark.Checked);

        // Up from the switch skips the disabled row and lands on the checkbox; Space then toggles
        // it off.
        Key(c, Keys.Up);
        Key(c, Keys.Space);
        Assert.Same(check, V(c).SelectedItem);
        Assert.False(check.Checked);
        // Clicks are recorded in order: checkbox row, switch row, switch control, then the Space
        // key.
        Assert.Equal(new OptionItem[] { check, dark, dark, check }, clicked);
    }

    [Fact]
    public void RowsArePaintedInTheirSectionsWithTheSelection()
    {
        var check = new OptionCheckBox { Text = "Notifications", Checked = true };
        UIOptionViewControl c = View(300, Section("General", new OptionLabel("Version"), check));
        c.Select(check);
        using (var bmp = new Bitmap(300, 300))
        {
            c.DrawToBitmap(bmp, new Rectangle(0, 0, 300, 300));
            Rectangle r = V(c).ItemBounds(check);
            // The selected row is filled with SelectedRowColor at a point well inside it, past the
            // title's start.
            Assert.Equal(c.SelectedRowColor.ToArgb(), bmp.GetPixel(r.X + 60, r.Y + 3).ToArgb());
            Rectangle box = check.RightControl.Bounds;
            // At least one pixel along the middle of the checked box must be dark (brightness
            // under 0.3), which shows the check is drawn.
            Assert.Contains(Enumerable.Range(box.X, box.Width), x => bmp.GetPixel(x, box.Y + box.Height / 2).GetBrightness() < 0.3f);
            Rectangle version = V(c).ItemBounds(c.Sections[0].Items[0]);
            Assert.NotEqual(bmp.GetPixel(version.X + 60, version.Y + 3).ToArgb(), c.SelectedRowColor.ToArgb());
        }
    }

    [Fact]
    public void RadioRowsAreExclusiveAndSetTheirPagesLabelThenGoBack()
    {
        var daily = new OptionRadioBox { Text = "Daily", Checked = true, ModifyParentsLabel = true, AutoBackOnPrevPage = true };
        var weekly = new OptionRadioBox { Text = "Weekly", ModifyParentsLabel = true, AutoBackOnPrevPage = true };
        var other = new OptionRadioBox { Text = "Other", Checked = true };
        var repeat = new OptionPage("Repeat");
        repeat.Sections.Add(Section("Every", daily, weekly));
        repeat.Sections.Add(Section("Else", other));
        UIOptionViewControl c = View(300, Section("Schedule", repeat));
        ClickRow(c, repeat);
        // The first click opens the Repeat page; the next clicks act on rows of that page.
        ClickRow(c, other);
        Assert.True(other.Checked);
        ClickRow(c, weekly);
        Assert.True(weekly.Checked);
        Assert.False(daily.Checked);
        // Radio exclusivity holds within a section: checking Weekly clears Daily, but Other in
        // another section stays checked.
        Assert.True(other.Checked);
        Assert.Equal("Weekly", repeat.Label);
        // With AutoBackOnPrevPage, checking Weekly already returned to the home page, so there is
        // no previous page to go back to.
        Assert.False(c.BackToPreviousPage());

        // Setting Checked in code also clears the other radio in the section.
        daily.Checked = true;
        Assert.False(weekly.Checked);
    }

    [Fact]
    public void PagesOpenAndGoBackToThePreviousAndTheHomePage()
    {
        var deep = new OptionCheckBox { Text = "Deep" };
        var level2 = new OptionPage("Level 2");
        level2.Sections.Add(Section("B", deep));
        var level1 = new OptionPage("Level 1");
        level1.Sections.Add(Section("A", level2));
        var rows = Enumerable.Range(0, 8).Select(i => new OptionLabel("Row " + i)).ToArray();
        UIOptionViewControl c = View(150, Section("Home", rows), Section("More", level1));
        var events = new List<string>();
        c.OptionPageChanging += (s, e) => events.Add("changing " + e.Item.Text);
        c.OptionPageChanged += (s, e) => events.Add("changed " + e.Item.Text);
        // The scroll on the home page is remembered, so returning home can restore it.
        c.ScrollPosition = new Point(0, 200);
        Point home = c.ScrollPosition;
        ClickRow(c, level1);
        // Opening a page starts it scrolled to the top.
        Assert.Equal(Point.Empty, c.ScrollPosition);
        Key(c, Keys.Down);
        Assert.Same(level2, V(c).SelectedItem);
        ClickRow(c, level2);
        ClickRow(c, deep);
        Assert.True(deep.Checked);

        // Escape goes back one page, to Level 1.
        Key(c, Keys.Escape);
        Key(c, Keys.Down);
        Assert.Same(level2, V(c).SelectedItem);
        ClickRow(c, level2);
        // Going home from Level 2 also leaves Level 1, which is why the event log ends with a
        // Level 2 pair followed by a Level 1 pair.
        Assert.True(c.BackToHomePage());
        Assert.Equal(home, c.ScrollPosition);
        Assert.False(c.BackToHomePage());
        // The first call has to scroll and returns true. The second finds the row already visible
        // and returns false.
        Assert.True(c.EnsureVisible(rows[0]));
        Assert.InRange(c.ScrollPosition.Y, 1, V(c).ItemBounds(rows[0]).Y);
        Assert.False(c.EnsureVisible(rows[0]));
        // Selecting Level 1 scrolls down far enough to show it, past the top of the first row.
        Assert.True(c.Select(level1) && c.ScrollPosition.Y > V(c).ItemBounds(rows[0]).Y);
        // Each page change raises a Changing and a Changed event named after the page opened or
        // left.
        Assert.Equal(new[] { "changing Level 1", "changed Level 1", "changing Level 2", "changed Level 2", "changing Level 2", "changed Level 2",
            "changing Level 2", "changed Level 2", "changing Level 2", "changed Level 2", "changing Level 1", "changed Level 1" }, events);
    }

    [Fact]
    public void TextBoxRowEditsInPlaceAndCommitsWhenLeft()
    {
        var name = new OptionTextBox { Text = "Anna" };
        var other = new OptionLabel("Other");
        UIOptionViewControl c = View(300, Section("General", name, other));
        ClickRow(c, name);
        Assert.True(name.EditMode);
        Assert.Same(name.TextBoxElement, c.FocusedElement);
        // While editing, hit testing inside the row returns the inner text box, not the row.
        Assert.Same(name.TextBoxElement, c.ElementFromPoint(V(c).ItemBounds(name).Location + new Size(30, 5)));
        Key(c, Keys.End);
        Type(c, "Bob");
        Assert.Equal("AnnaBob", name.Text);
        // Moving focus back to the view ends editing.
        V(c).Focus();
        Assert.False(name.EditMode);
        ClickRow(c, name);
        Assert.True(name.EditMode);

        c.Select(other);
        Assert.False(name.EditMode);
        // Selecting another row also ends editing and hides the text box, keeping the typed text.
        Assert.False(name.TextBoxElement.Visible);
        Assert.Equal("AnnaBob", name.Text);
    }

    [Fact]
    public void TextRowKeepsTheArrowKeysOfItsCaretAndItsSpaces()
    {
        var name = new OptionTextBox { Text = "abc" };
        OptionSection general = Section("General", name);
        var clicked = new List<OptionItem>();
        general.ItemClicked += (s, e) => clicked.Add(e.Item);
        UIOptionViewControl c = View(300, general);
        ClickRow(c, name);
        // Calls the protected Control.IsInputKey by reflection, to check that arrow keys go to the
        // text box rather than moving the row selection.
        Func<Keys, bool> input = k => (bool)typeof(Control).GetMethod("IsInputKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { k });
        Assert.True(input(Keys.Left) && input(Keys.Right | Keys.Shift));
        Key(c, Keys.Left);
        Key(c, Keys.Left);
        // The caret sits after "a". Space here does not raise another row click, and the typed "
        // X" lands at the caret, giving "a Xbc".
        Key(c, Keys.Space);
        Type(c, " X");
        Assert.Equal("a Xbc", name.Text);
        // Only the opening click is recorded.
        Assert.Single(clicked);
    }

    [Fact]
    public void EscapeOnTheDatePageGoesBackAfterARollerWasClicked()
    {
        var start = new OptionDateTime("Start");
        UIOptionViewControl c = View(300, Section("Schedule", start));
        ClickRow(c, start);
        var form = (UIDateTimeForm)start.GetForm(V(c));
        Click(form.DateTimeRoller);
        // Clicking a roller moves focus into the date form, away from the option view.
        Assert.NotSame(V(c), c.FocusedElement);
        // Escape must still close the date form even though the view no longer has focus.
        Key(c, Keys.Escape);
        Assert.False(form.Visible);
    }

    [Fact]
    public void DateTimeRowOpensTheDatePageAndTakesTodayOrKeepsItsValueOnCancel()
    {
        var v = new DateTime(2024, 3, 5, 14, 30, 0);
        var start = new OptionDateTime("Start") { CustomFormat = "dd MMM yyyy HH:mm", Value = v };
        UIOptionViewControl c = View(300, Section("Schedule", start));
        Assert.Equal("05 Mar 2024 14:30", start.Text);
        // Changing the format info reformats the row's text, so the form title no longer matches
        // the English text.
        start.DateTimeFormatInfo = new System.Globalization.CultureInfo("fr-FR").DateTimeFormat;

        ClickRow(c, start);
        var form = (UIDateTimeForm)start.GetForm(V(c));
        Assert.True(form.Visible);
        Assert.Equal(start.Text, form.TitleText);
        Assert.NotEqual("05 Mar 2024 14:30", form.TitleText);
        // Cancel closes the form and leaves the value unchanged.
        Click(form.ButtonBar.Button(FormButtonsType.ButtonCancel));
        Assert.Equal(v, start.Value);
        Assert.False(form.Visible);

        ClickRow(c, start);
        // The first custom button sets today's date and keeps the time of day, 14:30.
        Click(form.ButtonBar.Button(FormButtonsType.ButtonCustom1));
        Assert.Equal(DateTime.Today + v.TimeOfDay, start.Value);
        Assert.False(c.BackToPreviousPage());
    }

    [Fact]
    public void CollectionsAddInsertRemoveAndFindByNumberOrName()
    {
        var a = new OptionLabel("A") { Name = "a" };
        var b = new OptionCheckBox { Text = "B", Name = "b" };
        OptionSection s = Section("G", a);
        UIOptionViewControl c = View(300, s);
        int top = V(c).ItemBounds(a).Y;
        // While layout is suspended, inserting a row does not move the existing rows;
        // ResumeElementLayout(true) applies the change.
        c.SuspendElementLayout();
        s.Items.Insert(0, b);
        Assert.Equal(top, V(c).ItemBounds(a).Y);
        c.ResumeElementLayout(true);
        Assert.Same(b, s.Items[0]);
        Assert.Same(a, s.Items["a"]);
        // An item index out of range returns OptionLabel.Empty, while a section index out of range
        // returns null.
        Assert.Same(OptionLabel.Empty, s.Items[5]);
        Assert.Same(b, c.Sections.FindItem("b"));
        Assert.Null(c.Sections[3]);
        Assert.True(V(c).ItemBounds(a).Y > top);

        c.Select(b);
        // Removing the selected item detaches it, clears the selection and closes the gap it left.
        s.Items.Remove(b);
        Assert.Null(b.ParentCollection);
        Assert.Null(V(c).SelectedItem);
        Assert.Equal(top, V(c).ItemBounds(a).Y);
        s.Items.Add(b);
        Assert.True(V(c).ItemBounds(b).Y > top);
        c.Select(b);
        var d = new OptionLabel("D");
        // Replacing an item by name moves ownership to the new item, detaches the old one and
        // drops the selection that pointed at it.
        s.Items["b"] = d;
        Assert.Same(s.Items, d.ParentCollection);
        Assert.Null(b.ParentCollection);
        Assert.Null(V(c).SelectedItem);
        OptionSection t = Section("T");
        // Replacing a section sets the new section's Owner and clears the old one's.
        c.Sections[0] = t;
        Assert.Same(c.Sections, t.Owner);
        Assert.Null(s.Owner);
        c.Sections[0] = s;
        c.Select(a);
        // Removing the section that holds the selected item clears the selection.
        c.Sections.Remove(s);
        Assert.Null(V(c).SelectedItem);
    }

    [Fact]
    public void ItemChangingCancelsOrReplacesAndSelectionChangingVetoes()
    {
        var check = new OptionCheckBox { Text = "N" };
        var name = new OptionTextBox { Text = "anna" };
        UIOptionViewControl c = View(300, Section("G", check, name));
        var changed = new List<OptionItem>();
        c.ItemChanged += (s, e) => changed.Add(e.Item);
        int selections = 0;
        c.SelectionChanged += delegate { selections++; };
        // The handler cancels any change to the checkbox and upper-cases any new text value, so
        // the checkbox stays unchecked and "bob" is stored as "BOB".
        c.ItemChanging += (s, e) =>
        {
            if (e.Item == check)
                e.Cancel = true;
            else
                e.NewValue = ((string)e.NewValue).ToUpper();
        };
        c.Select(check);
        Key(c, Keys.Space);
        Assert.False(check.Checked);
        name.Text = "bob";
        Assert.Equal("BOB", name.Text);
        // The cancelled toggle raises no ItemChanged; only the text change does.
        Assert.Equal(new OptionItem[] { name }, changed);

        // Once selection changes are vetoed, clicking the text row neither selects it nor starts
        // editing. The counter stays at the single change from Select(check).
        c.SelectionChanging += (s, e) => e.Cancel = true;
        ClickRow(c, name);
        Assert.Same(check, V(c).SelectedItem);
        Assert.False(name.EditMode);
        Assert.Equal(1, selections);
    }

    [Fact]
    public void AutoHeightRowsGrowWithWrappedTextAndAFixedHeightWins()
    {
        const string longText = "A long text that wraps onto several lines in a row of this narrow option view.";
        var label = new OptionLabel("Short") { WrapText = true, AutoHeight = true };
        var box = new OptionTextBox { Text = "Short", WrapText = true, AutoHeight = true };
        var below = new OptionLabel("Below");
        UIOptionViewControl c = View(400, Section("G", label, box, below));
        // Short text keeps an auto-height row at the standard RowHeight.
        Assert.Equal(c.RowHeight, V(c).ItemBounds(label).Height);
        int belowTop = V(c).ItemBounds(below).Y;

        label.Text = longText;
        box.Text = longText;
        Assert.True(V(c).ItemBounds(label).Height > c.RowHeight);
        Assert.Equal(V(c).ItemBounds(label).Height, V(c).ItemBounds(box).Height);
        // Both rows grow by the same amount, so the row below moves down by twice that growth.
        Assert.Equal(belowTop + 2 * (V(c).ItemBounds(label).Height - c.RowHeight), V(c).ItemBounds(below).Y);

        // Setting a fixed Height turns AutoHeight off, and that height is used.
        label.Height = 50;
        Assert.False(label.AutoHeight);
        Assert.Equal(50, V(c).ItemBounds(label).Height);
    }

    [Fact]
    public void SectionsAndRowsRoundTripThroughXml()
    {
        var page = new OptionPage("Repeat") { Label = "Daily" };
        page.Sections.Add(Section("Every", new OptionLabel("Inner")));
        UIOptionViewControl c = View(300,
            Section("General", new OptionCheckBox { Text = "N", Checked = true }, new OptionLabel("Wrapped") { WrapText = true, AutoHeight = true },
                new OptionTextBox { Text = "Anna", DefaultText = "Name" }),
            Section("Schedule", page));
        var sb = new StringBuilder();
        using (XmlWriter w = XmlWriter.Create(sb))
            c.Sections.WriteXml(new UIWriter(w), "Sections");
        UIOptionViewControl copy = View(300);
        using (XmlReader r = XmlReader.Create(new StringReader(sb.ToString())))
            copy.Sections.ReadXml(new UIReader(r));
        // Both the original and the copy are reduced to text, so any lost property shows as a
        // string mismatch.
        Assert.Equal(Describe(c.Sections), Describe(copy.Sections));
        // The double space comes from the Label, which adds nothing there, before the Checked
        // value.
        Assert.Contains("OptionCheckBox N  True", Describe(copy.Sections));
        Assert.Contains("[Every: OptionLabel Inner ]", Describe(copy.Sections));
    }

    /// <summary>
    /// Flattens the sections into one line per section: type, text, label and any checkbox, wrap,
    /// auto-height or default-text values. It recurses into the sections of page rows.
    /// </summary>
    static string Describe(OptionSectionCollection sections) =>
        string.Join(" ", sections.Cast<OptionSection>().Select(s => "[" + s.Text + ": " + string.Join(", ", s.Items.Cast<OptionLabel>().Select(i =>
            i.GetType().Name + " " + i.Text + " " + i.Label + (i is OptionCheckBox ? " " + ((OptionCheckBox)i).Checked : "") +
            (i.WrapText ? " wrap" : "") + (i.AutoHeight ? " auto" : "") + (i is OptionTextBox ? " " + ((OptionTextBox)i).DefaultText : "") +
            (i is OptionPage ? " " + Describe(((OptionPage)i).Sections) : ""))) + "]"));
}
