/*
 * Drives the library's combo-box controls through their DroppedDown property, the Input helpers
 * and the drop-down form's message filter. It checks that picking a colour or a roller string
 * closes the drop-down and sets the value, that a cancelled OnDroppingDown keeps the drop-down
 * closed, and that a left-button press outside the drop-down host closes it. Log records the
 * DropDown and DropDownClosed events so each test can check that they fire once each, in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.UIElements;
using Renvaren.UIElements.Controls;
using Xunit;
using static Input;

public class ComboBoxTests
{
    /// <summary>
    /// A fixed 200 x 26 size and a layout pass come before the drop-down is opened or mouse input
    /// is sent at coordinates inside the control.
    /// </summary>
    static T Sized<T>(T c) where T : Control
    {
        c.Size = new Size(200, 26);
        c.PerformLayout();
        return c;
    }

    static List<string> Log(UIBaseComboBoxControl c)
    {
        var log = new List<string>();
        c.DropDown += delegate { log.Add("down"); };
        c.DropDownClosed += delegate { log.Add("closed"); };
        return log;
    }

    /// <summary>
    /// Cancels every drop-down request before the base handler runs. A cancelled OnDroppingDown is
    /// then expected to raise no DropDown event and leave DroppedDown false.
    /// </summary>
    class Vetoed : UIComboBox
    {
        protected override void OnDroppingDown(CancelEventArgs args)
        {
            args.Cancel = true;
            base.OnDroppingDown(args);
        }
    }

    [Fact]
    public void ColorPickerTakesTheColourClickedInItsDropDownAndKeepsItInTheHistory()
    {
        var c = Sized(new UIColorPickerControl());
        c.Color = Color.RoyalBlue;
        var log = Log(c);
        c.DroppedDown = true;
        UIColorList list = c.DropDownElement.ColorListElement;
        Assert.Equal("RoyalBlue", list.SelectedColorName);
        // The cell just before the selected RoyalBlue one is expected to hold Blue, as the asserts
        // below check.
        ClickCell(list, list.SelectedIndex - 1);
        Assert.False(c.DroppedDown);
        Assert.Equal(Color.Blue.ToArgb(), c.Color.ToArgb());
        Assert.Equal("Blue", c.ComboBoxElement.Text);
        Assert.Equal(new[] { "down", "closed" }, log);

        c.Color = Color.Red;
        c.DroppedDown = true;
        // The first drop-down element is taken as the history list, and the Blue picked earlier is
        // expected in its cell 0.
        UIColorList history = (UIColorList)c.DropDownElement.m_elements[0];
        ClickCell(history, 0);
        Assert.Equal(Color.Blue.ToArgb(), c.Color.ToArgb());
    }

    [Fact]
    public void RollerPickerShowsTheStringChosenInItsDropDownRoller()
    {
        var c = Sized(new UIRollerPickerControl());
        c.StringData = new[] { "Apple", "Banana", "Cherry", "Grape" };
        Assert.Equal("Apple", c.Text);
        c.DroppedDown = true;
        ClickCell(c.DropDownElement, 2);
        Assert.False(c.DroppedDown);
        Assert.Equal("Cherry", c.Text);
    }

    [Fact]
    public void DropDownOpensOnAPressCancelledStaysClosedAndAPressOutsideClosesIt()
    {
        var vetoed = Sized(new UIBaseComboBoxControl(new Vetoed { StringData = new[] { "a" } }));
        var vlog = Log(vetoed);
        vetoed.DroppedDown = true;
        Assert.False(vetoed.DroppedDown);
        Assert.Empty(vlog);

        var c = Sized(new UIRollerPickerControl());
        c.StringData = new[] { "a", "b" };
        var log = Log(c);
        Mouse(c, "Down", 20, 10);
        Assert.True(c.DroppedDown);
        var filter = (IMessageFilter)c.DropDownElement.Host.FindForm();
        // 0x201 is the Win32 WM_LBUTTONDOWN message. Aimed at the drop-down host's own handle it
        // is a press inside; aimed at a fresh button's handle it is a press outside.
        Message inside = Message.Create(c.DropDownElement.Host.Handle, 0x201, IntPtr.Zero, IntPtr.Zero);
        filter.PreFilterMessage(ref inside);
        Assert.True(c.DroppedDown);
        Message outside = Message.Create(new Button().Handle, 0x201, IntPtr.Zero, IntPtr.Zero);
        filter.PreFilterMessage(ref outside);
        Assert.False(c.DroppedDown);
        Assert.Equal(new[] { "down", "closed" }, log);
    }
}
