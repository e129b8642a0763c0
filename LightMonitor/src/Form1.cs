/*
 * Saves and restores the flash settings as heading,value lines in a text file, and drives flash
 * capture and profile download for the connected devices. capture_checked_device_list copies the
 * checked tree nodes into pr_checked_devices, which the capture and checked-device profile methods
 * then read, so it has to be filled before they run. Each device operation first sets
 * pr_doBackgroundWorker to false and waits 500 ms, then sets it back afterwards. Capture results
 * go into FlashResultsDGV and can trigger auto_range_next_capture for the next capture. Downloaded
 * profiles are turned into time-in-seconds and signal arrays, which are passed to add_series and
 * to the flash profile table helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace LightMonitor

{
    public partial class Form1 : Form
    {


        //  ==================================================

        //  Writes flash configuration to the txt file Flash Config.txt

        private int write_software_configuration()
        {

            // Result code: 0 when every line was written, 1 for a FileNotFoundException, 2 for any
            // other exception.
            int error = 0;  //  Reports error in arc of code

            System.IO.StreamWriter outfile;
            string root_dir;

            string out_dir;
            string out_file;


            try
            {
                outfile = null;


                // The file lives in pr_rootSubDir\Inventory under the user's Personal (Documents)
                // folder. read_software_configuration builds the same path, so both places must
                // change together.
                root_dir = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                out_dir = Path.Combine(Path.Combine(root_dir, pr_rootSubDir), "Inventory");

                // Creating the folder first means a missing Inventory folder does not make the
                // StreamWriter constructor throw.
                if (!Directory.Exists(out_dir))
                {
                    Directory.CreateDirectory(out_dir);
                }

                out_file = "Flash Config.txt";

                // Passing false as the append argument truncates the file, so each save replaces
                // the whole previous configuration.
                outfile = new System.IO.StreamWriter(Path.Combine(out_dir, out_file), false);

                //  Write line in format line_heading,value

                outfile.WriteLine("Selected Device Range Selection," + String.Format("{0:N0}", SelectedDeviceRangeSelectionCB.SelectedIndex));
                // SelectedIndex is -1 when a combo box has nothing selected, and that value is
                // written as -1.
                outfile.WriteLine("Checked Devices Range Selection," + String.Format("{0:N0}", CheckedDevicesRangeSelectionCB.SelectedIndex));

                //  Factor Select Menu.
                outfile.WriteLine("Main Factor Number," + String.Format("{0:N0}", (int)MainFactorSelectUD.Value));


                // Check boxes are stored as 1 or 0 rather than True or False, which matches the
                // "(1=on)" in the heading.
                if (selected_device_5V_bias_CB.Checked == true)
                {
                    outfile.WriteLine("Selected Device 5V Bias (1=on),1");
                }
                else
                {
                    outfile.WriteLine("Selected Device 5V Bias (1=on),0");
                }

                if (checked_devices_5V_bias_CB.Checked == true)
                {
                    outfile.WriteLine("Checked Devices 5V Bias (1=on),1");
                }
                else
                {
                    outfile.WriteLine("Checked Devices 5V Bias (1=on),0");
                }


                //  Flash Setup Menu.

                if (FlashTriggerInButton.Checked == true)
                {
                    outfile.WriteLine("Flash Trigger In (1=true),1");
                }
                else
                {
                    outfile.WriteLine("Flash Trigger In (1=true),0");
                }

                // Casting the up-down's decimal Value to int drops any fraction toward zero, so
                // 2.7 is written as 2.
                outfile.WriteLine("Flash Trigger In Prelay (ms)," + String.Format("{0:N0}", (int)FlashTriggerInPrelayUD.Value));
                // The edge type is the SelectedIndex of the combo box next to the prelay up-down,
                // and capture_checked_devices passes the same index as edge_type.
                outfile.WriteLine("Flash Trigger In Edge Type," + String.Format("{0:N0}", FlashTriggerInPrelayCB.SelectedIndex));


                if (FlashTriggerOutButton.Checked == true)
                {
                    outfile.WriteLine("Flash Trigger Out (1=true),1");
                }
                else
                {
                    outfile.WriteLine("Flash Trigger Out (1=true),0");
                }

                outfile.WriteLine("Flash Trigger Out Delay (ms)," + String.Format("{0:N0}", (int)FlashTriggerOutDelayUD.Value));
                outfile.WriteLine("Flash Trigger Out Edge Type," + String.Format("{0:N0}", FlashTriggerOutDelayCB.SelectedIndex));


                if (FlashTriggerLightLevelButton.Checked == true)
                {
                    outfile.WriteLine("Flash Trigger Light Level (1=true),1");
                }
                else
                {
                    outfile.WriteLine("Flash Trigger Light Level (1=true),0");
                }

                outfile.WriteLine("Flash Trigger Light Level Prelay (ms)," + String.Format("{0:N0}", (int)FlashTriggerLightLevelPrelayUD.Value));
                // The minimum light level is written as raw text box text without parsing;
                // capture_checked_devices parses it with Double.TryParse when capturing.
                outfile.WriteLine("Flash Trigger Minimum Light Level," + FlashTriggerLightLevelTB.Text);


                if (FlashTriggerManualButton.Checked == true)
                {
                    outfile.WriteLine("Flash Trigger Manual (1=true),1");
                }
                else
                {
                    outfile.WriteLine("Flash Trigger Manual (1=true),0");
                }

                outfile.WriteLine("Flash Trigger Timeout (sec)," + String.Format("{0:N0}", (int)FlashTriggerTimeoutUD.Value));

                outfile.WriteLine("Flash Integration Time," + String.Format("{0:N0}", (int)FlashIntegrationTimeUD.Value));

                // The seconds and milliseconds radio buttons are saved as separate lines; at
                // capture time only the seconds button matters, because it makes the integration
                // time be multiplied by 1000.
                if (FlashIntegrationTimeSecButton.Checked == true)
                {
                    outfile.WriteLine("Flash Integration Time in Secs (1=true),1");
                }
                else
                {
                    outfile.WriteLine("Flash Integration Time in Secs (1=true),0");
                }

                if (FlashIntegrationTimeMSButton.Checked == true)
                {
                    outfile.WriteLine("Flash Integration Time in ms (1=true),1");
                }
                else
                {
                    outfile.WriteLine("Flash Integration Time in ms (1=true),0");
                }

                if (FlashSaveOnlyAboveMinCB.Checked == true)
                {
                    outfile.WriteLine("Flash Save Only Above Min (1=true),1");
                }
                else
                {
                    outfile.WriteLine("Flash Save Only Above Min (1=true),0");
                }

                //  Measure Repeated Peaks.

                outfile.WriteLine("Repeated Peak Type Selection," + String.Format("{0:N0}", getpeak_type_cb.SelectedIndex));

                outfile.WriteLine("Repeated Peak Factor," + String.Format("{0:N0}", (int)getpeak_factor_ud.Value));

                outfile.WriteLine("Repeated Peak Timeout," + String.Format("{0:N0}", (int)getpeak_timeout_secs_ud.Value));

                outfile.WriteLine("Repeated Peak Count," + String.Format("{0:N0}", (int)getpeak_capture_count_ud.Value));

                outfile.WriteLine("Repeated Peak Capture Time (ms)," + String.Format("{0:N0}", (int)getpeak_capture_time_ms_ud.Value));

                // pr_sig_figs is saved under the Decimal Places heading as a whole number.
                outfile.WriteLine("Decimal Places," + String.Format("{0:N0}", pr_sig_figs));


                // Close flushes the buffered lines to the file and releases it.
                outfile.Close();

            }
            catch (Exception excep)
            {

                // This uses the same return codes as read_software_configuration, so callers can
                // treat both results alike.
                if (excep is FileNotFoundException)
                {
                    return 1;
                }

                error = 2;

            }

            return error;


        }


        //  ==================================================

        //  Reads flash configuration from the txt file Flash Config.txt

        private int read_software_configuration()
        {

            string strLine;


            int error = 0;  //  Reports error in arc of code

            string root_dir;

            string in_dir;
            string in_file;


            try
            {


                // This path matches the one in write_software_configuration, so a saved file is
                // found here.
                root_dir = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                in_dir = Path.Combine(Path.Combine(root_dir, pr_rootSubDir), "Inventory");

                // On a first run the folder is created empty, so OpenText then throws
                // FileNotFoundException and the method returns 1 instead of 2.
                if (!Directory.Exists(in_dir))
                {
                    Directory.CreateDirectory(in_dir);
                }

                in_file = "Flash Config.txt";

                System.IO.StreamReader infile = System.IO.File.OpenText(Path.Combine(in_dir, in_file));

                strLine = null;

                // Lines are handed to interpret_configuration_line in file order until end of
                // file; an empty file applies nothing and returns 0.
                while ((strLine = infile.ReadLine()) != null)
                {
                    interpret_configuration_line(strLine);
                }


                infile.Close();

            }
            catch (Exception excep)
            {

                // A return of 1 means no saved configuration exists; any other exception gives 2.
                if (excep is FileNotFoundException)
                {
                    return 1;
                }

                error = 2;

            }

            return error;


        }


        //  ===========================================================

        //  Capture array of checked device serial numbers

        private void capture_checked_device_list()
        {

            bool this_check;
            int device_list_length;
            int index;

            // Only nodes whose Checked equals true are collected.
            this_check = true;

            device_list_length = 0;
            // The first pass only counts, so the array can be sized exactly. TreeView.Nodes holds
            // just the root-level nodes, so child nodes are never visited.
            for (int I = 0; I <= this.DeviceTreeView.Nodes.Count - 1; I++)
            {
                if (this.DeviceTreeView.Nodes[I].Checked == this_check)
                {
                    device_list_length = device_list_length + 1;
                }
            }


            if (device_list_length > 0)
            {
                index = 0;
                string[] device_checked_static_array = new string[device_list_length];

                // The second pass repeats the same test in the same order, so index fills slots 0
                // through count-1 with no gaps.
                for (int I = 0; I <= this.DeviceTreeView.Nodes.Count - 1; I++)
                {
                    if (this.DeviceTreeView.Nodes[I].Checked == this_check)
                    {
                        device_checked_static_array[index] = this.DeviceTreeView.Nodes[I].Text;
                        index = index + 1;
                    }
                }

                // This replaces the shared list that the capture and checked-device profile
                // methods read, in tree order.
                this.pr_checked_devices = device_checked_static_array;
            }
            else
            {
                // With no checked nodes the list becomes null, not an empty array. The
                // checked-device methods read pr_checked_devices.Length, so they need at least one
                // checked node.
                pr_checked_devices = null;
            }

        }

        //  ===========================================================

        ///  <summary>
        ///  Adds series for charting methods.
        ///  </summary>
        private int add_series(System.Windows.Forms.DataVisualization.Charting.Chart chart, int series_number, string legend_name, double[] time_data, double[] series_data)
        {

            List<double> samp_num_series = new List<double>();
            List<double> series = new List<double>();
            string series_name;

            //  Sets up data series

            samp_num_series = new List<double>();
            series = new List<double>();

            // The series is created without a name and added to the chart before the name lookup
            // below.
            System.Windows.Forms.DataVisualization.Charting.Series thisSeries = new System.Windows.Forms.DataVisualization.Charting.Series();

            chart.Series.Add(thisSeries);

            // Points are copied for series_data.Length entries, so time_data must be at least that
            // long. For example, 1200 signal values need 1200 or more time values.
            for (int I = 0; I <= series_data.Length - 1; I++)
            {
                samp_num_series.Add(time_data[I]);
                series.Add(series_data[I]);
            }

            // The lookup works only when series_number matches the name the chart gave the series
            // it just added. Callers start at 1 and add one per plotted device, so the third
            // plotted device looks up "Series3".
            series_name = "Series" + String.Format("{0:N0}", series_number);

            chart.Series[series_name].Points.DataBindXY(samp_num_series, series);
            chart.Series[series_name].LegendText = legend_name;
            chart.Series[series_name].IsVisibleInLegend = true;
            // The chart replaces these keywords with the legend text and the point's X and Y
            // values.
            chart.Series[series_name].ToolTip = "#LEGENDTEXT: #VALX, #VALY";
            chart.Series[series_name].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;

            // The method always returns 0.
            return 0;


        }

        //  **************************************************************************

        private int profile_checked_devices_in_parallel()
        {

            int success;
            int max_captures;
            double[][] parallel_samp_num_series;
            double[][] parallel_samp_sig_series;
            double[] parallel_us_per_sample;
            int[] parallel_data_length;
            string[] devices;
            int series_number;
            int max_samples;
            int device_index;
            double[] samp_num_series;
            double[] samp_sig_series;




            // success drops to 0 if any device reports no samples; it only decides whether the
            // error label is shown.
            success = 1;


            parallel_samp_sig_series = null;
            parallel_samp_num_series = null;
            parallel_us_per_sample = null;
            parallel_data_length = null;
            series_number = 1;


            // Stops the background worker and waits 500 ms so its device traffic does not overlap
            // the log download. The early returns below turn it back on too, and the caller hides
            // the message panel.
            this.pr_doBackgroundWorker = false;
            Module1.Sleep(500);

            DefaultMessagePanel.Visible = true;


            devices = pr_checked_devices;
            // Each checked device gets one row of preallocated 4096-double buffers, which
            // getlogdata_parallel fills through its ref parameters.
            parallel_samp_num_series = new double[devices.Length][];
            parallel_samp_sig_series = new double[devices.Length][];

            for (int I = 0; I <= pr_checked_devices.Length - 1; I++)
            {
                parallel_samp_num_series[I] = new double[4096];
                parallel_samp_sig_series[I] = new double[4096];
            }

            devices = pr_checked_devices;
            parallel_us_per_sample = new double[devices.Length];
            parallel_data_length = new int[devices.Length];

            double return_val;

            // Return codes 1, 2 and 4 abort with 1 after turning the background worker back on.
            // Code 3 shows a message and carries on, and any other value goes straight to
            // plotting.
            return_val = pr_rtg.getlogdata_parallel(devices, ref parallel_samp_num_series, ref parallel_samp_sig_series, ref parallel_us_per_sample, ref parallel_data_length, false, true, DefaultProgressBar, DefaultLabel);

            if (return_val == 1)
            {
                MessageBox.Show("Error stopping the capture/logging function on one or more devices");
                this.pr_doBackgroundWorker = true;
                return 1;
            }

            if (return_val == 2)
            {
                MessageBox.Show("Error parsing data on one or more devices");
                this.pr_doBackgroundWorker = true;
                return 1;
            }

            // Code 3 does not return, so data that was downloaded is still charted and tabulated.
            if (return_val == 3)
            {
                MessageBox.Show("Error erasing log data from device");
            }

            if (return_val == 4)
            {
                MessageBox.Show("No data captured");
                this.pr_doBackgroundWorker = true;
                return 1;
            }


            // max_captures ends up as the longest sample count, and the table is sized to fit it.
            // For example, lengths 1200, 0 and 3000 give max_captures 3000 and success 0.
            max_captures = 0;
            int capture;

            capture = 0;
            devices = pr_checked_devices;
            foreach (string device in devices)
            {
                if (parallel_data_length[capture] <= 0)
                {
                    success = 0;
                }

                if (parallel_data_length[capture] > max_captures)
                {
                    max_captures = parallel_data_length[capture];
                }

                capture = capture + 1;
            }

            build_flash_profile_table(max_captures, devices);

            // Devices with no samples get neither a chart series nor table data. series_number
            // only advances for plotted devices, while table columns always use device_index+1, so
            // series n is not always device n.
            for (device_index = 0; device_index <= pr_checked_devices.Length - 1; device_index++)
            {
                max_samples = parallel_data_length[device_index];

                if (max_samples > 0)
                {
                    samp_sig_series = new double[max_samples];
                    samp_num_series = new double[max_samples];

                    for (int I = 0; I <= parallel_data_length[device_index] - 1; I++)
                    {

                        // The interval per sample is in microseconds; for
                        // example, 10 us at sample 500 gives 500 * 10 * 1e-6 = 0.005 s.
                        samp_num_series[I] = (parallel_us_per_sample[device_index] * I * 0.000001d); // Convert us to s
                        samp_sig_series[I] = parallel_samp_sig_series[device_index][I];
                    }

                    add_series(this.FlashProfileChart, series_number, pr_checked_devices[device_index], samp_num_series, samp_sig_series);
                    series_number = series_number + 1;

                    // Column 0 (time) comes from device 0 only, and only when that device has
                    // samples. The other devices' own sample intervals appear only in the chart.
                    if (device_index == 0)
                    {
                        flash_profile_table_addcoldata(0, samp_num_series);
                    }

                    flash_profile_table_addcoldata(device_index + 1, samp_sig_series);
                }
            }


            // This is reached only when no early return happened.
            this.pr_doBackgroundWorker = true;

            DefaultMessagePanel.Visible = false;

            if ((FlashTriggerManualButton.Checked == true) && (pr_checked_devices.Length > 1))
            {
                FlashProfileInfoLabel.Text = "Warning: Manual triggering of multiple devices does not occur simultaneously.  Time shifts will appear in data.";
                FlashProfileInfoLabel.Visible = true;
            }

            // Both warnings use FlashProfileInfoLabel, so when both conditions hold, this text
            // replaces the manual-trigger warning.
            if ((FlashTriggerLightLevelButton.Checked == true) && (FlashSaveOnlyAboveMinCB.Checked == true))
            {
                FlashProfileInfoLabel.Text = "Warning: Data points below Minimum Light Level may have been omitted (see Flash Setup).  Relative time scale may be skewed.";
                FlashProfileInfoLabel.Visible = true;
            }

            if (success == 0)
            {
                FlashProfileErrorLabel.Visible = true;
                FlashProfileErrorLabel.Text = "No data available for one or more profiles. Ensure factors are set and triggers are being sensed properly.";

            }


            // The method returns 0 even when some devices had no data; that case is reported only
            // through FlashProfileErrorLabel.
            return 0;

        }

        //  **************************************************************************

        private int profile_checked_devices()
        {

            int failed;
            double[] samp_sig_series;
            double[] samp_num_series;
            int series_number;
            bool created_profile_table;

            double[] time_axis;
            // These buffers are shared by every getlogdata call in the loop below, and each call
            // overwrites them with that device's data.
            double[] output_data = new double[4096];
            double[] factor_data = new double[4096];
            int factor_length = 0;

            double timestep = 0;
            double[] y_axis;
            double[] x_axis;

            double[] output_channels;
            double[] factor_channels;



            failed = 0;


            samp_sig_series = null;
            samp_num_series = null;
            series_number = 1;

            time_axis = null;
            y_axis = null;
            x_axis = null;
            output_data = new double[4096];

            output_channels = null;
            factor_channels = null;

            this.pr_doBackgroundWorker = false;
            Module1.Sleep(500);

            DefaultMessagePanel.Visible = true;



            created_profile_table = false;

            // Devices are downloaded one at a time, in pr_checked_devices order.
            for (int con = 0; con <= pr_checked_devices.Length - 1; con++)
            {

                // getlogdata returns 0 on success; any other value sets failed and skips the
                // device.
                if (pr_rtg.getlogdata(pr_checked_devices[con], ref factor_data, ref time_axis, ref x_axis, ref y_axis, ref output_channels, ref factor_channels, ref output_data, ref timestep, ref factor_length, false, true, DefaultProgressBar, DefaultLabel) == 0)
                {


                    // The table is built on the first successful download, sized by that device's
                    // factor_length, with columns for all checked devices. Later devices do not
                    // resize it.
                    if (created_profile_table == false)
                    {
                        build_flash_profile_table(factor_length, pr_checked_devices);
                        created_profile_table = true;
                    }

                    samp_sig_series = new double[factor_length];
                    samp_num_series = new double[factor_length];

                    for (int I = 0; I <= factor_length - 1; I++)
                    {

                        // timestep is microseconds per sample, so 20 us at I = 100 gives 0.002 s.
                        samp_num_series[I] = I * timestep * 0.000001d; // Convert us to s
                        samp_sig_series[I] = output_data[I];
                    }

                    add_series(this.FlashProfileChart, series_number, pr_checked_devices[con], samp_num_series, samp_sig_series);
                    series_number = series_number + 1;

                    // The time column is filled only when the first device in the list downloads
                    // successfully.
                    if (con == 0)
                    {
                        flash_profile_table_addcoldata(0, samp_num_series);
                    }

                    flash_profile_table_addcoldata(con + 1, samp_sig_series);




                }
                else
                {
                    // failed is the parallel version's success the other way round: 1 means
                    // at least one device failed.
                    failed = 1;
                }

            }


            this.pr_doBackgroundWorker = true;

            DefaultMessagePanel.Visible = false;

            if ((FlashTriggerManualButton.Checked == true) && (pr_checked_devices.Length > 1))
            {
                FlashProfileInfoLabel.Text = "Warning: Manual triggering of multiple devices does not occur simultaneously.  Time shifts will appear in data.";
                FlashProfileInfoLabel.Visible = true;
            }

            if ((FlashTriggerLightLevelButton.Checked == true) && (FlashSaveOnlyAboveMinCB.Checked == true))
            {
                FlashProfileInfoLabel.Text = "Warning: Data points below Minimum Light Level may have been omitted (see Flash Setup).  Relative time scale may be skewed.";
                FlashProfileInfoLabel.Visible = true;
            }

            if (failed == 1)
            {
                FlashProfileErrorLabel.Visible = true;
                FlashProfileErrorLabel.Text = "No data available for one or more profiles. Ensure factors are set and triggers are being sensed properly.";

            }

            // The method always returns 0; failures show up only in FlashProfileErrorLabel.
            return 0;
        }


        //  ==================================================

        private void profile_selected_device()
        {

            double[] y_axis;
            double[] x_axis;

            double[] time_axis;
            double[] output_data = new double[4096];
            double[] factor_data = new double[4096];
            int factor_length = 0;

            double[] output_channels;
            double[] factor_channels;

            double selected_device_us_per_sample = 0.0;
            double[] samp_num_series;
            double[] samp_sig_series;


            time_axis = null;
            y_axis = null;
            x_axis = null;

            output_channels = null;
            factor_channels = null;
            output_data = new double[4096];
            factor_data = new double[4096];


            this.pr_doBackgroundWorker = false;
            Module1.Sleep(500);

            DefaultMessagePanel.Visible = true;


            // Only pr_selected_device is read, not the checked-device list.
            double return_val = pr_rtg.getlogdata(pr_selected_device, ref factor_data, ref time_axis, ref x_axis, ref y_axis, ref output_channels, ref factor_channels, ref output_data, ref selected_device_us_per_sample, ref factor_length, false, true, DefaultProgressBar, DefaultLabel);

            // The panel is hidden and the worker turned back on straight after the download,
            // before plotting. The checked-device methods do this only after plotting.
            DefaultMessagePanel.Visible = false;
            this.pr_doBackgroundWorker = true;

            if (return_val == 0)
            {

                // The table gets a single device column: column 0 holds time and column 1 holds
                // the signal.
                build_flash_profile_table(factor_length, new string[1] { pr_selected_device });

                samp_num_series = new double[factor_length];
                samp_sig_series = new double[factor_length];


                for (int I = 0; I <= factor_length - 1; I++)
                {
                    samp_num_series[I] = (I * selected_device_us_per_sample * 0.000001d); // Convert us to s
                    samp_sig_series[I] = output_data[I];
                }

                // Series number 1 is used because this path adds exactly one series.
                add_series(this.FlashProfileChart, 1, pr_selected_device, samp_num_series, samp_sig_series);

                flash_profile_table_addcoldata(0, samp_num_series);
                flash_profile_table_addcoldata(1, samp_sig_series);

                // No manual-trigger warning is shown here, because that warning only applies to
                // several devices at once.
                if ((FlashTriggerLightLevelButton.Checked == true) && (FlashSaveOnlyAboveMinCB.Checked == true))
                {
                    FlashProfileInfoLabel.Text = "Warning: Data points below Minimum Light Level may have been omitted (see Flash Setup).  Relative time scale may be skewed.";
                    FlashProfileInfoLabel.Visible = true;
                }

            }
            else
            {
                // Any nonzero return from getlogdata shows this label, and nothing is plotted.
                FlashProfileErrorLabel.Visible = true;
                FlashProfileErrorLabel.Text = "No data available for one or more profiles. Ensure factors are set and triggers are being sensed properly.";

            }

        }


        //  ==================================================

        private void auto_range_next_capture(double perc_of_range, string device_id)
        {
            //  If doing auto-range, sense peak reading and select new range appropriately
            //  This routine should never get a 0% due to checks further up (presumably)

            int resistor_number;
            int sensitivity;

            int max_feedback;

            // Sensitivity states are 0, 1 and 2, the same indices capture_checked_devices maps to
            // Low, Med and High.
            sensitivity = pr_rtg.get_flash_voltage_sensitivity(device_id);


            //  First try lowering sensitivity

            if (perc_of_range < 5)
            {
                // Below 5% of range, sensitivity steps up by one (0 to 1, or 1 to 2) and the
                // method stops. At 2 it falls through to the resistor step.
                if (sensitivity == 0)
                {
                    pr_rtg.set_flash_voltage_sensitivity(device_id, 1);
                    return;
                }

                if (sensitivity == 1)
                {
                    pr_rtg.set_flash_voltage_sensitivity(device_id, 2);
                    return;
                }
            }


            if (perc_of_range > 95)
            {
                // Above 95% of range, sensitivity steps down by one (2 to 1, or 1 to 0). At 0 it
                // falls through to the resistor step.
                if (sensitivity == 1)
                {
                    pr_rtg.set_flash_voltage_sensitivity(device_id, 0);
                    return;
                }

                if (sensitivity == 2)
                {
                    pr_rtg.set_flash_voltage_sensitivity(device_id, 1);
                    return;
                }
            }


            //  If it turned out that sensitivity equaled 1 or 2, we should have been able to 
            //  adjust up or down to shift.  There may not be appropriate feedback resistor.

            //  Try raising or lowering the feedback resistor

            uint generation = pr_rtg.getgeneration(device_id);
            // Below generation 2 nothing more changes, so a device already at its sensitivity
            // limit stays as it is. Generation 2 allows resistor numbers up to 3, and higher
            // generations up to 4.
            if (generation >= 2)
            {
                if (generation <= 2)
                {
                    max_feedback = 3;
                }
                else
                {
                    max_feedback = 4;
                }

                // More resistance enables lowering the output value
                resistor_number = pr_rtg.get_flash_feedback_resistor_number(device_id);


                // Between 5% and 95% neither branch runs. Worked case: 3% with sensitivity 2,
                // generation 3 and resistor 2 moves to resistor 3 with sensitivity 0, so the next
                // capture starts at the lowest sensitivity on the new resistor.
                if (perc_of_range < 5)
                {

                    //  Go to more resistance

                    if (resistor_number < max_feedback)
                    {
                        resistor_number = resistor_number + 1;
                        pr_rtg.usefeedbackres(device_id, resistor_number, false, false, false);
                        pr_rtg.set_flash_voltage_sensitivity(device_id, 0);
                    }

                }

                if (perc_of_range > 95)
                {

                    //  Go to less resistance

                    if (resistor_number > 1)
                    {
                        // Above 95% with a resistor above 1, the method moves to one less
                        // resistance and sensitivity 2, the top sensitivity on that resistor. At
                        // resistor 1 and sensitivity 0 nothing changes.
                        pr_rtg.usefeedbackres(device_id, resistor_number - 1, false, false, false);
                        pr_rtg.set_flash_voltage_sensitivity(device_id, 2);
                    }

                }
            }
        }


        //  ==================================================

        private int capture_checked_devices([MarshalAs(UnmanagedType.U1)] bool save_to_flash)
        {

            double integral_value = 0;

            int edge_type;
            double prelay;
            double time_over_10_percent = 0;

            int trigtype;
            int trig_prelay;
            double trig_value = 0;
            int trig_timeout;
            int trigignore;

            int flash_time;

            double percent_of_range = 0;
            double average_value = 0;
            double peak_value = 0;

            int sensitivity_state;

            int feedback_res_index;
            double exit_code;



            bool only_above_min;

            // Display labels: resistor numbers 1 to 4 map to indices 0 to 3 of feedback_res_value,
            // and sensitivity states 0 to 2 index sens_value.
            string[] feedback_res_value = new string[4];
            string[] sens_value = new string[3];

            // external_code is only used to format readings through get_scientific_notation with
            // an argument of 3.
            core external_code = new core();


            this.pr_doBackgroundWorker = false;
            Module1.Sleep(500);

            feedback_res_value[0] = "1mA";
            feedback_res_value[1] = "3uA";
            feedback_res_value[2] = "300nA";
            feedback_res_value[3] = "100pA";

            sens_value[0] = "Low";
            sens_value[1] = "Med";
            sens_value[2] = "High";

            // DoEvents lets the form process pending messages, so the hidden label is repainted
            // before the capture starts.
            FlashCaptureErrorLabel.Visible = false;
            Application.DoEvents();


            // These defaults apply when no trigger radio is checked: type 0, edge 0 and no prelay.
            // trigignore is always 0.
            trigtype = 0;
            edge_type = 0;
            trigignore = 0;
            prelay = 0;

            if (FlashTriggerInButton.Checked == true)
            {
                trigtype = 0;
                edge_type = FlashTriggerInPrelayCB.SelectedIndex;
                prelay = (int)FlashTriggerInPrelayUD.Value;
            }

            if (FlashTriggerOutButton.Checked == true)
            {
                trigtype = 1;
                edge_type = FlashTriggerOutDelayCB.SelectedIndex;
                prelay = (int)FlashTriggerOutDelayUD.Value;
            }

            // The light-level trigger keeps edge_type at 0. If parsing fails, TryParse leaves
            // trig_value at 0 and the capture continues with that value.
            if (FlashTriggerLightLevelButton.Checked == true)
            {
                trigtype = 2;
                prelay = (int)FlashTriggerLightLevelPrelayUD.Value;
                if (Double.TryParse(FlashTriggerLightLevelTB.Text, out trig_value) == false)
                {
                    MessageBox.Show("Illegal Minimum Light Level.  Ignoring value.");
                }
            }

            if (FlashTriggerManualButton.Checked == true)
            {
                // The checks run in order, so if more than one button were checked, the last one
                // wins and Manual (3) takes precedence.
                trigtype = 3;
            }


            trig_prelay = Convert.ToInt32(prelay);
            trig_timeout = (int)FlashTriggerTimeoutUD.Value;

            // flash_time is in milliseconds; with the seconds button checked, 5 becomes 5000.
            flash_time = (int)FlashIntegrationTimeUD.Value;
            if (FlashIntegrationTimeSecButton.Checked == true)
            {
                flash_time = flash_time * 1000;
            }

            // flash_time is clamped to 1 to 40000 ms. For example, 45 s becomes 45000, so it is
            // set to 40000 and the up-down to 40. Anything below 1 becomes 1 ms.
            if (flash_time > 40000)
            {
                this.FlashIntegrationTimeUD.Value = 40;
                MessageBox.Show("Integration time greater than 40 seconds.  Setting to 40.");
                flash_time = 40000;
            }
            else if (flash_time < 1)
            {
                this.FlashIntegrationTimeUD.Value = 1;
                MessageBox.Show("Integration time less than 1 milliseconds.  Setting to 1ms.");
                flash_time = 1;
            }

            only_above_min = false;
            if (FlashSaveOnlyAboveMinCB.Checked == true)
            {
                only_above_min = true;
            }

            // Convert.ToInt32 turns each bool into 1 or 0. All checked devices are captured in one
            // call; 0 means success, and anything else skips the grid and shows the generic
            // message.
            exit_code = pr_rtg.captureflash_all(pr_checked_devices, trigtype, edge_type, trig_value, trig_timeout, trigignore, trig_prelay, flash_time, Convert.ToInt32(save_to_flash), Convert.ToInt32(only_above_min));



            if (exit_code == 0)
            {
                // The grid gets one row per checked device, in pr_checked_devices order.
                FlashResultsDGV.RowCount = pr_checked_devices.Length;


                for (int I = 0; I <= pr_checked_devices.Length - 1; I++)
                {
                    exit_code = pr_rtg.getflash(pr_checked_devices[I], ref peak_value, ref average_value, ref integral_value, ref time_over_10_percent, ref percent_of_range);

                    // Negative exit codes are error codes, not readings; storing one in
                    // peak_value sends the row to the error branch below.
                    if (exit_code < 0)
                    {
                        peak_value = exit_code;
                    }


                    FlashResultsDGV.Rows[I].Cells[0].Value = pr_checked_devices[I];
                    // Grid columns: 0 device, 1 average, 2 peak, 3 integral, 4 time over 10%, 5
                    // percent of range, 6 resistor label, 7 sensitivity label. Resistor and
                    // sensitivity are read before auto-ranging, so the row shows the settings used
                    // for this capture.
                    feedback_res_index = pr_rtg.get_flash_feedback_resistor_number(pr_checked_devices[I]) - 1;
                    sensitivity_state = pr_rtg.get_flash_voltage_sensitivity(pr_checked_devices[I]);
                    FlashResultsDGV.Rows[I].Cells[6].Value = String.Format(feedback_res_value[feedback_res_index]);
                    FlashResultsDGV.Rows[I].Cells[7].Value = String.Format(sens_value[sensitivity_state]);


                    if (peak_value >= 0)
                    {
                        FlashResultsDGV.Rows[I].Cells[1].Value = String.Format(external_code.get_scientific_notation(average_value, 3));
                        FlashResultsDGV.Rows[I].Cells[2].Value = String.Format(external_code.get_scientific_notation(peak_value, 3));
                        FlashResultsDGV.Rows[I].Cells[3].Value = String.Format(external_code.get_scientific_notation(integral_value, 3));
                        FlashResultsDGV.Rows[I].Cells[4].Value = String.Format(external_code.get_scientific_notation(time_over_10_percent, 3));
                        // Percent of range is shown as a whole number.
                        FlashResultsDGV.Rows[I].Cells[5].Value = String.Format("{0:N0}", percent_of_range);


                        // Auto-ranging changes the device's settings for the next capture only;
                        // this row's readings are already shown.
                        if (pr_auto_range == true)
                        {
                            auto_range_next_capture(percent_of_range, pr_checked_devices[I]);
                        }


                        // percent_of_range is the peak as a percent of range; 5 and 95 are the same
                        // limits auto_range_next_capture uses, so these messages match what
                        // auto-range will do.
                        if (percent_of_range < 5)
                        {
                            // The label text is shared across rows, so a later device with a range
                            // problem or error replaces it. The label ends up describing the last
                            // such device.
                            FlashCaptureErrorLabel.Visible = true;
                            if (save_to_flash == true)
                            {
                                FlashProfileErrorLabel.Visible = true;
                            }
                            if (pr_auto_range == false)
                            {
                                FlashCaptureErrorLabel.Text = "Peak percent of range is below 5% on one or more devices.  Increase Range Selection value if possible.";
                                FlashProfileErrorLabel.Text = "Peak percent of range is below 5% on one or more devices.  Increase Range Selection value if possible.";
                            }
                            else
                            {
                                FlashCaptureErrorLabel.Text = "Peak percent of range is below 5% on one or more devices.  Next capture will auto-increase Range Selection if possible.";
                                FlashProfileErrorLabel.Text = "Peak percent of range is below 5% on one or more devices.  Next capture will auto-increase Range Selection if possible.";
                            }
                        }


                        if (percent_of_range > 95)
                        {
                            FlashCaptureErrorLabel.Visible = true;
                            if (save_to_flash == true)
                            {
                                FlashProfileErrorLabel.Visible = true;
                            }
                            if (pr_auto_range == false)
                            {
                                FlashCaptureErrorLabel.Text = "Peak percent of range is above 95% on one or more devices.  Decrease Range Selection value if possible.";
                                FlashProfileErrorLabel.Text = "Peak percent of range is above 95% on one or more devices.  Decrease Range Selection value if possible.";
                            }
                            else
                            {
                                FlashCaptureErrorLabel.Text = "Peak percent of range is above 95% on one or more devices.  Next capture will auto-decrease Range Selection if possible.";
                                FlashProfileErrorLabel.Text = "Peak percent of range is above 95% on one or more devices.  Next capture will auto-decrease Range Selection if possible.";
                            }
                        }
                    }
                    else
                    {
                        FlashCaptureErrorLabel.Visible = true;

                        // A negative exit code from getflash was copied into peak_value above, so
                        // this switch maps those codes to cell and label text; any other negative
                        // value falls to the default case and is shown as Error(n).
                        switch ((int)peak_value)
                        {
                            default:
                                {
                                    FlashResultsDGV.Rows[I].Cells[1].Value = String.Format("Error({0:N0})", peak_value);

                                    FlashCaptureErrorLabel.Text = "Unknown error detected.";
                                    FlashProfileErrorLabel.Text = "Unknown error detected.";
                                    break;
                                }

                            case -510:
                                {
                                    FlashResultsDGV.Rows[I].Cells[1].Value = String.Format("Select Factor");

                                    FlashCaptureErrorLabel.Text = "A valid Factor must be selected to detect flash light levels.";
                                    FlashProfileErrorLabel.Text = "A valid Factor must be selected to detect flash light levels.";
                                    break;
                                }

                            case -511:
                                {
                                    FlashResultsDGV.Rows[I].Cells[1].Value = String.Format("Erase Data");

                                    FlashCaptureErrorLabel.Text = "Data found on device.  Erase with Erase from File menu.";
                                    FlashProfileErrorLabel.Text = "Data found on device.  Erase with Erase from File menu.";
                                    break;
                                }

                            case -512:
                                {
                                    FlashResultsDGV.Rows[I].Cells[1].Value = String.Format("Trigger Timeout");

                                    FlashCaptureErrorLabel.Text = "Trigger not sensed within Timeout period.";
                                    FlashProfileErrorLabel.Text = "Trigger not sensed within Timeout period.";
                                    break;
                                }

                            case -513:
                                {
                                    FlashResultsDGV.Rows[I].Cells[1].Value = String.Format("Bad Trigger Value");

                                    FlashCaptureErrorLabel.Text = "Range/sensitivity combination cannot read as high as Minimum Light Level.";
                                    FlashProfileErrorLabel.Text = "Range/sensitivity combination cannot read as high as Minimum Light Level.";

                                    if (pr_auto_range == true)
                                    {
                                        // Passing 100 makes auto-ranging treat the device as over
                                        // range, so it lowers sensitivity or, failing that,
                                        // resistance.
                                        auto_range_next_capture(100, pr_checked_devices[I]);
                                    }

                                    break;
                                }

                            case -999:
                                {
                                    FlashResultsDGV.Rows[I].Cells[1].Value = String.Format("Flash Not Supported");

                                    FlashCaptureErrorLabel.Text = "Flash capture is not supported on this device.";
                                    FlashProfileErrorLabel.Text = "Flash capture is not supported on this device.";
                                    break;
                                }
                        }



                        // The remaining reading cells are blanked so the error row does not keep
                        // numbers from an earlier capture.
                        FlashResultsDGV.Rows[I].Cells[2].Value = "";
                        FlashResultsDGV.Rows[I].Cells[3].Value = "";
                        FlashResultsDGV.Rows[I].Cells[4].Value = "";
                        FlashResultsDGV.Rows[I].Cells[5].Value = "";

                        if (save_to_flash == true)
                        {
                            FlashProfileErrorLabel.Visible = true;
                        }
                    }
                }

                // This is called once, after all rows are filled, and only when captureflash_all
                // succeeded.
                check_for_recording();
            }
            else
            {

                MessageBox.Show("Generic error attempting to capture flash from one or more devices.");
            }

            // The background worker is turned back on whether or not the capture succeeded.
            this.pr_doBackgroundWorker = true;

            // On success exit_code holds the last device's getflash result, not
            // captureflash_all's. For example, -512 from the last device is returned even if the
            // other devices read fine.
            return (int)exit_code;

        }
    }
}
