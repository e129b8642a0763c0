/*
 * Tests StationsReportForm by writing a temporary CSV file of logger rows and building a 20-row
 * stations grid. The form is then driven either through its Generate Report button or, through
 * reflection, through its non-public loading, splitting, number-formatting and time-parsing
 * methods. The expectations cover how readings are split into stations by each station's exposure
 * seconds, what each station's chart and label block show, that a failed load leaves nothing
 * visible, and how numbers and time stamps are formatted.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DATALOG;
using Xunit;

public class DatalogTests
{
    const string Header = "Date-Time,Sample Period,Detector,Calibrated Reading";

    /// <summary>
    /// Each grid row holds station number, name and exposure seconds. Name and seconds pairs from
    /// stations fill the first rows, and the remaining rows read "no entry" with 0 seconds. With
    /// AllowUserToAddRows false, no placeholder row is added.
    /// </summary>
    static StationsReportForm Form(string[] rows, params object[] stations)
    {
        var file = Path.GetTempFileName();
        File.WriteAllLines(file, new[] { Header }.Concat(rows));
        var dgv = new DataGridView { ColumnCount = 3, AllowUserToAddRows = false };
        for (int i = 0; i < 20; i++)
            dgv.Rows.Add(i + 1, i * 2 < stations.Length ? stations[i * 2] : "no entry", i * 2 < stations.Length ? stations[i * 2 + 1] : "0");
        return new StationsReportForm(dgv, file);
    }

    /// <summary>
    /// Builds one logger row at 14:30:second with a 0.5 s sample period, detector LM-7 and the
    /// given reading. The expected chart X values step by this same 0.5.
    /// </summary>
    static string Row(int second, double reading) => $"05-Mar-2024 14:30:{second:00},0.5,LM-7,{reading}";

    /// <summary>
    /// Invokes a non-public instance method by name. An exception thrown inside it reaches the test
    /// wrapped in a TargetInvocationException.
    /// </summary>
    static object Call(object o, string name, params object[] args) =>
        o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

    /// <summary>
    /// Loads the file named in DataFilenameTextBox, splits it into stations and reads the
    /// non-public station_chart_data field. As the asserts check, each station's readings are
    /// followed by -1.
    /// </summary>
    static double[][] Stations(StationsReportForm form, out int count)
    {
        Call(form, "load_light_data", form.Controls.Find("DataFilenameTextBox", true)[0].Text);
        count = (int)Call(form, "load_data_into_station_charts");
        return (double[][])typeof(StationsReportForm).GetField("station_chart_data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    [Fact]
    public void GenerateReportDrawsOneChartAndLabelBlockPerStation()
    {
        // A: 0..2 s; 10 s closes A and is dropped; B: 11, 12; 20 closes B; C: 21, 22.
        var form = Form(new[] { Row(0, 10), Row(1, 20), Row(2, 30), Row(10, 99), Row(11, 4), Row(12, 8), Row(20, 99), Row(21, 0.5), Row(22, 1.5) },
            "A", "2", "B", "3", "C", "2");
        form.Show();
        ((Button)form.Controls.Find("GenerateReportButton", true)[0]).PerformClick();

        var charts = form.Controls.OfType<Chart>().ToList();
        Assert.Equal(3, charts.Count);
        var points = charts.Select(c => string.Join(" ", c.Series["Series1"].Points.Select(p => p.XValue + ":" + p.YValues[0]))).ToArray();
        // Station A's readings 10, 20 and 30 become points at X 0, 0.5 and 1. X is the sample's
        // index times the 0.5 s period, not its time stamp.
        Assert.Equal(new[] { "0:10 0.5:20 1:30", "0:4 0.5:8", "0:0.5 0.5:1.5" }, points);

        var labels = form.Controls.OfType<Label>().Select(l => l.Text).ToList();
        Assert.Contains("Report Date: 05-Mar-2024   Detector: LM-7", labels);
        // Worked figures. For A, total exposure is (10 + 20 + 30) x 0.5 = 30, shown as 3e1; the
        // average is 20 and the exposure time is 3 samples x 0.5 = 1.5 s. For B, (4 + 8) x 0.5 =
        // 6. For C, (0.5 + 1.5) x 0.5 = 1, and the maximum is 1.5.
        foreach (var figure in new[] {
            "A", "Total Exposure = 3e1", "Maximum Irradiance = 3e1", "Average Irradiance = 2e1", "Exposure Time = 1.5 seconds",
            "B", "Total Exposure = 6e0", "Maximum Irradiance = 8e0", "Average Irradiance = 6e0", "Exposure Time = 1 seconds",
            "C", "Total Exposure = 1e0", "Maximum Irradiance = 1.5e0", "Average Irradiance = 1e0" })
            Assert.Contains(figure, labels);
        form.Close();
    }

    [Fact]
    public void AFailedLoadOrSplitDrawsNoReport()
    {
        // A missing or header-only data file after a good report clears it, and the good file draws it again;
        // a station of "four" seconds draws none.
        var rows = new[] { Row(0, 1), Row(1, 2) };
        var forms = new[] { Form(rows, "A", "2"), Form(rows, "Bench B", "four") };
        Func<Form, int> report = f => { f.Show(); ((Button)f.Controls.Find("GenerateReportButton", true)[0]).PerformClick();
            // Counts the visible charts and labels. Seven matches one chart, the report-date
            // label, and the station's name plus its four figure labels.
            return f.Controls.Cast<Control>().Count(c => c.Visible && (c is Chart || c is Label)); };
        var box = forms[0].Controls.Find("DataFilenameTextBox", true)[0];
        var good = box.Text;
        var headerOnly = Path.GetTempFileName();
        File.WriteAllLines(headerOnly, new[] { Header });
        // Reports are regenerated on the same form. A count of 0 after a good report therefore
        // means a failed load hides or removes the earlier chart and labels.
        Assert.Equal(7, report(forms[0]));
        foreach (var file in new[] { "no such file.csv", headerOnly })
        {
            box.Text = file;
            Assert.Equal(0, report(forms[0]));
        }
        box.Text = good;
        Assert.Equal(7, report(forms[0]));
        Assert.Equal(0, report(forms[1]));
        foreach (var f in forms) f.Close();
    }

    [Fact]
    public void StationsSplitAfterExposurePlusOneSecondAndEndWithMarker()
    {
        // Exposure 10 from 0: 11 stays, 12 closes the station and is dropped; 13 and 14 form station 2.
        var form = Form(new[] { Row(0, 1), Row(11, 2), Row(12, 3), Row(13, 4), Row(14, 5) }, "A", "10", "B", "10");
        var data = Stations(form, out int count);
        Assert.Equal(2, count);
        // Only each station's first values up to its -1 marker are compared; anything after the
        // marker is not checked.
        Assert.Equal(new[] { 1.0, 2, -1 }, data[0].Take(3));
        Assert.Equal(new[] { 4.0, 5, -1 }, data[1].Take(3));

        // A station of 6000 samples, all in its first second, keeps every one of them before its marker.
        data = Stations(Form(Enumerable.Repeat(Row(0, 2), 6000).ToArray(), "A", "10"), out count);
        Assert.Equal(1, count);
        Assert.Equal(Enumerable.Repeat(2.0, 6000).Concat(new[] { -1.0 }), data[0].Take(6001));
    }

    [Fact]
    public void ScientificNotationKeepsFourSignificantDigits()
    {
        var form = Form(new string[0]);
        // Values are passed in as float. 3.14159 rounds to 3.142e0, and both 0 and a negative
        // value give 0e0.
        foreach (var c in new[] { (3.14159f, "3.142e0"), (31415.9f, "3.142e4"), (0.000123456f, "1.235e-4"), (0f, "0e0"), (-2f, "0e0") })
            Assert.Equal(c.Item2, Call(form, "get_scientific_notation", c.Item1));
    }

    [Fact]
    public void TimeStampsAreWholeSecondsFromTheLoggersFormat()
    {
        var form = Form(new string[0]);
        // The result counts whole seconds: DateTime ticks divided by TimeSpan.TicksPerSecond,
        // which is 10,000,000.
        var t = (long)Call(form, "get_datetime_from_string", "05-Mar-2024 14:30:07");
        Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 7).Ticks / TimeSpan.TicksPerSecond, t);
        // A year-first string one second later parses to one more, so both time-stamp formats are
        // expected to be read.
        Assert.Equal(t + 1, (long)Call(form, "get_datetime_from_string", "2024-03-05 14:30:08"));
    }
}
