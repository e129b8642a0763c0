/*
 * Tests for the list-style elements (plain lists, colour lists, colour rollers and date-time
 * rollers), run by driving mouse input and hit tests through their hosting controls. Each test
 * builds a control and sizes it with Sized, so the element has a layout before any cell is
 * measured. The shared Input helpers (Mouse, ClickCell, Settle) feed it clicks and drags. The
 * results are read back from selection, scroll position and cell geometry. Drag always ends with
 * Settle, so assertions see the resting scroll position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Renvaren.UIElements;
using Renvaren.UIElements.Controls;
using Xunit;
using static Input;

public class ListViewsTests
{
    /// <summary>
    /// Sets the size and forces a layout pass, so CellSize, Columns and ContentRectangle are
    /// computed before the test reads them.
    /// </summary>
    static T Sized<T>(T c, int w, int h) where T : Control
    {
        c.Size = new Size(w, h);
        c.PerformLayout();
        return c;
    }

    // A slow drag by dy (no run-out), then the view comes to rest.
    static void Drag(Control c, UIScrollView v, int x, int y, int dy)
    {
        Mouse(c, "Down", x, y);
        // Four equal steps reach the full offset; for dy = -30 the moves land at y-7, y-15, y-22
        // and y-30 by integer division.
        for (int i = 1; i <= 4; i++) Mouse(c, "Move", x, y + dy * i / 4);
        Thread.Sleep(120);
        Mouse(c, "Up", x, y + dy);
        Settle(v);
    }

    /// <summary>
    /// Rows are named from 1, so index i holds "Item " + (i + 1).
    /// </summary>
    static UIListView Items(int n) => new UIListView { StringData = Enumerable.Range(1, n).Select(i => "Item " + i).ToArray() };

    /// <summary>
    /// Lists the value type of each roller in order, which lets the format tests compare the column
    /// layout directly.
    /// </summary>
    static DateTimeValueType[] Types(UIDateTimeRollerControl c) =>
        c.Rollers.Cast<UIDateTimeValueRoller>().Select(r => r.ValueType).ToArray();

    [Fact]
    public void ListViewScrollsByDragAndSelectsTheClickedRow()
    {
        UIListView list = Items(30);
        var c = Sized(new UIListViewControl(list), 130, 150);
        int h = list.CellSize.Height;
        // Dragging up by three row heights scrolls the content down by exactly three rows. A drag
        // alone must not change the selection.
        Drag(c, list, 50, 120, -3 * h);
        Assert.Equal(3 * h, list.ScrollPosition.Y);
        Assert.Equal(-1, list.SelectedIndex);
        // Index 5 is the sixth row, whose text is "Item 6".
        ClickCell(list, 5);
        Assert.Equal(5, list.SelectedIndex);
        Assert.Equal("Item 6", list.SelectedValue);
    }

    [Fact]
    public void ColorListPicksTheClickedColourAndSelectsByColourIntoView()
    {
        var c = Sized(new UIColorListControl(), 320, 150);
        UIColorList list = c.ColorListElement;
        var changes = new List<int>();
        // Records the index at each change event, so the test can check that a click and a
        // programmatic selection each raise exactly one event.
        c.SelectedIndexChanged += (s, e) => changes.Add(list.SelectedIndex);
        ClickCell(list, 2);
        Assert.Equal("Gray", c.SelectedColorName);
        Assert.Equal(Color.Gray.ToArgb(), c.SelectedColor.ToArgb());
        // (250, 5, 250) is not the exact value of any named colour here. The test expects it to
        // map to Magenta, and the list to scroll so that the selected cell ends inside the visible
        // content.
        c.SelectColor(Color.FromArgb(250, 5, 250), true, 0);
        Assert.Equal("Magenta", c.SelectedColorName);
        Rectangle cell = list.GetCellBounds(list.SelectedIndex);
        Assert.True(list.ScrollPosition.Y > 0 && cell.Bottom <= list.ContentRectangle.Height);
        Assert.Equal(new[] { 2, list.SelectedIndex }, changes);
    }

    [Fact]
    public void ColorListModesBoxSizeAndNames()
    {
        var c = Sized(new UIColorListControl(), 320, 150);
        UIColorList list = c.ColorListElement;
        int cols = list.Columns;
        c.ShowColorName = false;
        c.ColorBoxSize = new Size(20, 20);
        // Hiding names and shrinking the box narrows each cell, so more columns fit in the same
        // 320-pixel width.
        Assert.True(list.Columns > cols);
        Assert.Equal(20 + list.DataTemplate.Padding.Vertical, list.CellSize.Height);

        c.ColorMode = ColorPickerMode.ColorSets;
        Assert.IsType<Renvaren.UIElements.Templates.UIColorSet>(list.DataTemplate);
        Rectangle r = list.GetCellBounds(1);
        // Cell bounds are relative to the content area, so they are shifted into control
        // coordinates before the mouse is pressed there.
        r.Offset(list.ContentRectangle.Location);
        int x = r.X + 2 + 2 * 22 + 10, y = r.Y + r.Height / 2;
        Mouse(c, "Down", x, y);
        Mouse(c, "Up", x, y);
        Assert.Equal("Reds", c.SelectedColorName);
        Assert.Equal(Color.Red.ToArgb(), c.SelectedColor.ToArgb());

        // In UserDefined mode the list takes its colours from CustomColorList, and a colour is
        // reported by the name it was added with.
        c.ColorMode = ColorPickerMode.UserDefined;
        var custom = new ColorList();
        custom.Add(Color.Teal, "Sea");
        custom.Add(Color.Coral, "Reef");
        list.CustomColorList = custom;
        c.SelectedColor = Color.Coral;
        Assert.Equal("Reef", c.SelectedColorName);
        // DataSource accepts no arbitrary string array here; the test expects ArgumentException.
        Assert.Throws<ArgumentException>(() => list.DataSource = new[] { "x" });
    }

    [Fact]
    public void ColorRollerTurnsByClickAndDragWithTitleAndLoop()
    {
        var c = Sized(new UIColorRollerControl(), 200, 150);
        c.ShowRollerTitles = true;
        c.Title = "Colour";
        UIColorRoller r = c.ColorRollerElement;
        // With titles shown, the content area starts below the title row.
        Assert.True(r.ContentRectangle.Y > r.TitleTemplate.FontHeight);
        Assert.Equal("Black", c.SelectedColorName);
        ClickCell(r, 1);
        Assert.Equal("DimGray", c.SelectedColorName);
        int h = r.CellSize.Height;
        // Selecting index 1 scrolls by one row height, so scroll Y tracks the selected index times
        // the row height.
        Assert.Equal(h, r.ScrollPosition.Y);
        Drag(c, r, 100, 100, -2 * h);
        // The drag moves two rows further, from index 1 to index 3, and the scroll follows to 3 *
        // h.
        Assert.Equal("Silver", c.SelectedColorName);
        Assert.Equal(3 * h, r.ScrollPosition.Y);
        c.EnableLoopScroll = true;
        c.SelectedColor = Color.Black;
        // Half a row above FirstRowOffset lies the row before the first entry. With loop scroll
        // on, that row is the last colour, so clicking it wraps the selection from Black to
        // Violet.
        ClickCell(r, r.GetCellAtPoint(new Point(50, r.FirstRowOffset - h / 2)));
        Assert.Equal("Violet", c.SelectedColorName);
    }

    [Fact]
    public void DateTimeRollerBuildsItsFormatsAndSetsValuesInRange()
    {
        // The default control must contain at least the year, month and day rollers; other rollers
        // may be present too.
        Assert.Subset(new HashSet<DateTimeValueType> { DateTimeValueType.Year, DateTimeValueType.Month, DateTimeValueType.Day },
            new HashSet<DateTimeValueType>(Types(new UIDateTimeRollerControl())));
        Assert.Contains(DateTimeValueType.Minute, Types(new UIDateTimeRollerControl(DateTimePickerFormat.Time)));
        Assert.Equal(new[] { DateTimeValueType.Year, DateTimeValueType.Month, DateTimeValueType.Day, DateTimeValueType.Hour, DateTimeValueType.Minute },
            Types(new UIDateTimeRollerControl("yyyy-MM-dd HH:mm")));
        // With the second argument true, the day and month parts are merged into one DayMonth
        // roller.
        Assert.Equal(new[] { DateTimeValueType.DayMonth, DateTimeValueType.Hour }, Types(new UIDateTimeRollerControl("MMM d HH", true)));

        var c = Sized(new UIDateTimeRollerControl("yyyy-MM-dd HH:mm"), 250, 150);
        c.MinDate = new DateTime(2020, 1, 1);
        c.MaxDate = new DateTime(2030, 12, 31);
        c.MinuteInterval = 15;
        c.Set(new DateTime(2024, 2, 29, 10, 40, 0), 100);
        Assert.Equal(new DateTime(2024, 2, 29, 10, 40, 0), c.Value);
        UIDateTimeValueRoller minutes = c.GetDateTimeRoller(DateTimeValueType.Minute);
        // A 15-minute interval gives 4 minute entries (0, 15, 30, 45). The stored value keeps 40
        // minutes, while the roller selects index 2 (30), the last entry not above 40.
        Assert.Equal(4, minutes.ItemCount);
        Assert.Equal(2, minutes.SelectedIndex);
        UIDateTimeValueRoller years = c.GetDateTimeRoller(DateTimeValueType.Year);
        Settle(years);
        // Moving one year on from 29 Feb 2024 gives a year without that day, so the day falls to
        // 28. The minutes come out as the selected 30, which shows the value is rebuilt from the
        // rollers.
        ClickCell(years, years.SelectedIndex + 1);
        Assert.Equal(new DateTime(2025, 2, 28, 10, 30, 0), c.Value);
    }

    [Fact]
    public void ListSelectionEventsCancelAndSameRow()
    {
        UIListView list = Items(10);
        var c = Sized(new UIListViewControl(list), 130, 150);
        var log = new List<string>();
        bool cancel = false;
        // Logs the old index at Changing time. The handler cancels whenever the shared flag is
        // set.
        c.SelectedIndexChanging += (s, e) => { log.Add("ing" + list.SelectedIndex); e.Cancel = cancel; };
        c.SelectedIndexChanged += (s, e) => log.Add(list.SelectedIndex + " " + e.ChangeAction);
        ClickCell(list, 2);
        ClickCell(list, 2);
        cancel = true;
        ClickCell(list, 4);
        Assert.Equal(2, list.SelectedIndex);
        // The second click on row 2 raises no events at all. The cancelled click on row 4 logs
        // only its Changing entry and leaves the selection at 2.
        Assert.Equal(new[] { "ing-1", "2 Mouse", "ing2" }, log);
    }

    [Fact]
    public void CellHitTestingFollowsScrollAndColumns()
    {
        UIListView list = Items(30);
        Sized(new UIListViewControl(list), 130, 150);
        int h = list.CellSize.Height;
        // With no scroll, y = h + 1 falls just inside the second row.
        Assert.Equal(1, list.GetCellAtPoint(new Point(10, h + 1)));
        // Scrolling by 5.5 rows leaves row 5 half cut off at the top, so its bounds start at -h/2.
        list.ScrollPosition = new Point(0, 5 * h + h / 2);
        Assert.Equal(5, list.GetCellAtPoint(new Point(10, 1)));
        Assert.Equal(new Rectangle(0, -h / 2, list.CellSize.Width, h), list.GetCellBounds(5));
        Assert.Equal(-1, list.GetCellAtPoint(new Point(10, -1)));
        // An oversized scroll is clamped to MaxScroll. A point at the full content height is past
        // the last row and hits nothing.
        list.ScrollPosition = new Point(0, 100000);
        Assert.Equal(list.MaxScroll, list.ScrollPosition);
        Assert.Equal(-1, list.GetCellAtPoint(new Point(10, list.ContentRectangle.Height)));

        var colors = Sized(new UIColorListControl(), 320, 150).ColorListElement;
        Size cell = colors.CellSize;
        colors.ScrollPosition = new Point(0, cell.Height);
        // After scrolling one row in the colour grid, the top-left area shows the second row, so
        // the third column there is index Columns + 2.
        Assert.Equal(colors.Columns + 2, colors.GetCellAtPoint(new Point(2 * cell.Width + 1, 1)));
    }

    [Fact]
    public void HostScrollsAChildIntoViewAndHitsItThere()
    {
        var view = new UIScrollView();
        var host = Sized(new UIElementControl(view), 100, 100);
        var far = new UIButton();
        view.AddElement(far);
        far.SetBounds(new Rectangle(10, 250, 50, 20));
        host.EnsureVisible(far);
        // The child spans y 250 to 270 in a view 100 high. Scrolling by 270 - 100 = 170 brings its
        // bottom edge exactly into view.
        Assert.Equal(new Point(0, 170), view.ScrollPosition);
        Point l = far.HostLocation;
        Assert.Same(far, host.ElementFromPoint(new Point(l.X + 5, l.Y + 5)));
    }

    [Fact]
    public void RollerWrapsAroundOnlyWithLoopScroll()
    {
        var r = new UIRoller { StringData = new[] { "a", "b", "c", "d" } };
        var c = Sized(new UIListViewControl(r), 100, 150);
        // mid is the vertical centre of the selection row; mid - h is the centre of the row above
        // it.
        int h = r.CellSize.Height, mid = r.FirstRowOffset + h / 2;
        Assert.Equal(0, r.SelectedIndex);
        Assert.Equal(-1, r.GetCellAtPoint(new Point(10, mid - h)));
        // Without loop scroll, dragging down past the first entry springs back and leaves index 0
        // selected.
        Drag(c, r, 50, 60, 3 * h);
        Assert.Equal(0, r.SelectedIndex);
        r.EnableLoopScroll = true;
        Assert.Equal(3, r.GetCellAtPoint(new Point(10, mid - h)));
        // With loop scroll, the view moves back two rows from index 0 and wraps through 3 to index
        // 2. The next drag moves forward three rows, from 2 to 5, which wraps to 1.
        Drag(c, r, 50, 60, 2 * h);
        Assert.Equal(2, r.SelectedIndex);
        Drag(c, r, 50, 100, -3 * h);
        Assert.Equal(1, r.SelectedIndex);
        // At rest, the selected cell lines up with FirstRowOffset.
        Assert.Equal(r.GetCellBounds(1).Y, r.FirstRowOffset);
    }

    [Fact]
    public void DateTimeRollerClampsToItsRangeAndMergesDayAndMonth()
    {
        var c = Sized(new UIDateTimeRollerControl("dd MMM yyyy"), 250, 150);
        c.MinDate = new DateTime(2024, 3, 10);
        c.MaxDate = new DateTime(2024, 11, 5);
        c.Value = new DateTime(2020, 1, 1);
        // Values outside the range are clamped to MinDate or MaxDate.
        Assert.Equal(c.MinDate, c.Value);
        UIDateTimeValueRoller months = c.GetDateTimeRoller(DateTimeValueType.Month);
        // March to November gives 9 months, and the first entry is the abbreviated name at index 2
        // (March). At 10 March the day roller offers 10 to 31, which is 22 days.
        Assert.Equal(9, months.ItemCount);
        Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames[2], months.GetItemText(0));
        Assert.Equal(22, c.GetDateTimeRoller(DateTimeValueType.Day).ItemCount);
        c.Value = new DateTime(2025, 1, 1);
        Assert.Equal(c.MaxDate, c.Value);
        // Lowering MaxDate below MinDate pulls MinDate down to match it.
        c.MaxDate = new DateTime(2024, 1, 1);
        Assert.Equal(c.MaxDate, c.MinDate);

        var m = Sized(new UIDateTimeRollerControl("MMM d", true), 150, 150);
        UIDateTimeValueRoller days = m.GetDateTimeRoller(DateTimeValueType.DayMonth);
        Assert.Null(m.GetDateTimeRoller(DateTimeValueType.Month));
        // The merged roller lists 366 days with today at index 183, so the value at index 190 is
        // MinDate plus 190 days.
        Assert.Equal(366, days.ItemCount);
        Assert.Equal("Today", days.GetItemText(183));
        Assert.Equal(DateTime.Now.AddDays(1).ToString("MMM d"), days.GetItemText(184));
        days.SetSelectedIndex(190, ChangeAction.Mouse, true, 0);
        Assert.Equal(m.MinDate.AddDays(190).Date, m.Value.Date);

        var list = new DateTimeList();
        // With 12 items, an IndexShift of 12 becomes 0 and 11 stays unchanged.
        list.SetItemCount(0, 12, 1);
        list.IndexShift = 12;
        Assert.Equal(0, list.IndexShift);
        list.IndexShift = 11;
        Assert.Equal(11, list.IndexShift);
        var dm = new DayMonthList(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), null);
        // Changing the range of a DayMonthList is reported by SetItemCount returning true.
        Assert.True(dm.SetItemCount(new DateTime(2024, 1, 2), new DateTime(2024, 2, 1)));
    }
}
