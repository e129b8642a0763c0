// Stand-in for the driver library's helper class core, written from its callers: number formatting and
// saving a DataGridView as a CSV file.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LightMonitor
{
    public class core
    {
        // Mantissa, "e", exponent, to the given significant digits with trailing zeros dropped: 3.14e-6, -2e3, 0e0.
        public string get_scientific_notation(double value, int digits)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value)) return value == 0 ? "0e0" : value.ToString();
            digits = Math.Min(Math.Max(digits, 1), 15);
            int exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)));
            double mantissa = Math.Round(value / Math.Pow(10, exponent), digits - 1, MidpointRounding.AwayFromZero);
            if (Math.Abs(mantissa) >= 10) { mantissa /= 10; exponent++; }
            return mantissa.ToString("0." + new string('#', digits - 1)) + "e" + exponent;
        }

        // Writes to <Personal folder>\<rootSubDir>\Reports\<fileName>; 0 on success.
        public int write_datagridview_to_file(string rootSubDir, string fileName, DataGridView dgv, bool flag)
        {
            try
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), rootSubDir, "Reports");
                Directory.CreateDirectory(folder);
                return write_datagridview_to_file(Path.Combine(folder, fileName), dgv, flag);
            }
            catch (Exception)
            {
                return 1;
            }
        }

        // A header row of the column headers, then one line per row (the new-row placeholder left out); 0 on success.
        public int write_datagridview_to_file(string fullPath, DataGridView dgv, bool flag)
        {
            try
            {
                using (var writer = new StreamWriter(fullPath))
                {
                    writer.WriteLine(string.Join(",", dgv.Columns.Cast<DataGridViewColumn>().Select(c => csv(c.HeaderText))));
                    foreach (DataGridViewRow row in dgv.Rows)
                        if (!row.IsNewRow) writer.WriteLine(string.Join(",", row.Cells.Cast<DataGridViewCell>().Select(c => csv(c.Value))));
                }
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        static string csv(object value)
        {
            string s = Convert.ToString(value);
            return s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }
}
