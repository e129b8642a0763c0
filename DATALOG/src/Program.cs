/*
 * Loads the stations file (second argument) into a number, name and seconds grid of at least 20
 * rows, and opens the report form on it with the data file path.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DATALOG
{
    static class Program
    {
        // Usage: DATALOG.exe <data file> <stations file of "name,seconds" lines>
        [STAThread]
        static void Main(string[] args)
        {
            String[] stations = File.ReadAllLines(args[1]);
            DataGridView stations_dgv = new DataGridView { ColumnCount = 3, AllowUserToAddRows = false };

            for (int i = 0; i < Math.Max(20, stations.Length); i++)
            {
                // Rows past the file's end become "no entry", 0; each real line needs a comma, and
                // any field after the second is dropped.
                String[] fields = i < stations.Length ? stations[i].Split(',') : new[] { "no entry", "0" };
                stations_dgv.Rows.Add(i + 1, fields[0].Trim(), fields[1].Trim());
            }

            Application.EnableVisualStyles();
            Application.Run(new StationsReportForm(stations_dgv, args[0]));
        }
    }
}
