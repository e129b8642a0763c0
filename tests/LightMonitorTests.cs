/*
 * Drives Form1 from a fresh start in every test (LightMonitorFixture writes the simulated meter
 * list and shows the form), working its buttons, menus, tree and controls as a user would, then
 * checks the outcome through the form's private fields and the rtg getters. Live readings are
 * awaited with Pump, which runs the message loop until a condition holds or the time runs out.
 * Jobs that open a box or dialog run under ClosingBoxes, whose timer ticks inside the box's own
 * message loop so the click can return. Reports and the configuration file are written under the
 * Personal folder and are shared by tests, so the tests that write them delete them or compare
 * file lists.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LightMonitor;
using Xunit;

// Form1's jobs, each from the program's start (LightMonitorFixture), then the rules they rest on.
// Not driven here because they always show a message box or a file dialog: About, Auto-Set Fixed Range
// Selection, Erase Data > Selected Device, Flash Profile's Save Data To File and saving to a chosen file.
// Repeating Profile's Save Data To File is driven, its message box and file dialog closed by a timer, as are
// the error boxes of a capture file that does not open and of a profile without data.
public class LightMonitorTests
{
    /// <summary>
    /// Joins parts under the Personal folder's "Flash" subfolder: Home("Reports", "a.csv") gives
    /// &lt;Personal&gt;\Flash\Reports\a.csv, where the tests look for reports and the configuration
    /// file.
    /// </summary>
    static string Home(params string[] path) => Path.Combine(new[] { Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Flash" }.Concat(path).ToArray());
    /// <summary>
    /// The "as" cast gives null for an empty or non-text cell, so a comparison fails instead of
    /// throwing.
    /// </summary>
    static string Cell(DataGridView grid, int row, int col) => grid.Rows[row].Cells[col].Value as string;

    // A started timer that closes each message box or dialog a job opens, calling closed for each one.
    static Timer ClosingBoxes(Action closed)
    {
        // A Windows Forms timer, so Tick runs on the UI thread and gets through while a job waits
        // in a modal loop; disposing it at the end of the using stops it.
        var timer = new Timer { Interval = 200, Enabled = true };
        // ToList takes a copy first because closing a form changes Application.OpenForms during
        // the loop; only modal forms are closed, so Form1 and non-modal windows stay open.
        timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => { closed(); f.Close(); });
        return timer;
    }

    [Fact]
    public void DeviceTreeListsEveryDeviceAndFollowsSelectionAndChecks()
    {
        using (var lm = new LightMonitorFixture())
        {
            // The tree keeps the order of the device list.
            Assert.Equal(new[] { "A1", "B2", "C3", "D4" }, lm.Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.All(lm.Tree.Nodes.Cast<TreeNode>(), n => Assert.NotNull(n.ContextMenuStrip));
            Assert.Equal("A1", lm.Get<string>("pr_selected_device"));
            // With nothing checked the field holds null, not an empty array.
            Assert.Null(lm.Get<string[]>("pr_checked_devices"));
            lm.Select("C3");
            lm.Check("B2", "D4");
            Assert.Equal("C3", lm.Get<string>("pr_selected_device"));
            // The checked list comes in tree order, not in the order given to Check.
            Assert.Equal(new[] { "B2", "D4" }, lm.Get<string[]>("pr_checked_devices"));
        }
    }

    [Fact]
    public void LiveReadingShowsSelectedDeviceInChosenQuantityAndDecimals()
    {
        using (var lm = new LightMonitorFixture())
        {
            var display = lm.Get<TextBox>("MainDataDisplayTB");
            // A1's ambient 2e-6 at the default of three decimals.
            Assert.True(lm.Pump(() => display.Text == "2.000E-06"));
            lm.Click("MainLessSigFigButton");
            Assert.True(lm.Pump(() => display.Text == "2.00E-06"));
            lm.Select("D4");
            Assert.True(lm.Pump(() => display.Text == "5.00E-08"));
            // Factor 1 of D4 is P=1e6, so Light Level reads 5e-8 × 1e6 = 5e-2, which is
            // "5.000E-02" once More Sig Fig brings back three decimals.
            lm.Rtg.usecalfactor("D4", 1, false);
            lm.Click("MainDataDisplayButton");
            Assert.Equal("Light Level", lm.Get<Label>("MainDataDisplayLabel").Text);
            lm.Click("MainMoreSigFigButton");
            Assert.True(lm.Pump(() => display.Text == "5.000E-02"));
            // Clearing this flag stops the poller: after A1 is selected the display never changes
            // within 1 s, so Pump returns false.
            lm.Set("pr_doBackgroundWorker", false);
            lm.Select("A1");
            Assert.False(lm.Pump(() => display.Text != "5.000E-02", 1000));
        }
    }

    [Fact]
    public void FactorSelectionAppliesFactorAndFollowsTheSelectedDevice()
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Select("B2");
            // B2 lists P then U, so factor 2 is U.
            lm.Get<NumericUpDown>("MainFactorSelectUD").Value = 2;
            Assert.Equal(2, lm.Rtg.getcalfactornumber("B2"));
            Assert.Equal("U", lm.Get<Label>("MainFactorIDLabel").Text);
            lm.Select("A1");
            // A1's factor number is 0, which the form shows as 0 and "N/A", although A1 lists a P
            // factor.
            Assert.Equal(0, lm.Get<NumericUpDown>("MainFactorSelectUD").Value);
            Assert.Equal("N/A", lm.Get<Label>("MainFactorIDLabel").Text);
        }
    }

    [Fact]
    public void CheckedDevicesRangeSelectionSetsEveryCheckedDevice()
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Select("B2");
            lm.Check("B2", "C3");
            // The selected device comes first; the live reading stays off while the next device's range is set.
            bool polling = false;
            // "|=" keeps a single true, so one change made while the poller ran fails the test.
            lm.Get<ComboBox>("SelectedDeviceRangeSelectionCB").SelectedIndexChanged += (s, e) => polling |= lm.Get<bool>("pr_doBackgroundWorker");
            // Index 6 is expected to give resistor 2 and sensitivity 2 on each checked device, and
            // the selected device's box takes the same index.
            lm.Get<ComboBox>("CheckedDevicesRangeSelectionCB").SelectedIndex = 6;
            foreach (var d in new[] { "B2", "C3" })
                Assert.Equal((2u, 2), (lm.Rtg.getfeedbackresnumber(d), lm.Rtg.get_flash_voltage_sensitivity(d)));
            Assert.Equal((6, false), (lm.Get<ComboBox>("SelectedDeviceRangeSelectionCB").SelectedIndex, polling));
            // A1 is not checked and stays at resistor 0, the number the exit test expects for auto
            // range.
            Assert.Equal(0u, lm.Rtg.getfeedbackresnumber("A1"));
        }
    }

    [Fact]
    public void ZeroSetsTheAmbientLevelAsZeroOnSelectedAndCheckedDevices()
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Click("MainZeroButton");
            // Only the selected device (A1 at start) is zeroed; D4 still reads its listed ambient
            // 5e-8.
            Assert.Equal(0, lm.Rtg.getcurrent("A1"));
            Assert.Equal(5e-8, lm.Rtg.getcurrent("D4"));
            lm.Check("A1", "D4");   // D4 measured after A1's measurement succeeded
            lm.Click("CheckedDevicesZeroButton");
            Assert.Equal(0, lm.Rtg.getcurrent("D4"));
        }
    }

    [Fact]
    public void BiasBoxesSwitchSelectedAndCheckedDevices()
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Select("D4");
            lm.Get<CheckBox>("selected_device_5V_bias_CB").Checked = true;
            // The selected-device box switches bias on the selected device only.
            Assert.True(lm.Rtg.get5vbias("D4"));
            lm.Check("B2", "C3");
            lm.Get<CheckBox>("checked_devices_5V_bias_CB").Checked = true;
            Assert.True(lm.Rtg.get5vbias("B2") && lm.Rtg.get5vbias("C3"));
            lm.Select("C3");
            // Selecting a device loads its own bias into the selected-device box.
            Assert.True(lm.Get<CheckBox>("selected_device_5V_bias_CB").Checked);
            lm.Get<CheckBox>("checked_devices_5V_bias_CB").Checked = false;
            // C3 is selected and checked, so both its bias and the selected box go off; D4 was not
            // checked and keeps its bias.
            Assert.False(lm.Rtg.get5vbias("C3") || lm.Get<CheckBox>("selected_device_5V_bias_CB").Checked);
            Assert.True(lm.Rtg.get5vbias("D4"));
            // The selected device's box already shows the checked devices' new bias; its next click still sends bias.
            lm.Get<CheckBox>("selected_device_5V_bias_CB").Checked = true;
            lm.Get<CheckBox>("checked_devices_5V_bias_CB").Checked = true;
            lm.Get<CheckBox>("selected_device_5V_bias_CB").Checked = false;
            Assert.False(lm.Rtg.get5vbias("C3"));
        }
    }

    /// <summary>
    /// Shared setup for the capture tests: B2 and C3 are the meters listed with flash support, B2
    /// selected and both checked.
    /// </summary>
    static LightMonitorFixture Capturing()
    {
        var lm = new LightMonitorFixture();
        lm.Get<NumericUpDown>("FlashIntegrationTimeUD").Value = 300;
        lm.Select("B2");
        lm.Check("B2", "C3");
        return lm;
    }

    [Fact]
    public void CaptureOnceFillsOneRowForSelectedAndOneRowPerCheckedDevice()
    {
        using (var lm = Capturing())
        {
            var grid = lm.Grid("FlashResultsDGV");
            lm.Click("FlashCaptureButton");
            // A single capture gives one row, for the selected device.
            Assert.Equal(1, grid.RowCount);
            Assert.Equal("B2", Cell(grid, 0, 0));
            // Column 2 holds the peak as text, B2's listed 1.5e-6.
            Assert.Equal("1.5e-6", Cell(grid, 0, 2));
            lm.Click("FlashCaptureAllButton");
            // Capture All leaves exactly the checked devices' rows, so the single-capture row does
            // not stay.
            Assert.Equal(new[] { "B2", "C3" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            Assert.Equal("6e-8", Cell(grid, 1, 2));
            Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.NotEmpty((string)r.Cells[5].Value));
            // Column 6 holds the range each device read with, different for the two peaks.
            Assert.Equal(new[] { "3uA", "300nA" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[6].Value));
        }
    }

    [Fact]
    public void RepeatedCaptureRunsUntilStopped()
    {
        using (var lm = Capturing())
        {
            var grid = lm.Grid("FlashResultsDGV");
            lm.Click("FlashCaptureRepeatedButton");
            Assert.True(lm.Pump(() => Cell(grid, 0, 0) == "B2"));
            // Clearing the cell makes the next wait prove a new capture arrived, not the old row.
            grid.Rows[0].Cells[0].Value = null;
            Assert.True(lm.Pump(() => Cell(grid, 0, 0) == "B2"));
            // The second click stops the selected-device repeat before the checked-devices repeat
            // starts.
            lm.Click("FlashCaptureRepeatedButton");
            lm.Click("FlashCaptureAllRepeatedButton");
            Assert.True(lm.Pump(() => grid.RowCount == 2 && Cell(grid, 1, 0) == "C3"));
            lm.Click("FlashCaptureAllRepeatedButton");
            // A second click on the same button clears the repeat flag.
            Assert.False(lm.Get<bool>("repeated_checked_devices_capture"));
        }
    }

    [Fact]
    public void SavingToFileLogsEveryCaptureRowUntilStopped()
    {
        using (var lm = Capturing())
        {
            // A folder in the way of the file's name: the start says it failed and the button offers a start again.
            var blocks = Enumerable.Range(-1, 8).Select(i => Home("Reports", "Flash Capture " + DateTime.Now.AddSeconds(i).ToString("dd-MMM-yyyy HHmmss") + ".csv")).ToList();
            blocks.ForEach(d => Directory.CreateDirectory(d));
            int boxes = 0;
            using (ClosingBoxes(() => boxes++))
            {
                // The folders are removed even if the click throws, so they cannot block later
                // saves.
                try { lm.Click("FlashCaptureSaveToFileButton"); } finally { blocks.ForEach(d => Directory.Delete(d)); }
            }
            Assert.Equal((1, "Start Saving To File"), (boxes, lm.Get<Button>("FlashCaptureSaveToFileButton").Text));
            // Files already in Reports are noted so the new one can be told apart with Except.
            var before = Directory.Exists(Home("Reports")) ? Directory.GetFiles(Home("Reports")) : new string[0];
            lm.Click("FlashCaptureSaveToFileButton");
            Assert.Equal("Stop Saving To File", lm.Get<Button>("FlashCaptureSaveToFileButton").Text);
            lm.Click("FlashCaptureButton");
            lm.Click("FlashCaptureAllButton");
            lm.Click("FlashCaptureSaveToFileButton");
            var file = Directory.GetFiles(Home("Reports"), "Flash Capture *.csv").Except(before).Single();
            var lines = File.ReadAllLines(file);
            Assert.StartsWith("Date-Time,Meter,", lines[0]);
            Assert.Equal(new[] { "B2", "B2", "C3" }, lines.Skip(1).Select(l => l.Split(',')[1]));
        }
    }

    [Fact]
    public void CapturePlusProfileChartsAndTabulatesSelectedAndCheckedDevices()
    {
        using (var lm = Capturing())
        {
            var chart = lm.Get<Chart>("FlashProfileChart");
            var table = lm.Grid("FlashProfileDGV");
            lm.Click("CapturePlusProfileSelectedButton");
            // One series per device, its legend being the serial.
            Assert.Equal("B2", chart.Series.Single().LegendText);
            // The table has one row per chart point.
            Assert.Equal(chart.Series[0].Points.Count, table.RowCount);
            // The peak must lie within a few percent of B2's listed 1.5e-6.
            Assert.InRange(chart.Series[0].Points.Max(p => p.YValues[0]), 1.45e-6, 1.55e-6);
            Assert.Equal("0e0", Cell(table, 0, 0));
            lm.Click("CapturePlusProfileCheckedButton");
            Assert.Equal(new[] { "B2", "C3" }, chart.Series.Select(s => s.LegendText));
            Assert.Equal(new[] { "B2", "C3" }, new[] { table.Columns[1].HeaderText, table.Columns[2].HeaderText });
            // C3's series peaks near its listed 6e-8.
            Assert.InRange(chart.Series[1].Points.Max(p => p.YValues[0]), 5.9e-8, 6.1e-8);
            // The flash lies after the samples taken, so none is above the minimum: one message, then live readings again.
            lm.Check("B2");
            // A light-level trigger needs a factor; with factor 0 the capture would stop with
            // "Select Factor" instead.
            lm.Rtg.usecalfactor("B2", 1, false);
            lm.Get<RadioButton>("FlashTriggerLightLevelButton").Checked = true;
            lm.Get<TextBox>("FlashTriggerLightLevelTB").Text = "1";
            lm.Get<NumericUpDown>("FlashTriggerLightLevelPrelayUD").Value = 20;
            lm.Get<NumericUpDown>("FlashIntegrationTimeUD").Value = 10;
            lm.Get<CheckBox>("FlashSaveOnlyAboveMinCB").Checked = true;
            int boxes = 0;
            using (ClosingBoxes(() => boxes++))
            {
                lm.Click("CapturePlusProfileCheckedButton");
            }
            var display = lm.Get<TextBox>("MainDataDisplayTB");
            // The display is cleared so that the next wait shows the poller has written a reading
            // again.
            display.Text = "";
            Assert.Equal(1, boxes);
            Assert.True(lm.Pump(() => display.Text != ""));
        }
    }

    [Fact]
    public void FriendlyNameIsSetAndClearedFromTheTreeMenu()
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Select("B2");
            lm.Click("DeviceTreeTSMSetFriendlyName");
            // A device with no friendly name shows this text.
            Assert.Equal("NOT-DEFINED", lm.Get<TextBox>("FriendlyNameTB").Text);
            lm.Get<TextBox>("FriendlyNameTB").Text = "Lamp";
            lm.Click("FriendlyNameStoreButton");
            Assert.Equal(new[] { "A1", "Lamp", "C3", "D4" }, lm.Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The selected device is tracked by the node text, so it follows the new name.
            Assert.Equal("Lamp", lm.Get<string>("pr_selected_device"));
            Assert.False(lm.Get<GroupBox>("FriendlyNameGB").Visible);
            lm.Click("DeviceTreeTSMClearFriendlyName");
            // Clearing the name puts the serial back in the node.
            Assert.Equal("B2", lm.Tree.Nodes[1].Text);
            Assert.Equal("B2", lm.Get<string>("pr_selected_device"));
        }
    }

    [Fact]
    public void ClearZeroLevelsMenuClearsSelectedCheckedAndAllDevices()
    {
        using (var lm = new LightMonitorFixture())
        {
            // Setting the ambient level, storing it as user dark and using it makes A1 and D4 read
            // 0, the state each clear is checked against.
            Action zero = () => { foreach (var d in new[] { "A1", "D4" }) { lm.Rtg.setambientlevel(d); lm.Rtg.setuserdark(d); lm.Rtg.useuserdark(d); } };
            zero();
            lm.Click("selectedDeviceToolStripMenuItem1");
            // The selected device (A1 at start) is cleared; D4 keeps its zero until the
            // checked-devices item.
            Assert.Equal((2e-6, 0.0), (lm.Rtg.getcurrent("A1"), lm.Rtg.getcurrent("D4")));
            lm.Check("D4");
            lm.Click("checkedDevicesToolStripMenuItem1");
            Assert.Equal(5e-8, lm.Rtg.getcurrent("D4"));
            zero();
            lm.Click("allDevicesToolStripMenuItem");
            Assert.Equal((2e-6, 5e-8), (lm.Rtg.getcurrent("A1"), lm.Rtg.getcurrent("D4")));
        }
    }

    [Theory]
    [InlineData("checkedDevicesToolStripMenuItem")]
    [InlineData("allDevicesToolStripMenuItem1")]
    public void EraseDataMenuErasesTheDevicesLog(string item)
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Check("B2");
            // Leaves a capture log on B2 for the menu item to erase.
            lm.Rtg.captureflash("B2", 3, 0, 0, 1, 0, 0, 50, 1, 0, true);
            lm.Click(item);
            double[] data = null, none = null;
            double us = 0;
            int length = 0;
            // The unwanted outputs share "none"; the test expects return code 4 from getlogdata
            // once the log has been erased.
            Assert.Equal(4, lm.Rtg.getlogdata("B2", ref data, ref none, ref none, ref none, ref none, ref none, ref data, ref us, ref length, false, true, null, null));
        }
    }

    [Fact]
    public void SavedConfigurationIsReadAtTheNextStart()
    {
        // Config file shared by the next start; it is deleted in finally so later tests start from
        // defaults.
        string file = Home("Inventory", "Flash Config.txt");
        try
        {
            using (var lm = new LightMonitorFixture())
            {
                lm.Get<NumericUpDown>("FlashIntegrationTimeUD").Value = 40000;
                lm.Get<RadioButton>("FlashTriggerLightLevelButton").Checked = true;
                // The text is stored as typed, comma included.
                lm.Get<TextBox>("FlashTriggerLightLevelTB").Text = "1,5";
                lm.Get<ComboBox>("FlashTriggerOutDelayCB").SelectedIndex = 1;
                lm.Click("MainLessSigFigButton");
                lm.Click("saveFlashSetupAndRangeSelectionToolStripMenuItem");
            }
            // The saved file is expected to have 26 lines.
            Assert.Equal(26, File.ReadAllLines(file).Length);
            // A new Form1 reads the saved file while it starts.
            using (var lm = new LightMonitorFixture())
            {
                Assert.Equal(40000, lm.Get<NumericUpDown>("FlashIntegrationTimeUD").Value);
                Assert.True(lm.Get<RadioButton>("FlashTriggerLightLevelButton").Checked);
                Assert.Equal("1,5", lm.Get<TextBox>("FlashTriggerLightLevelTB").Text);
                Assert.Equal(1, lm.Get<ComboBox>("FlashTriggerOutDelayCB").SelectedIndex);
                // Three decimals at start, two after the one Less Sig Fig click.
                Assert.Equal(2, lm.Get<int>("pr_sig_figs"));
            }
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void SavedSetupOfTheSelectedDeviceIsAppliedAtTheNextStart()
    {
        // The second line of Meters, so both starts list B2 alone.
        string file = Home("Inventory", "Flash Config.txt"), b2 = LightMonitorFixture.Meters.Split('\n')[1];
        try
        {
            using (var lm = new LightMonitorFixture(b2))
            {
                lm.Get<NumericUpDown>("MainFactorSelectUD").Value = 1;
                lm.Get<CheckBox>("selected_device_5V_bias_CB").Checked = true;
                lm.Get<ComboBox>("SelectedDeviceRangeSelectionCB").SelectedIndex = 9;
                lm.Click("saveFlashSetupAndRangeSelectionToolStripMenuItem");
            }
            using (var lm = new LightMonitorFixture(b2))
            {
                // Index 9 comes back as resistor 3, sensitivity 2, with factor 1 and bias as
                // saved.
                Assert.Equal((1, true, 3u, 2), (lm.Rtg.getcalfactornumber("B2"), lm.Rtg.get5vbias("B2"), lm.Rtg.getfeedbackresnumber("B2"), lm.Rtg.get_flash_voltage_sensitivity("B2")));
                Assert.Equal((1m, "P", true), (lm.Get<NumericUpDown>("MainFactorSelectUD").Value, lm.Get<Label>("MainFactorIDLabel").Text, lm.Get<CheckBox>("selected_device_5V_bias_CB").Checked));
            }
            // With no meter, the start shows the saved setup and no error box.
            using (var timer = new Timer { Interval = 200, Enabled = true })
            {
                int boxes = 0;
                // Unlike ClosingBoxes, every form other than Form1 is closed and counted, modal or
                // not.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => !(f is Form1)).ToList().ForEach(f => { boxes++; f.Close(); });
                // An empty device list: no meters at all.
                using (var lm = new LightMonitorFixture(""))
                    Assert.Equal((0, 9), (boxes, lm.Get<ComboBox>("SelectedDeviceRangeSelectionCB").SelectedIndex));
            }
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void RepeatingProfileSavesAnEmptyTableAsTheHeaderOnly()
    {
        int closed = 0;
        using (var lm = new LightMonitorFixture())
        using (ClosingBoxes(() => closed++))
        {
            // With auto filename on, the file goes to Reports with no dialog; the timer closes the
            // box that follows.
            lm.Click("RepeatingProfileSaveToFileButton");
            // Single fails if another Repeating Profile file is in Reports.
            var file = Directory.GetFiles(Home("Reports"), "Repeating Profile *.csv").Single();
            Assert.Equal(new[] { "Time (secs),Device 1" }, File.ReadAllLines(file));
            // A second Save finds no empty row left to remove and writes the header again.
            File.Delete(file);
            lm.Click("RepeatingProfileSaveToFileButton");
            Assert.Equal(new[] { "Time (secs),Device 1" }, File.ReadAllLines(Directory.GetFiles(Home("Reports"), "Repeating Profile *.csv").Single()));
            // The file dialog closed without a name: no message that the file has been saved.
            lm.Get<CheckBox>("RepeatingProfileAutoFilenameCB").Checked = false;
            // The count is reset so only boxes from the next click are counted.
            closed = 0;
            lm.Click("RepeatingProfileSaveToFileButton");
            Assert.Equal(1, closed);
        }
    }

    [Fact]
    public void RestoreDefaultsPutsTheSetupBack()
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Select("C3");
            lm.Get<NumericUpDown>("FlashIntegrationTimeUD").Value = 500;
            lm.Get<RadioButton>("FlashTriggerOutButton").Checked = true;
            lm.Get<ComboBox>("SelectedDeviceRangeSelectionCB").SelectedIndex = 12;
            lm.Get<NumericUpDown>("MainFactorSelectUD").Value = 1;
            lm.Click("MainLessSigFigButton");
            lm.Click("restoreDefaultsToolStripMenuItem");
            // The defaults: 80, manual trigger, range index 0 with auto range, factor 0 and three
            // decimals.
            Assert.Equal(80, lm.Get<NumericUpDown>("FlashIntegrationTimeUD").Value);
            Assert.True(lm.Get<RadioButton>("FlashTriggerManualButton").Checked);
            Assert.Equal(0, lm.Get<ComboBox>("SelectedDeviceRangeSelectionCB").SelectedIndex);
            Assert.True(lm.Get<bool>("pr_auto_range"));
            Assert.Equal(0, lm.Rtg.getcalfactornumber("C3"));
            Assert.Equal(3, lm.Get<int>("pr_sig_figs"));
        }
    }

    [Fact]
    public void FlashHelpOpensANonModalHelpWindow()
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Click("FlashHelpToolStripMenuItem");
            // The help window is not modal, so it stays open for the test to read and close
            // itself.
            var help = Application.OpenForms.OfType<Help_Form_1>().Single();
            Assert.Contains("FLASH CAPTURE", help.Controls[0].Text);
            help.Close();
        }
    }

    [Fact]
    public void ExitSetsDevicesToAutoRangeAndClosesTheCaptureFile()
    {
        // Not in a using, because Exit disposes the form itself.
        var lm = Capturing();
        // C3 is set to a fixed range so the exit's return to auto range (0) can be seen.
        lm.Rtg.usefeedbackres("C3", 2, false, false, false);
        lm.Click("FlashCaptureSaveToFileButton");
        // The writer is taken before Exit; StreamWriter.BaseStream is null once the writer has
        // been closed.
        var log = lm.Get<StreamWriter>("pr_capture_file");
        lm.Click("exitToolStripMenuItem");
        // The form closes through the message loop, so Pump runs it until disposed.
        Assert.True(lm.Pump(() => lm.Form.IsDisposed));
        Assert.Equal(0u, lm.Rtg.getfeedbackresnumber("C3"));
        Assert.Null(log.BaseStream);
    }

    [Theory]
    [InlineData(0, 1, 2)]
    [InlineData(5, 2, 1)]
    [InlineData(12, 4, 2)]
    public void RangeIndexSelectsResistorAndSensitivity(int index, uint resistor, int sensitivity)
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Select("C3");
            var range = lm.Get<ComboBox>("SelectedDeviceRangeSelectionCB");
            // Index 3 is set first so setting the tested index is a change and raises
            // SelectedIndexChanged, also when the tested index is already set.
            range.SelectedIndex = 3;
            range.SelectedIndex = index;
            Assert.Equal((resistor, sensitivity), (lm.Rtg.getfeedbackresnumber("C3"), lm.Rtg.get_flash_voltage_sensitivity("C3")));
            // Auto range holds only for index 0.
            Assert.Equal(index == 0, lm.Get<bool>("pr_auto_range"));
        }
    }

    [Theory]
    [InlineData("A1", 0, null, false, "Flash Not Supported", "Flash capture is not supported on this device.")]
    [InlineData("B2", 0, "1", false, "Select Factor", "A valid Factor must be selected to detect flash light level.")]
    [InlineData("B2", 1, "1e9", false, "Bad Trigger Value", "Range/sensitivity combination cannot read as high as Minimum Light Level.")]
    [InlineData("B2", 1, "100", false, "Trigger Timeout", "Trigger not sensed within Timeout period.")]
    [InlineData("B2", 0, null, true, "Erase Data", "Data found on device.  Erase with Erase from File menu.")]
    public void CaptureErrorCodesShowTheirMessages(string device, int factor, string minLevel, bool dataOnDevice, string cell, string message)
    {
        using (var lm = new LightMonitorFixture())
        {
            lm.Select(device);
            lm.Rtg.usecalfactor(device, factor, false);
            // The timeout is in seconds, per the configuration line "Flash Trigger Timeout (sec)",
            // so the timeout case waits 1 s.
            lm.Get<NumericUpDown>("FlashTriggerTimeoutUD").Value = 1;
            if (minLevel != null)
            {
                lm.Get<RadioButton>("FlashTriggerLightLevelButton").Checked = true;
                lm.Get<TextBox>("FlashTriggerLightLevelTB").Text = minLevel;
            }
            // Data left on the device blocks the profile capture, which is why that case clicks
            // the profile button.
            if (dataOnDevice) lm.Rtg.captureflash(device, 3, 0, 0, 1, 0, 0, 50, 1, 0, true);
            lm.Click(dataOnDevice ? "CapturePlusProfileSelectedButton" : "FlashCaptureButton");
            // Column 1 of the results row has the short text; the label has the full message.
            Assert.Equal(cell, Cell(lm.Grid("FlashResultsDGV"), 0, 1));
            Assert.Equal(message, lm.Get<Label>("FlashCaptureErrorLabel").Text);
        }
    }

    [Theory]
    [InlineData(1, 0, 1, 1)]
    [InlineData(1, 2, 2, 0)]
    [InlineData(4, 2, 4, 1)]
    [InlineData(4, 0, 3, 2)]
    public void AutoRangeStepsTowardTheFlashAfterACapture(int resistor, int sensitivity, uint nextResistor, int nextSensitivity)
    {
        using (var lm = Capturing())
        {
            lm.Select("C3");
            // The capture starts from a fixed resistor and sensitivity on C3.
            lm.Rtg.usefeedbackres("C3", resistor, false, false, false);
            lm.Rtg.set_flash_voltage_sensitivity("C3", sensitivity);
            lm.Click("FlashCaptureButton");
            // One step per capture: (1,0) goes to (1,1) and (1,2) to (2,0) when the flash is below
            // 5%; (4,2) goes to (4,1) and (4,0) to (3,2) when above 95%.
            Assert.Equal((nextResistor, nextSensitivity), (lm.Rtg.getfeedbackresnumber("C3"), lm.Rtg.get_flash_voltage_sensitivity("C3")));
            Assert.Contains(resistor == 1 ? "below 5%" : "above 95%", lm.Get<Label>("FlashCaptureErrorLabel").Text);
        }
    }

    [Fact]
    public void ConfigurationValuesAreClampedToTheControlsRange()
    {
        using (var lm = new LightMonitorFixture())
        {
            // The private line parser is called straight: 999 is clamped to the up-down's top,
            // 300, and 0 to the peak factor's bottom, 2.
            lm.Call("interpret_configuration_line", "Flash Trigger Timeout (sec),999");
            lm.Call("interpret_configuration_line", "Repeated Peak Factor,0");
            Assert.Equal((300m, 2m), (lm.Get<NumericUpDown>("FlashTriggerTimeoutUD").Value, lm.Get<NumericUpDown>("getpeak_factor_ud").Value));
        }
    }
}
