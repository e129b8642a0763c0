/*
 * Drives UIDateTimePicker through its host control and the Input helpers. The tests open the
 * drop-down with a click at the right edge, step the year roller, press the drop-down form's
 * buttons, and type in the label's edit mode. They check that OK takes the roller's value and
 * raises ValueChanged once, that the None and Today buttons set IsNone and the date, and that a
 * press outside closes the drop-down while keeping the old value.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Renvaren.UIElements;
using Renvaren.UIElements.Controls;
using Xunit;
using static Input;

public class DateTimePickerTests
{
    const string Format = "dd MMM yyyy HH:mm";

    // The picker as the example window makes it, with value v.
    static UIDateTimePicker Picker(DateTime v)
    {
        var p = new UIDateTimePicker();
        p.CustomFormat = Format;
        // The picker is hosted in a UIElementControl of 300 x 26 and laid out, so that clicks at
        // picker coordinates land on it. Only the picker is kept.
        new UIElementControl(p) { Size = new Size(300, 26) }.PerformLayout();
        p.Value = v;
        return p;
    }

    // Opens the drop-down with a click on the arrow.
    static UIDateTimeForm Open(UIDateTimePicker p)
    {
        // The click falls in a 10-pixel strip along the picker's right edge.
        Click(p, new Rectangle(p.Width - 10, 0, 10, p.Height));
        Assert.True(p.DroppedDown);
        return p.DateTimeForm;
    }

    static void TurnYear(UIDateTimeForm f)
    {
        UIDateTimeValueRoller years = f.DateTimeRoller.GetDateTimeRoller(DateTimeValueType.Year);
        // Choosing the cell after the selected one moves the year on by one, e.g. 2024 to 2025,
        // which the OK test checks with AddYears(1).
        ClickCell(years, years.SelectedIndex + 1);
    }

    [Fact]
    public void PickerShowsItsValueAndTakesTheRollersValueOnOK()
    {
        var v = new DateTime(2024, 3, 5, 14, 30, 0);
        UIDateTimePicker p = Picker(v);
        int changes = 0;
        p.ValueChanged += delegate { changes++; };
        Assert.Equal(v.ToString(Format), p.Text);
        Assert.Equal(p.Text, ((UILabel)p.DateTimeLabel).DisplayText);

        UIDateTimeForm f = Open(p);
        Assert.Equal(v, f.DateTimeRoller.Value);
        TurnYear(f);
        Click(f.ButtonBar.Button(FormButtonsType.ButtonOK));
        Assert.False(p.DroppedDown);
        Assert.Equal(v.AddYears(1), p.Value);
        Assert.Equal(v.AddYears(1).ToString(Format), ((UILabel)p.DateTimeLabel).DisplayText);
        Assert.Equal(1, changes);
    }

    [Fact]
    public void NoneTodayAndClickOutside()
    {
        var v = new DateTime(2024, 3, 5, 14, 30, 0);
        UIDateTimePicker p = Picker(v);
        // ButtonCustom2 is expected to act as None: the text becomes "None" while Value keeps 5
        // Mar 2024 14:30.
        Click(Open(p).ButtonBar.Button(FormButtonsType.ButtonCustom2));
        Assert.True(p.IsNone);
        Assert.Equal("None", p.Text);
        Assert.Equal(v, p.Value);

        // ButtonCustom1 is expected to act as Today: the date becomes today and the 14:30 time of
        // day is kept.
        Click(Open(p).ButtonBar.Button(FormButtonsType.ButtonCustom1));
        Assert.False(p.IsNone);
        Assert.Equal(DateTime.Today, p.Value.Date);
        Assert.Equal(v.TimeOfDay, p.Value.TimeOfDay);

        p.Value = v;
        bool outside = false;
        UIDateTimeForm f = Open(p);
        f.ClickOutside += delegate { outside = true; };
        TurnYear(f);
        // OnMouseDownOutsideDropDown is non-public, so reflection calls it with a left-button
        // press. This happens after the year was turned, so the test also checks that the turned
        // year is dropped.
        typeof(UIBaseComboBox).GetMethod("OnMouseDownOutsideDropDown", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(p, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
        Assert.True(outside);
        Assert.False(p.DroppedDown);
        Assert.Equal(v, p.Value);
    }

    [Fact]
    public void DateTimeLabelFollowsTheFormatAndEditsItsFields()
    {
        var v = new DateTime(2024, 1, 31, 9, 5, 0);
        UIDateTimePicker p = Picker(v);
        var label = (UIDateTimeLabel)p.DateTimeLabel;
        p.Format = DateTimePickerFormat.Long;
        Assert.Equal(v.ToLongDateString(), label.DisplayText);
        p.IsNone = true;
        p.NoneValueText = "-";
        Assert.Equal("-", label.DisplayText);

        p.CustomFormat = "yyyy-'W'MM-dd";
        // The quoted 'W' is a literal, so 31 Jan 2024 shows as 2024-W01-31.
        label.GoToEditMode();
        Assert.Equal("2024-W01-31", label.DisplayText);
        Control host = p.Host;
        // Up on the first field adds a year, 2025, and clears IsNone. Right then Up moves the
        // month to February, where day 31 is expected to clamp to 28 because 2025 is not a leap
        // year.
        Key(host, Keys.Up);
        Assert.False(p.IsNone);
        Key(host, Keys.Right);
        Key(host, Keys.Up);
        Assert.Equal(new DateTime(2025, 2, 28, 9, 5, 0), p.Value);
        // A press and release about 30 pixels from the right edge is expected to select the day
        // field, so Down then gives 27.
        Mouse(host, "Down", p.Width - 30, 13);
        Mouse(host, "Up", p.Width - 30, 13);
        Key(host, Keys.Down);
        Assert.Equal(new DateTime(2025, 2, 27, 9, 5, 0), p.Value);
        // After Escape leaves edit mode, Up is expected to change nothing: the label still shows
        // the 27th.
        Key(host, Keys.Escape);
        Key(host, Keys.Up);
        Assert.Equal("2025-W02-27", label.DisplayText);
    }
}
