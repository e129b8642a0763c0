// Stand-in for the light meters' driver library: class rtg (the object behind Form1.pr_rtg), written from its
// callers. It simulates the meters listed in a text file (LIGHTMETERS_DEVICES, else LightMeters.txt beside the
// program) instead of talking to devices over COM or UDP; each device's state is kept in memory.
// A device answers to its key: its friendly name, or its serial number while the name is "NOT-DEFINED";
// a device is also found by its serial number.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace LightMonitor
{
    public class rtg
    {
        const string NoName = "NOT-DEFINED";
        static readonly double[] full_scale = { 1e-3, 3e-6, 300e-9, 100e-12 };   // feedback resistors 1..4
        static readonly double[] gain = { 1, 10, 100 };                          // voltage sensitivity 0..2
        static readonly Stopwatch clock = Stopwatch.StartNew();

        class Meter
        {
            public string Serial, Model, Firmware, Address, Name = NoName;
            public uint Generation;
            public int ComPort, UdpPort, Res, Sens, Factor, Code = -1, CaptureRes;
            public bool Flash, Bias, UseDark;
            public double Ambient, FlashPeak, FlashMs, PeriodMs, Zero = double.NaN, Dark, LogUs;
            public string[] FactorIds;
            public double[] FactorSens, Log;
            public double Peak, Average, Integral, Over10, Percent;
            public string Key => Name == NoName ? Serial : Name;
            public double Sensitivity => Factor == 0 ? double.NaN : FactorSens[Factor - 1];
        }

        readonly List<Meter> meters = new List<Meter>();

        public rtg()
        {
            string path = Environment.GetEnvironmentVariable("LIGHTMETERS_DEVICES");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LightMeters.txt");
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                string[] f = line.Split(',').Select(s => s.Trim()).ToArray();
                var factors = (f.Length > 10 ? f[10] : "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('=')).ToArray();
                var m = new Meter
                {
                    Serial = f[0], Model = f[1], Firmware = f[2], Generation = uint.Parse(f[3]),
                    Flash = f[5].Equals("yes", StringComparison.OrdinalIgnoreCase),
                    Ambient = num(f[6]), FlashPeak = num(f[7]), FlashMs = num(f[8]), PeriodMs = num(f[9]),
                    FactorIds = factors.Select(p => p[0].Trim()).ToArray(), FactorSens = factors.Select(p => num(p[1])).ToArray()
                };
                int colon = f[4].LastIndexOf(':');
                if (colon < 0) m.ComPort = int.Parse(f[4]);
                else { m.Address = f[4].Substring(0, colon); m.UdpPort = int.Parse(f[4].Substring(colon + 1)); }
                meters.Add(m);
            }
        }

        static double num(string s) => double.Parse(s, CultureInfo.InvariantCulture);
        static double now => clock.Elapsed.TotalMilliseconds;

        Meter find(string device) => meters.Find(m => m.Key == device) ?? meters.Find(m => m.Serial == device);
        T with<T>(string device, T fail, Func<Meter, T> act) { Meter m = find(device); return m == null ? fail : act(m); }

        // The simulated light's current at a time: ambient plus a half-sine flash at the start of each period.
        static double light(Meter m, double ms)
        {
            double phase = m.PeriodMs > 0 ? ms % m.PeriodMs : -1;
            return m.Ambient + (phase >= 0 && phase < m.FlashMs ? m.FlashPeak * Math.Sin(Math.PI * phase / m.FlashMs) : 0);
        }

        static int max_resistor(Meter m) => m.Generation < 2 ? 1 : m.Generation == 2 ? 3 : 4;

        // Resistor 0 is auto: the most sensitive resistor whose full scale still holds the current.
        static int resistor(Meter m, double raw)
        {
            int r = m.Res != 0 ? m.Res : max_resistor(m);
            while (m.Res == 0 && r > 1 && range_scale(m, r) < Math.Abs(raw)) r--;
            return r;
        }

        static double range_scale(Meter m, int r) => full_scale[r - 1] / gain[m.Sens];
        static double scale(Meter m, double raw) => range_scale(m, resistor(m, raw));
        static double reading(Meter m, double raw, double fs) => Math.Max(-fs, Math.Min(fs, raw - (m.UseDark ? m.Dark : 0)));
        static double current(Meter m, double ms) { double raw = light(m, ms); return reading(m, raw, scale(m, raw)); }

        public string[] refresh_device_names() => meters.Select(m => m.Key).ToArray();
        public string getserialnumber(string device) => with(device, null, m => m.Serial);
        public string getmodelname(string device) => with(device, null, m => m.Model);
        public string getfwversion(string device) => with(device, null, m => m.Firmware);
        public string get_ip_address(string device) => with(device, null, m => m.Address);
        public int get_udp_port(string device) => with(device, 0, m => m.UdpPort);
        public int get_com_port(string device) => with(device, 0, m => m.ComPort);
        public uint getgeneration(string device) => with(device, 0u, m => m.Generation);
        public string getfriendlyname(string device) => with(device, null, m => m.Name);

        public int setfriendlyname(string device, string name) => with(device, -1, m =>
        {
            if (string.IsNullOrWhiteSpace(name) || meters.Any(o => o != m && (o.Key == name || o.Serial == name))) return -1;
            m.Name = name;
            return 0;
        });

        public double getcurrent(string device) => with(device, double.NaN, m => current(m, now));
        public double getlightlevel(string device) => with(device, double.NaN, m => current(m, now) * m.Sensitivity);

        // In auto range, the resistor of the last capture (before any, the one that suits the light now).
        public int get_flash_feedback_resistor_number(string device) => with(device, -1, m => m.Res == 0 && m.CaptureRes > 0 ? m.CaptureRes : resistor(m, light(m, now)));
        public uint getfeedbackresnumber(string device) => with(device, 0u, m => (uint)m.Res);
        public int usefeedbackres(string device, int resistor, bool b1, bool b2, bool b3) => with(device, -1, m =>
        {
            if (resistor < 0 || resistor > max_resistor(m)) return -1;
            m.Res = resistor;
            return 0;
        });

        public int get_flash_voltage_sensitivity(string device) => with(device, -1, m => m.Sens);
        public int set_flash_voltage_sensitivity(string device, int sensitivity) => with(device, -1, m =>
        {
            if (sensitivity < 0 || sensitivity > 2) return -1;
            m.Sens = sensitivity;
            return 0;
        });

        public bool get5vbias(string device) => with(device, false, m => m.Bias);
        public int set5vbias(string device) => with(device, -1, m => { if (m.Generation < 2) return -1; m.Bias = true; return 0; });
        public int set0vbias(string device) => with(device, -1, m => { m.Bias = false; return 0; });

        public int getcalfactornumber(string device) => with(device, -1, m => m.Factor);
        public int usecalfactor(string device, int factor, bool b) => with(device, -1, m =>
        {
            if (factor < 0 || factor > m.FactorIds.Length) return -1;
            m.Factor = factor;
            return factor;
        });

        public int getcalfactor(string device, ref string id, ref string sensitivity)
        {
            Meter m = find(device);
            id = sensitivity = "N/A";
            if (m == null || m.Factor == 0) return -1;
            id = m.FactorIds[m.Factor - 1];
            sensitivity = m.Sensitivity.ToString("G4");
            return 0;
        }

        // Zeroing: the ambient level is measured unzeroed; non-zero means it was measured (not saturated).
        public int setambientlevel(string device) => with(device, 0, m =>
        {
            double raw = light(m, now);
            if (Math.Abs(raw) >= scale(m, raw)) return 0;
            m.Zero = raw;
            return 1;
        });

        // A device's user dark is the ambient level last measured on it (setuserdark_all too: it measures none).
        public int setuserdark(string device) => with(device, -1, m => { if (double.IsNaN(m.Zero)) return -1; m.Dark = m.Zero; return 0; });
        public int useuserdark(string device) => with(device, -1, m => { m.UseDark = true; return 0; });
        public int setuserdark_all(string[] devices) => devices.Count(d => setuserdark(d) != 0 || useuserdark(d) != 0);
        public int clearambientlevel(string device) => with(device, -1, m => { m.Zero = double.NaN; m.Dark = 0; m.UseDark = false; return 0; });
        public int eraselogdata(string device) => with(device, -1, m => { m.Log = null; return 0; });

        public int captureflash(string device, int triggerMode, int edgeType, double minLightLevel, int timeoutSecs, int triggerIgnore,
            int prelayMs, int integrationMs, int saveToDevice, int onlyAboveMin, bool b)
        {
            return with(device, -1, m => m.Code = capture(m, triggerMode, minLightLevel, timeoutSecs, prelayMs, integrationMs, saveToDevice != 0, onlyAboveMin != 0));
        }

        // 0 once every device has been captured; each device's own result is then read with getflash.
        public int captureflash_all(string[] devices, int triggerMode, int edgeType, double minLightLevel, int timeoutSecs, int triggerIgnore,
            int prelayMs, int integrationMs, int saveToDevice, int onlyAboveMin)
        {
            if (devices == null || devices.Length == 0 || devices.Any(d => find(d) == null)) return -1;
            foreach (string d in devices)
                captureflash(d, triggerMode, edgeType, minLightLevel, timeoutSecs, triggerIgnore, prelayMs, integrationMs, saveToDevice, onlyAboveMin, true);
            return 0;
        }

        // Trigger modes: 0 in, 1 out (prelay is then a delay after the trigger), 2 light level, 3 manual.
        static int capture(Meter m, int mode, double min, int timeoutSecs, int prelayMs, int integrationMs, bool save, bool onlyAboveMin)
        {
            if (!m.Flash) return -999;
            if (save && m.Log != null) return -511;
            double trigger = now;
            if (mode == 2)
            {
                if (m.Factor == 0) return -510;
                if (scale(m, double.PositiveInfinity) * m.Sensitivity < min) return -513;
                double step = m.FlashMs > 0 ? Math.Min(0.1, m.FlashMs / 10) : 0.1, span = Math.Min(timeoutSecs * 1000.0, m.PeriodMs), wait = 0;
                while (current(m, trigger + wait) * m.Sensitivity < min)
                    if ((wait += step) > span) return -512;
                trigger += wait;
                Thread.Sleep(Math.Max(0, (int)(trigger - now)));
            }
            double start = trigger + (mode == 1 ? prelayMs : mode == 3 ? 0 : -prelayMs);
            double us = Math.Max(10, Math.Ceiling(integrationMs * 1000.0 / 4096));
            double[] raw = Enumerable.Range(0, Math.Max(1, (int)(integrationMs * 1000 / us))).Select(i => light(m, start + i * us / 1000)).ToArray();
            m.CaptureRes = resistor(m, raw.Max(v => Math.Abs(v)));
            double fs = range_scale(m, m.CaptureRes);
            double[] amps = raw.Select(v => reading(m, v, fs)).ToArray();
            double[] s = m.Factor == 0 ? amps : amps.Select(v => v * m.Sensitivity).ToArray();
            m.Peak = s.Max();
            m.Average = s.Average();
            m.Integral = s.Sum() * us * 1e-6;
            m.Over10 = s.Count(v => v >= m.Peak * 0.1) * us * 1e-6;
            m.Percent = amps.Max() / fs * 100;
            double[] log = s.Where(v => !(onlyAboveMin && mode == 2) || v >= min).ToArray();
            if (save && log.Length > 0) { m.Log = log; m.LogUs = us; }
            return 0;
        }

        public int getflash(string device, ref double peak, ref double average, ref double integral, ref double timeOver10PercentOfPeak, ref double percentOfRange)
        {
            Meter m = find(device);
            if (m == null || m.Code != 0) return m == null ? -1 : m.Code;
            peak = m.Peak;
            average = m.Average;
            integral = m.Integral;
            timeOver10PercentOfPeak = m.Over10;
            percentOfRange = m.Percent;
            return 0;
        }

        // Returns each device's saved samples (sample numbers in timeSeries) and erases them:
        // 0 ok, 1 a device is unknown, 4 no device had data.
        public int getlogdata_parallel(string[] devices, ref double[][] timeSeries, ref double[][] signalSeries, ref double[] usPerSample,
            ref int[] lengths, bool b1, bool b2, ProgressBar bar, Label label)
        {
            Meter[] found = devices.Select(find).ToArray();
            if (found.Contains(null)) return 1;
            for (int i = 0; i < found.Length; i++)
            {
                if (bar != null) { bar.Maximum = found.Length; bar.Value = i + 1; }
                if (label != null) label.Text = "Reading data from " + devices[i];
                double[] log = found[i].Log ?? new double[0];
                if (timeSeries[i] == null || timeSeries[i].Length < log.Length) timeSeries[i] = new double[log.Length];
                if (signalSeries[i] == null || signalSeries[i].Length < log.Length) signalSeries[i] = new double[log.Length];
                for (int n = 0; n < log.Length; n++) { timeSeries[i][n] = n; signalSeries[i][n] = log[n]; }
                usPerSample[i] = found[i].LogUs;
                lengths[i] = log.Length;
                found[i].Log = null;
            }
            return lengths.Take(found.Length).Any(n => n > 0) ? 0 : 4;
        }

        public int getlogdata(string device, ref double[] factorData, ref double[] timeAxis, ref double[] xAxis, ref double[] yAxis,
            ref double[] outputChannels, ref double[] factorChannels, ref double[] outputData, ref double usPerSample, ref int length,
            bool b1, bool b2, ProgressBar bar, Label label)
        {
            double[][] time = { timeAxis }, data = { outputData };
            double[] us = new double[1];
            int[] len = new int[1];
            int code = getlogdata_parallel(new[] { device }, ref time, ref data, ref us, ref len, b1, b2, bar, label);
            timeAxis = time[0];
            outputData = data[0];
            usPerSample = us[0];
            length = len[0];
            return code;
        }
    }
}
