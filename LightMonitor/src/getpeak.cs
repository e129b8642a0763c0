/*
 * Runs the Repeating Profile capture and shows its result. For each device, up to capture_count
 * times, capture_peak waits for the current to rise or fall by the factor, starts a flash capture,
 * waits out the capture time, downloads the samples and appends them to one series timed from the
 * first trigger. The first nonzero status ends the capture on that device and leaves any later
 * devices uncaptured. Whatever was collected, even after a failure, is then charted, tabled and
 * summed into the integral, peak count and frequency boxes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace LightMonitor
{
    // The Repeating Profile capture: repeated peaks shown on the tab's chart, table and integral, number and frequency boxes.
    public class getpeak
    {
        private rtg meter;
        private Chart chart;
        private DataGridView dgv;
        private TextBox integral_tb;
        private TextBox num_peaks_tb;
        private TextBox frequency_tb;

        public getpeak(rtg meter, Chart chart, DataGridView dgv, TextBox integral_tb, TextBox num_peaks_tb, TextBox frequency_tb)
        {
            this.meter = meter;
            this.chart = chart;
            this.dgv = dgv;
            this.integral_tb = integral_tb;
            this.num_peaks_tb = num_peaks_tb;
            this.frequency_tb = frequency_tb;
        }

        // Each device, capture_count times: waits (at most timeout_secs, 0 = no limit) for the current to rise to its
        // starting level times multiplier (fall, when below 1), then captures capture_time_ms of profile.
        // Returns 0 ok, 1 saturation, 2 rise or fall timeout, 3 any other data error.
        public int capture_peak(string[] devices, double multiplier, int timeout_secs, int capture_count, int capture_time_ms)
        {
            int status = 0;
            int peaks = 0;
            double first = 0;
            double last = 0;
            double integral = 0;
            List<double> times = new List<double>();
            List<double> values = new List<double>();
            Stopwatch clock = Stopwatch.StartNew();

            foreach (string device in devices)
            {
                for (int count = 0; count < capture_count && status == 0; count++)
                {
                    // The baseline is read once per peak: at 2e-6 with multiplier 5 the wait ends
                    // at 1e-5 or more; with multiplier 0.5 it ends at 1e-6 or less.
                    double level = meter.getcurrent(device) * multiplier;
                    double start = clock.Elapsed.TotalSeconds;
                    while (multiplier < 1 ? meter.getcurrent(device) > level : meter.getcurrent(device) < level)
                    {
                        // Each wait has its own limit, measured from its start; 0 or less waits
                        // without limit.
                        if (timeout_secs > 0 && clock.Elapsed.TotalSeconds - start > timeout_secs)
                        {
                            status = 2;
                            break;
                        }
                        Module1.Sleep(1);
                    }
                    // status is now nonzero, so the count loops of any remaining devices also end
                    // at once.
                    if (status != 0)
                    {
                        break;
                    }

                    double trigger = clock.Elapsed.TotalSeconds;
                    double peak = 0, average = 0, area = 0, over10 = 0, percent = 0, us_per_sample = 0;
                    // A nonzero return from either call gives status 3.
                    if (meter.captureflash(device, 3, 0, 0, timeout_secs, 0, 0, capture_time_ms, 1, 0, true) != 0
                        || meter.getflash(device, ref peak, ref average, ref area, ref over10, ref percent) != 0)
                    {
                        status = 3;
                        break;
                    }

                    // The device records capture_time_ms from the trigger before the data can be read.
                    Module1.Sleep(Math.Max(0, (int)(trigger * 1000 + capture_time_ms - clock.ElapsedMilliseconds)));
                    // length, not the 4096 size, bounds the samples read below.
                    double[] factor_data = new double[4096];
                    double[] output_data = new double[4096];
                    double[] time_axis = null, x_axis = null, y_axis = null, output_channels = null, factor_channels = null;
                    int length = 0;
                    if (meter.getlogdata(device, ref factor_data, ref time_axis, ref x_axis, ref y_axis, ref output_channels, ref factor_channels,
                        ref output_data, ref us_per_sample, ref length, false, true, null, null) != 0 || length <= 0)
                    {
                        status = 3;
                        break;
                    }

                    // Every sample time is offset from the first peak's trigger, across all
                    // devices.
                    if (peaks == 0)
                    {
                        first = trigger;
                    }
                    last = trigger;
                    peaks++;
                    for (int I = 0; I < length; I++)
                    {
                        // us_per_sample turned into seconds: with the second trigger 0.8 s after
                        // the first and 100 µs per sample, its sample 10 lands at 0.801 s.
                        times.Add(trigger - first + I * us_per_sample * 0.000001d);
                        values.Add(output_data[I]);
                        // A rectangle sum of value times seconds, totalled over every peak and
                        // device.
                        integral += output_data[I] * us_per_sample * 0.000001d;
                    }
                    // A peak at the range's full scale is shown, then the capture stops.
                    if (percent >= 100)
                    {
                        status = 1;
                    }
                }
            }

            core mycore = new core();
            // The chart needs a series named Series1; binding replaces its points rather than
            // adding to them.
            chart.Series["Series1"].Points.DataBindXY(times, values);
            chart.Series["Series1"].LegendText = string.Join(", ", devices);
            chart.Invalidate();

            // One row a sample and an empty row at the end, which Save Data To File removes.
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            for (int I = 0; I <= times.Count; I++)
            {
                DataGridViewRow row = new DataGridViewRow();
                if (I < times.Count)
                {
                    row.CreateCells(dgv, mycore.get_scientific_notation(times[I], 6), mycore.get_scientific_notation(values[I], 3));
                }
                else
                {
                    row.CreateCells(dgv);
                }
                rows.Add(row);
            }
            // The table needs at least two columns: each row holds a time and a value, and column
            // 1's header names the devices.
            dgv.Rows.Clear();
            dgv.Rows.AddRange(rows.ToArray());
            dgv.Columns[1].HeaderText = string.Join(", ", devices);

            integral_tb.Text = mycore.get_scientific_notation(integral, 3);
            num_peaks_tb.Text = String.Format("{0:N0}", peaks);
            // Peaks over the span from first to last trigger: 5 peaks with triggers at 0 and 2 s
            // give 2 Hz; one peak or none shows 0.
            frequency_tb.Text = String.Format("{0:0.###}", peaks > 1 ? (peaks - 1) / (last - first) : 0);
            return status;
        }
    }
}
