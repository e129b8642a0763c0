/*
 * Builds a Windows Forms report from a comma-separated irradiance log. It splits the log's samples
 * into at most 20 stations and, for each station, draws one line chart and shows summary labels.
 * Clicking Generate Report runs generate_charts, which clears the old output and then calls four
 * methods in a set order: load_light_data fills irradiance_records and detector_nickname;
 * load_data_into_station_charts groups those records into station_chart_data, using exposure times
 * from the stations grid; draw_charts and display_calculated_data_labels then read
 * station_chart_data. Each step reads the fields set by the step before it, so the order cannot
 * change. Station i always takes its title from row i of the grid, and every control placed below
 * the file group box counts as report output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DATALOG
{
    public partial class StationsReportForm : Form
    {
        /// <summary>
        /// One parsed data row. time_stamp is in whole seconds, as returned by
        /// get_datetime_from_string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct irradiance_record_struct
        {
            public long time_stamp;
            public double sample_period;
            public double calibrated_reading;
        };

        /// <summary>
        /// One entry per data line, excluding the header line, in file order.
        /// </summary>
        private irradiance_record_struct[] irradiance_records;
        
        /// <summary>
        /// One array of readings per station, each ending with a -1.0 marker.
        /// </summary>
        private Double[][] station_chart_data;

        /// <summary>
        /// These four arrays run in parallel, with one entry per station, and are rebuilt on each
        /// report.
        /// </summary>
        private Chart[] IrradianceChart;
        private ChartArea[] IrradianceChartArea;
        private Series[] IrradianceSeries;
        private Title[] IrradianceChartTitle;

        /// <summary>
        /// Taken from column 2 of the first data row.
        /// </summary>
        private String detector_nickname;
        private TextBox DataFilenameTextBox;
        private Label DataFilenameLabel;
        private Button DataFilenameBrowseButton;
        private GroupBox DataFileGroupBox;
        private Button GenerateReportButton;
        private IContainer components;
        /// <summary>
        /// Grid supplied by the caller. Rows 0 to 19 hold the station name in cell 1 (or "no
        /// entry") and the exposure in seconds in cell 2.
        /// </summary>
        private DataGridView stations_dgv;
        
        public StationsReportForm(DataGridView StationsDGView, String last_saved_filename)
        {
            InitializeComponent();

            // The textbox starts with the caller's last saved file, so a report can be generated
            // without browsing.
            DataFilenameTextBox.Text = last_saved_filename;

            stations_dgv = StationsDGView;   
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The components container is released only when disposing is true. The finally block
            // ensures base.Dispose still runs if that release throws.
            if (disposing)
            {
                try
                {
                    this.dispose_components();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        private void dispose_components()
        {
            IContainer container = this.components;
            if (container != null)
            {
                container.Dispose();
            }
        }

        /// <summary>
        /// Returns 0 on success, or 1 to 6 for the step that failed. It reads the file twice: the
        /// first pass counts lines to size irradiance_records, and the second pass parses them. The
        /// file is opened with FileShare.ReadWrite so a log that is still open for writing can be
        /// read.
        /// </summary>
        private int load_light_data(String primary_file)
        {
            StreamReader current_source = null;

            try
            {
                current_source = new System.IO.StreamReader(System.IO.File.Open(
                     primary_file, System.IO.FileMode.Open, System.IO.FileAccess.Read,
                     System.IO.FileShare.ReadWrite));
            }
            catch (Exception) { return 1; }

           Int32 i = 0;
            var line = current_source.ReadLine();
            if (line != null)
            {
                do
                {
                    i++;
                    line = current_source.ReadLine();
                } while (line != null);
            }

            current_source.Close();

            // An empty file has no header line. One line means a header with no data rows, which
            // gives a zero-length array.
            if (i == 0) return 2;

            // The header line is not a record, hence i - 1.
            irradiance_records = new irradiance_record_struct[(i - 1)];

            try
            {
                current_source = new System.IO.StreamReader(System.IO.File.Open(
                     primary_file, System.IO.FileMode.Open, System.IO.FileAccess.Read,
                     System.IO.FileShare.ReadWrite));
            }
            catch (Exception) { return 3; }

            var headers = current_source.ReadLine().Split(',');

            int calibrated_reading_index = 0;

            // If several columns share the name, the last matching one is used.
            for (Int32 j = 0; j < headers.Length; j++ )
            {
                if (headers[j] == "Calibrated Reading")
                    calibrated_reading_index = j;
            }

            // Index 0 means the column was not found. A match in column 0 is also rejected,
            // because column 0 holds the timestamp.
            if (calibrated_reading_index == 0) { current_source.Close(); return 4; }

            int n = 0;

            bool first_one = false;

            line = current_source.ReadLine();

            if (line != null)
            {
                //Parse Line into variables
                do
                {
                    var tokens = line.Split(',');

                    var time_stamp = get_datetime_from_string(tokens[0]);

                    if (!(Double.TryParse(tokens[1], out var sample_period))) { current_source.Close(); return 5; }

                    if (!(Double.TryParse(tokens[calibrated_reading_index], out var calibrated_reading))) { current_source.Close(); return 6; }

                    // Only the first data row sets the detector nickname.
                    if (first_one == false)
                    {
                        first_one = true;
                        detector_nickname = tokens[2];
                    }

                    this.irradiance_records[n].sample_period = sample_period;
                    this.irradiance_records[n].calibrated_reading = calibrated_reading;
                    this.irradiance_records[n].time_stamp = time_stamp;
                    n++;

                    line = current_source.ReadLine();
                } while (line != null);
            }

            current_source.Close();

            return 0;
        }

        /// <summary>
        /// Tries the log's fixed invariant format first, then falls back to DateTime.Parse.
        /// Dividing ticks by TicksPerSecond gives whole seconds, so two rows three seconds apart
        /// differ by exactly 3.
        /// </summary>
        private long get_datetime_from_string(String text)
        {
            DateTime date_time;

            if (!DateTime.TryParseExact(text, "dd-MMM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out date_time))
                date_time = DateTime.Parse(text);

            return date_time.Ticks / TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Returns the number of stations filled (1 to 20), 0 when there are no records, or -1 when
        /// a used grid row's exposure is not an integer. A record goes to the current station while
        /// it lies within that station's exposure plus one second of the station's first timestamp.
        /// </summary>
        private int load_data_into_station_charts()
        {
            if (irradiance_records.Length == 0)
                return 0;

            int current_station = 0;
            int samples_read = 0;
            int total_stations;
            long current_timestamp = 0;
            bool all_stations_read = false;

            // Fixed capacity of 20 stations, each with room for every record of the file plus one
            // slot for the -1.0 end marker written after its last sample.
            Double[][] stations = new Double[20][];
            for (int k = 0; k < 20; k++)
            {
                stations[k] = new Double[irradiance_records.Length + 1];
            }

            // Rows marked "no entry" keep an exposure of 0, so any gap of more than one second
            // ends such a station.
            int[] Exposure_in_Seconds = new int[20];

            for (int k = 0; k < 20; k++)
            {
                // Cell 2 is parsed only for rows in use.
                if (!"no entry".Equals(stations_dgv.Rows[k].Cells[1].Value))
                {
                    if (int.TryParse(stations_dgv.Rows[k].Cells[2].Value.ToString(), out var i))
                    {
                        Exposure_in_Seconds[k] = i;

                        continue;
                    }
                    return -1;
                }
            }

            foreach (var record in irradiance_records)
            {
                long time_stamp = record.time_stamp;

                // The first record starts station 0.
                if (current_timestamp == 0)
                {
                    current_timestamp = time_stamp;
                }

                // Example: with exposure 10 and a start of 100, records at 100 to 111 are stored
                // (111 - 100 = 11, not more than 11). The record at 112 closes the station and
                // becomes the start time of the next one. Its own reading is not stored.
                if (time_stamp - current_timestamp > Exposure_in_Seconds[current_station] + 1)
                {
                    stations[current_station][samples_read] = -1.0;
                    current_station++;
                    samples_read = 0;
                    current_timestamp = time_stamp;
                }
                else
                {
                    stations[current_station][samples_read] = record.calibrated_reading;
                    samples_read++;
                }

                // After the 20th station is closed, its -1.0 marker is already written. The index
                // steps back to 19 so that the count works out to 20, and reading stops.
                if (current_station > 19)
                {
                    current_station--;
                    all_stations_read = true;
                    break;
                }
            }

            // Ends the last open station with a marker, unless it was already closed above.
            if (!all_stations_read)
                stations[current_station][samples_read] = -1.0;

            total_stations = current_station + 1;

            if (total_stations > 0)
                station_chart_data = stations;

            return total_stations;
        }

        private void clear_prior_charts()
        {
            // Generated charts and labels are all placed below the file group box, so anything
            // lower than it is treated as report output. They are disposed, which also removes them,
            // so repeated reports do not add more controls.
            foreach (Control control in new ArrayList(this.Controls))
            {
                // The loop walks an ArrayList copy because disposing a control removes it from
                // Controls during the loop.
                if (control.Bottom > DataFileGroupBox.Bottom)
                    control.Dispose();
            }
        }

        private void generate_charts()
        {
            clear_prior_charts();

            // A failed load (non-zero), a failed split (-1) or no stations (0) draws no report.
            if (load_light_data(DataFilenameTextBox.Text) != 0)
                return;

            int total_stations = load_data_into_station_charts();

            if (total_stations <= 0)
                return;

            draw_charts(total_stations);

            display_calculated_data_labels(total_stations);

            this.Refresh();
        }

        /// <summary>
        /// Formats value as mantissa, then "e", then exponent. Smaller mantissas get more decimals.
        /// Example: 0.00345 gives exponent -3 and scalar 3.45, which uses the ###.### form and
        /// prints "3.45e-3". Zero and negative values print as "0e0".
        /// </summary>
        private String get_scientific_notation(float value)
        {
            float scalar;
            int exponent = 0;

            scalar = 0;

            if (value > 0)
            {
                exponent = (int)Math.Floor(Math.Log10(value));
                scalar = (float)((float)Math.Pow(10, -1 * exponent) * (double)value);

                if (scalar >= 1000)
                {
                    scalar = (float)(scalar / 1000.0);
                    exponent = exponent + 1;
                }
            }

            // Each later if statement replaces the label, so the condition that matches last,
            // which has the smallest range, decides the format.
            String label  = string.Format("{0:##0.#}e{1}", scalar, exponent);
            if (scalar < 100)
                label = string.Format("{0:##0.##}e{1}", scalar, exponent);
            if (scalar < 10)
                label = string.Format("{0:##0.###}e{1}", scalar, exponent);
            if (scalar < 1)
                label = string.Format("{0:##0.####}e{1}", scalar, exponent);

            return label;
        }

        private void display_label(String label_text, float font_size, bool bold, int chart_number, int row)
        {
            Label temp_label = new Label();

            temp_label.Size = new Size(300, 20);

            if (bold)
            {
                temp_label.Font = new Font("Microsoft Sans Serif", font_size, FontStyle.Bold, GraphicsUnit.Point, 0);
            }
            else
            {
                temp_label.Font = new Font("Microsoft Sans Serif", font_size, FontStyle.Regular, GraphicsUnit.Point, 0);
            }

            // Row r of chart n sits at (r + 2) * 40 + n * 220 below the Generate button. Row 0
            // lines up with the chart's top edge in configure_chart, and rows are 40 pixels apart.
            // Row -1 lands above the first chart.
            int top = GenerateReportButton.Bottom + ((row + 2) * 40) + (chart_number * 220);

            temp_label.Location = new Point(750, top);

            temp_label.Text = label_text;

            Controls.Add(temp_label);
        }

        private void display_report_date()
        {
            // Converts the stored seconds back into ticks to recover the first record's date.
            DateTime date = new DateTime(irradiance_records[0].time_stamp * TimeSpan.TicksPerSecond);

            display_label("Report Date: " + date.ToString("dd-MMM-yyyy") + "   Detector: " + detector_nickname,
                10, false, 0, -1);

            // Relies on display_label having just appended the label, so the report date line can
            // widen past 300 pixels.
            Controls[Controls.Count - 1].AutoSize = true;
        }

        /// <summary>
        /// For each station, reads readings up to its -1.0 marker. It computes the count, the
        /// maximum (starting from 0) and the sum, then shows five labels. Example: a period of 0.5
        /// and readings 2, 4 and 6 give an average of 4, a total exposure of 0.5 * 12 = 6, and an
        /// exposure time of 1.5 seconds.
        /// </summary>
        private void display_calculated_data_labels(int total_stations)
        {
            double reading;
            int total_samples;
            double max_irradiance, sum_of_irradiance, avg_irradiance;
            double exposure_time_seconds;
            double[] maxs = new double[total_stations];
            double[] averages = new double[total_stations];
            double[] exposures = new double[total_stations];
            double[] exposure_times = new double[total_stations];

            display_report_date();

            for (int i = 0; i < total_stations; i++)
            {
                max_irradiance = 0.0;
                sum_of_irradiance = 0.0;
                total_samples = 0;

                int j = 0;

                Double[] station = station_chart_data[i];

                int length = station.Length;

                if (0 < length)
                {
                    do
                    {
                        reading = station[j];
                        
                        if (reading == -1.0)
                            break;

                        total_samples++;

                        if (reading > max_irradiance)
                            max_irradiance = reading;

                        sum_of_irradiance = reading + sum_of_irradiance;

                        j++;
                    }
                    while (j < length);
                }

                maxs[i] = max_irradiance;

                // At this point it holds the sample count. It becomes seconds only when multiplied
                // by the sample period below.
                exposure_time_seconds = total_samples;

                avg_irradiance = sum_of_irradiance / exposure_time_seconds;

                averages[i] = avg_irradiance;

                // Every station uses the first record's sample period, so period * average * count
                // is period * sum.
                exposures[i] = irradiance_records[0].sample_period * (avg_irradiance * exposure_time_seconds);

                exposure_times[i] = irradiance_records[0].sample_period * exposure_time_seconds;

                display_label(stations_dgv.Rows[i].Cells[1].Value.ToString(),
                    12, true, i, 0);

                display_label("Total Exposure = " + get_scientific_notation((float)exposures[i]),
                   10, false, i, 1);

                display_label("Maximum Irradiance = " + get_scientific_notation((float)maxs[i]),
                   10, false, i, 2);

                display_label("Average Irradiance = " + get_scientific_notation((float)averages[i]),
                   10, false, i, 3);

                display_label("Exposure Time = " + string.Format("{0:0.##}", (float)exposure_times[i]) + " seconds",
                   10, false, i, 4);
            }
        }

        /// <summary>
        /// Creates the fixed header controls. The group box's bottom edge sets the line below which
        /// clear_prior_charts treats controls as report output.
        /// </summary>
        private void InitializeComponent()
        {
            this.DataFilenameTextBox = new System.Windows.Forms.TextBox();
            this.DataFilenameLabel = new System.Windows.Forms.Label();
            this.DataFilenameBrowseButton = new System.Windows.Forms.Button();
            this.DataFileGroupBox = new System.Windows.Forms.GroupBox();
            this.GenerateReportButton = new System.Windows.Forms.Button();
            this.DataFileGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // DataFilenameTextBox
            // 
            this.DataFilenameTextBox.Location = new System.Drawing.Point(320, 19);
            this.DataFilenameTextBox.Name = "DataFilenameTextBox";
            this.DataFilenameTextBox.Size = new System.Drawing.Size(464, 20);
            this.DataFilenameTextBox.TabIndex = 0;
            // 
            // DataFilenameLabel
            // 
            this.DataFilenameLabel.AutoSize = true;
            this.DataFilenameLabel.Location = new System.Drawing.Point(11, 22);
            this.DataFilenameLabel.Name = "DataFilenameLabel";
            this.DataFilenameLabel.Size = new System.Drawing.Size(303, 13);
            this.DataFilenameLabel.TabIndex = 1;
            this.DataFilenameLabel.Text = "Data file to use for Stations report (default is the last saved file):";
            // 
            // DataFilenameBrowseButton
            // 
            this.DataFilenameBrowseButton.Location = new System.Drawing.Point(790, 15);
            this.DataFilenameBrowseButton.Name = "DataFilenameBrowseButton";
            this.DataFilenameBrowseButton.Size = new System.Drawing.Size(69, 26);
            this.DataFilenameBrowseButton.TabIndex = 2;
            this.DataFilenameBrowseButton.Text = "Browse";
            this.DataFilenameBrowseButton.UseVisualStyleBackColor = true;
            this.DataFilenameBrowseButton.Click += new System.EventHandler(this.DataFilenameBrowseButton_Click);
            // 
            // DataFileGroupBox
            // 
            this.DataFileGroupBox.Controls.Add(this.DataFilenameLabel);
            this.DataFileGroupBox.Controls.Add(this.DataFilenameTextBox);
            this.DataFileGroupBox.Controls.Add(this.DataFilenameBrowseButton);
            this.DataFileGroupBox.Location = new System.Drawing.Point(135, 14);
            this.DataFileGroupBox.Name = "DataFileGroupBox";
            this.DataFileGroupBox.Size = new System.Drawing.Size(874, 53);
            this.DataFileGroupBox.TabIndex = 3;
            this.DataFileGroupBox.TabStop = false;
            this.DataFileGroupBox.Text = "Data File Information";
            // 
            // GenerateReportButton
            // 
            this.GenerateReportButton.Location = new System.Drawing.Point(15, 14);
            this.GenerateReportButton.Name = "GenerateReportButton";
            this.GenerateReportButton.Size = new System.Drawing.Size(114, 51);
            this.GenerateReportButton.TabIndex = 4;
            this.GenerateReportButton.Text = "Generate Report";
            this.GenerateReportButton.UseVisualStyleBackColor = true;
            this.GenerateReportButton.Click += new System.EventHandler(this.GenerateReportButton_Click);
            // 
            // StationsReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1016, 469);
            this.Controls.Add(this.GenerateReportButton);
            this.Controls.Add(this.DataFileGroupBox);
            this.Name = "StationsReportForm";
            this.Text = "StationsReportForm";
            this.DataFileGroupBox.ResumeLayout(false);
            this.DataFileGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Adds one 700 x 200 chart to the form. chart_type 0 gives columns and any other value
        /// gives a line. Panel 1 places the chart at 4% of the form width, and any other panel
        /// places it at 52%. Each chart_num_in_panel moves the chart 220 pixels down, matching the
        /// label rows.
        /// </summary>
        private void configure_chart(Chart chart, ChartArea chartArea, Series chartSeries, Title chartTitle,
            String titleText, int panel, int chart_num_in_panel, int chart_type)
        {
            chart.BeginInit();

            chart.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            chart.ChartAreas.Add(chartArea);

            chartArea.AxisX.Title = "Time (seconds)";

            chartArea.AxisY.Title = "Calibrated Reading";

            chartArea.AxisX.LabelStyle.Format = "{0:0.#}";

            chart.Series.Add(chartSeries);
            
            if (chart_type == 0)
            {
                chartSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
            }
            else
            {
                chartSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            }

            chartSeries.BorderWidth = 3;

            chartTitle.Text = titleText;

            chart.Titles.Add(chartTitle);

            // #VALX and #VALY are charting keywords that the library replaces with each point's
            // values.
            chartSeries.ToolTip = "Time (secs): #VALX" + "\r\n" + "Calibrated Reading: #VALY";

            this.Controls.Add(chart);
            chart.Size = new Size(700, 200);

            int top = chart_num_in_panel * 220 + GenerateReportButton.Bottom + 80;
            int left;

            if (panel == 1)
            {
                left = (int)(this.Width * 0.04);
            }
            else
            {
                left = (int)(this.Width * 0.52);
            }

            chart.Location = new Point(left, top);
            chart.EndInit();
        }

        private void DataFilenameBrowseButton_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog open_file_dialog = new OpenFileDialog();

            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                // Choosing a new file removes the report built from the previous file.
                DataFilenameTextBox.Text = open_file_dialog.FileName;

                clear_prior_charts();
            }

            open_file_dialog.Dispose();
        }

        /// <summary>
        /// Creates one chart per station, always in panel 1 as a line chart. It then binds the
        /// readings before each marker, plotting them against elapsed time from the station's
        /// start.
        /// </summary>
        private void draw_charts(int total_stations)
        {
            IrradianceChart = new Chart[total_stations];
            IrradianceChartArea = new ChartArea[total_stations];
            IrradianceSeries = new Series[total_stations];
            IrradianceChartTitle = new Title[total_stations];

            for (int i = 0; i < total_stations; i++)
            {
                IrradianceChart[i] = new System.Windows.Forms.DataVisualization.Charting.Chart();
                IrradianceChartArea[i] = new ChartArea();
                IrradianceSeries[i] = new Series();
                IrradianceChartTitle[i] = new Title();

                configure_chart(IrradianceChart[i], IrradianceChartArea[i], IrradianceSeries[i], IrradianceChartTitle[i],
                    stations_dgv.Rows[i].Cells[1].Value.ToString(), 1, i, 1);
            }

            double sample_period = irradiance_records[0].sample_period;

            for (int i = 0; i < total_stations; i++)
            {
                var x_values = new List<double>();
                var y_values = new List<double>();
                int k = 0;

                var station = station_chart_data[i];

                int length = station.Length;
                if (0 < length)
                {
                    do
                    {
                        if (station[k] == -1.0)
                            break;
                        
                        // X is the sample index multiplied by the first record's sample period, so
                        // each station's plot starts at 0 seconds.
                        x_values.Add(k * sample_period);

                        y_values.Add(station[k]);

                        k++;
                    }
                    while (k < station.Length);
                }

                IEnumerable[] the_data = new IEnumerable[1];
                the_data[0] = y_values;

                // Relies on the chart giving its single unnamed series the name "Series1".
                // ResetAutoValues then lets the axes rescale to the new points.
                IrradianceChart[i].Series["Series1"].Points.DataBindXY(x_values, the_data);
                IrradianceChart[i].ResetAutoValues();
            }
        }

        private void GenerateReportButton_Click(object sender, EventArgs e)
        {
            generate_charts();
        }
    }
}
