/*
 * Drives the Repeating Profile tab of a started LightMonitor through LightMonitorFixture against
 * simulated meters, then reads the chart, grid and result boxes through private fields. Capture
 * sets the tab's inputs, selects the tab, waits for R1's flash to begin and presses the button.
 * The three facts cover a full three-capture run, a rise that never comes and a flash over full
 * scale.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

// The Repeating Profile tab's Capture + Profile (class getpeak), from the program's start.
public class RepeatingProfileTests
{
    // R1: a 40 ms half-sine flash of 1 uA over 10 nA ambient every 200 ms; A1: steady light, no flash.
    const string Meters = "R1,SIM-2,2.0,2,127.0.0.1:5001,yes,1e-8,1e-6,40,200,P=1e6\nA1,SIM-1,1.0,1,3,no,2e-6,0,0,0,P=2e6\n";

    // Presses Capture + Profile on the Repeating Profile tab for a device, rising 5x, with the given count and
    // capture time. It is pressed as a flash starts, so that the level taken 250 ms later falls between flashes.
    static void Capture(LightMonitorFixture lm, string device, int count, int capture_ms, int timeout_secs = 5)
    {
        lm.Select(device);
        lm.Get<ComboBox>("getpeak_type_cb").SelectedIndex = 0;
        lm.Get<NumericUpDown>("getpeak_factor_ud").Value = 5;
        lm.Get<NumericUpDown>("getpeak_capture_count_ud").Value = count;
        lm.Get<NumericUpDown>("getpeak_capture_time_ms_ud").Value = capture_ms;
        lm.Get<NumericUpDown>("getpeak_timeout_secs_ud").Value = timeout_secs;
        lm.Get<TabControl>("MainTabControl").SelectedTab = lm.Get<TabPage>("RepeatingProfileTab");
        // R1's 10 nA ambient stays below 2e-8, so passing it means a flash has started; A1's
        // steady 2e-6 passes at once.
        SpinWait.SpinUntil(() => lm.Rtg.getcurrent(device) > 2e-8, 1000);
        lm.Click("getpeak_selected_button");
    }

    static string Text(LightMonitorFixture lm, string field) => lm.Get<Control>(field).Text;
    static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

    [Fact]
    public void CaptureShowsEachRepeatedFlashWithIntegralCountAndFrequency()
    {
        // 100 ms captures of 4000 samples of 25 us.
        using (var lm = new LightMonitorFixture(Meters))
        {
            Capture(lm, "R1", 3, 100);
            Assert.False(lm.Get<Label>("getpeak_error_label").Visible, Text(lm, "getpeak_error_label"));
            var points = lm.Get<Chart>("getpeak_chart_1").Series["Series1"].Points;
            var grid = lm.Grid("getpeak_dgv");
            // Three captures of 4000 samples each give 12000 points; the grid adds one empty
            // new-row placeholder.
            Assert.Equal(12000, points.Count);
            Assert.Equal(12001, grid.RowCount);
            Assert.Null(grid.Rows[12000].Cells[0].Value);
            Assert.Equal("R1", grid.Columns[1].HeaderText);
            Assert.Equal("2.5e-5", grid.Rows[1].Cells[0].Value);
            // The second capture starts one flash period, 200 ms, after the first.
            Assert.Equal(points[4000].XValue, Number((string)grid.Rows[4000].Cells[0].Value), 1e-5);
            Assert.InRange(points[4000].XValue, 0.19, 0.21);
            // Each capture starts once the current rises past 5 times the 10 nA level, which is
            // 5e-8.
            Assert.All(new[] { 0, 4000, 8000 }, start => Assert.InRange(points[start].YValues[0], 5e-8, 5e-7));
            Assert.InRange(points.Max(p => p.YValues[0]), 1.0e-6, 1.011e-6);
            Assert.Equal("3", Text(lm, "getpeaks_num_peaks_tb"));
            // A 40 ms half-sine of 1 uA gives 2/π × 1e-6 × 0.04 ≈ 2.55e-8 per capture, plus 1e-9
            // of ambient (10 nA × 0.1 s), times three captures.
            Assert.InRange(Number(Text(lm, "getpeak_integral_tb")), 0.9 * 3 * (2 / Math.PI * 1e-6 * 0.04 + 1e-9), 1.01 * 3 * (2 / Math.PI * 1e-6 * 0.04 + 1e-9));
            // A flash every 200 ms is 5 Hz.
            Assert.InRange(Number(Text(lm, "getpeaks_frequency_tb")), 4.8, 5.2);
        }
    }

    [Fact]
    public void RiseThatNeverComesTimesOut()
    {
        using (var lm = new LightMonitorFixture(Meters))
        {
            // A1's steady 2 uA never rises fivefold, so the 1 s timeout ends the capture with no
            // peaks.
            Capture(lm, "A1", 1, 50, 1);
            Assert.True(lm.Get<Label>("getpeak_error_label").Visible);
            Assert.Equal("Rise Timeout.  Rise multiplier may be too high for range.", Text(lm, "getpeak_error_label"));
            Assert.Equal("0", Text(lm, "getpeaks_num_peaks_tb"));
        }
    }

    [Fact]
    public void FlashOverFullScaleIsSaturationAndStopsTheCapture()
    {
        using (var lm = new LightMonitorFixture(Meters))
        {
            lm.Click("getpeak_low_light_button");
            Capture(lm, "R1", 3, 100);
            Assert.Equal("Saturation detected", Text(lm, "getpeak_error_label"));
            Assert.Equal("1", Text(lm, "getpeaks_num_peaks_tb"));
            // With low light on, the chart tops out at 300 nA, below R1's 1 uA flash, and only the
            // first peak is counted.
            Assert.Equal(300e-9, lm.Get<Chart>("getpeak_chart_1").Series["Series1"].Points.Max(p => p.YValues[0]), 12);
        }
    }
}
