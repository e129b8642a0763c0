/*
 * Runs flash captures on the selected device through pr_rtg and shows the outcome in the form's
 * flash grids and error labels. capture_selected_device reads the trigger and integration settings
 * and calls captureflash. It then either reads the measured values back with getflash or turns the
 * negative result code into a message. In silent mode it skips dialogs and warnings and returns
 * the percent of range on success; set_range_based_on_flash_signal uses that to step the range
 * selection down until a reading falls strictly between 5 and 95 percent. check_for_recording
 * appends the result grid to the capture file while recording is on, and the two profile-table
 * methods size FlashProfileDGV and fill one column per device.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace LightMonitor
    {
    public partial class Form1 : Form
        {

        /// <summary>
        /// Performs one flash capture on pr_selected_device and fills row 0 of FlashResultsDGV.
        /// save_to_flash goes to captureflash as 1 or 0 and also decides whether
        /// FlashProfileErrorLabel is made visible. The return value depends on silent. A silent
        /// success returns the percent of range truncated to an int, so 87.6 gives 87, while a
        /// non-silent success returns 0. On failure both modes return the negative device code.
        /// Silent mode also skips message boxes, range warnings, recording and auto-ranging.
        /// </summary>
        int        capture_selected_device(bool save_to_flash, bool silent, int manual_voltage_gain_stage)
            {
            // Every Checked test below compares against this true value, so each one is simply a
            // test for the control being checked.
            bool
                process_trigger_as_is = true;
            double
                percent_of_range = 0.0;
            double
                peak_value = 0.0,
                integral_value = 0.0,
                time_over_10_percent = 0.0,
                average_value = 0.0;
            double
                flash_rtg_result;
            int
                integration_seconds = 40,
                integration_mseconds = 1,
                flash_voltage_gain,
                trigger_mode = 0,
                rsIdx;
            // Indexed by the device's feedback resistor number minus one, so resistor numbers 1 to
            // 4 map to these four labels in order.
            string[]
                rsValue = new string[] { "1mA",
                "3uA",
                "300nA",
                "100pA" };
            // Indexed directly by get_flash_voltage_sensitivity, so sensitivities 0, 1 and 2 map
            // to Low, Med and High.
            string[]
                voltageGainValue = new string[] { "Low",
                "Med",
                "High" };

            // Cleared before the 500 ms sleep and the capture, and set back to true only just
            // before the final return; the silent early returns leave it false.
            pr_doBackgroundWorker = false;
            Module1.Sleep(500);
            FlashCaptureErrorLabel.Visible = false;
            // Lets the hidden error label repaint before the blocking capture call.
            Application.DoEvents();

            int only_above_min;
            int edge_type = 0;
            int trigger_prelay = 0;
            double min_level = 0.0;

            // Each trigger button checked in turn overwrites mode, edge type and prelay, so if more
            // than one is checked the last one wins: in, out, light level, manual map to modes 0
            // to 3.
            if (FlashTriggerInButton.Checked == process_trigger_as_is)      /* Use Flash Trigger setting */
                {
                trigger_mode = 0;
                edge_type = FlashTriggerInPrelayCB.SelectedIndex;
                trigger_prelay = (int)FlashTriggerInPrelayUD.Value;
                }
            if (FlashTriggerOutButton.Checked == process_trigger_as_is)
                {
                trigger_mode = 1;
                edge_type = FlashTriggerOutDelayCB.SelectedIndex;
                trigger_prelay = (int)FlashTriggerOutDelayUD.Value;
                }
            if (FlashTriggerLightLevelButton.Checked == process_trigger_as_is)
                {
                trigger_mode = 2;
                trigger_prelay = (int)FlashTriggerLightLevelPrelayUD.Value;
                // On a parse failure TryParse sets min_level to 0, so the capture still runs, with
                // a minimum level of 0.
                if (double.TryParse(FlashTriggerLightLevelTB.Text, out min_level) == false)
                    {
                    if (silent == false)
                        {
                        MessageBox.Show("Illegal Minimum Light Level.  Ignoring value.");
                        }
                    }
                }
            if (FlashTriggerManualButton.Checked == process_trigger_as_is)
                {
                trigger_mode = 3;
                }

            int timeout_secs = (int)FlashTriggerTimeoutUD.Value;

            // The up-down value is read as milliseconds unless the seconds button is checked; for
            // example 25 with seconds selected becomes 25000 ms.
            integration_mseconds = (int)FlashIntegrationTimeUD.Value;
            if (FlashIntegrationTimeSecButton.Checked == process_trigger_as_is)
                {
                integration_mseconds = integration_mseconds * 1000;
                }

            // Keeps the time within 1 to 40000 ms. For example 50 s becomes 50000 ms, which is
            // over the limit, so the control is set to integration_seconds (40) and 40000 ms is
            // used.
            if (integration_mseconds > 40000)
                {
                FlashIntegrationTimeUD.Value = integration_seconds;
                if (silent == false)
                    {
                    MessageBox.Show("Integration time greater than 40 seconds.  Setting to 40s.");
                    }
                integration_mseconds = 40000;
                }
            else if (integration_mseconds < 1)
                {
                // Both the control and the local value are raised to 1, for example from 0.
                FlashIntegrationTimeUD.Value = 1;
                if (silent == false)
                    {
                    MessageBox.Show("Integration time less than 1 milliseconds.  Setting to 1ms.");
                    }
                integration_mseconds = 1;
                }

            // Passed to captureflash as an int flag, 1 or 0, rather than as a bool.
            only_above_min = 0;
            if (FlashSaveOnlyAboveMinCB.Checked == process_trigger_as_is)   /* Record only above level */
                {
                only_above_min = 1;
                }

            // Returns 0 on success or a negative code handled in the switch below; the arguments
            // are mode, edge, level, timeout, a fixed 0, prelay, integration time, save flag,
            // above-min flag and true.
            flash_rtg_result = pr_rtg.captureflash(pr_selected_device, trigger_mode, edge_type, min_level, timeout_secs, 0, trigger_prelay, integration_mseconds, save_to_flash ? 1 : 0, only_above_min, true);

            // Cells 0, 6 and 7 (device, resistor and gain) are filled whether or not the capture
            // succeeded.
            FlashResultsDGV.Rows[0].Cells[0].Value = pr_selected_device;

            flash_voltage_gain = pr_rtg.get_flash_voltage_sensitivity(pr_selected_device);
            rsIdx = pr_rtg.get_flash_feedback_resistor_number(pr_selected_device) - 1;
            FlashResultsDGV.Rows[0].Cells[6].Value = string.Format(rsValue[rsIdx]);
            FlashResultsDGV.Rows[0].Cells[7].Value = string.Format(voltageGainValue[flash_voltage_gain]);

            if (flash_rtg_result == 0)
                {
                // Keeps the grid at a single row, so check_for_recording writes one line for this
                // capture.
                FlashResultsDGV.RowCount = 1;
                // getflash fills the five measurements by ref; each stays 0.0 unless it is
                // written.
                pr_rtg.getflash(pr_selected_device, ref peak_value, ref average_value, ref integral_value, ref time_over_10_percent, ref percent_of_range);
                core tricore = new core();
                // Measurements are shown through get_scientific_notation with 3, while the percent
                // in cell 5 uses N0 and is rounded, so 87.6 shows as 88.
                FlashResultsDGV.Rows[0].Cells[1].Value = string.Format(tricore.get_scientific_notation(average_value, 3));
                FlashResultsDGV.Rows[0].Cells[2].Value = string.Format(tricore.get_scientific_notation(peak_value, 3));
                FlashResultsDGV.Rows[0].Cells[3].Value = string.Format(tricore.get_scientific_notation(integral_value, 3));
                FlashResultsDGV.Rows[0].Cells[4].Value = string.Format(tricore.get_scientific_notation(time_over_10_percent, 3));
                FlashResultsDGV.Rows[0].Cells[5].Value = string.Format("{0:N0}", percent_of_range);
                if (silent)
                    {
                    // Returns the truncated percent before recording, warnings and auto-ranging;
                    // this is the value the range sweep tests.
                    return (int)percent_of_range;
                    }
                // Called only after every result cell of row 0 is set, so the recorded line holds
                // this capture's values.
                check_for_recording();
                // Both labels get the same text, but FlashProfileErrorLabel is made visible only
                // when save_to_flash is true. The test uses the unrounded percent, so 4.9 warns
                // and 5.0 does not.
                if (percent_of_range < 5)
                    {
                    FlashCaptureErrorLabel.Visible = true;
                    if (save_to_flash == true)
                        {
                        FlashProfileErrorLabel.Visible = true;
                        }
                    if (pr_auto_range == false)
                        {
                        FlashCaptureErrorLabel.Text = "Peak percent of range is below 5%.  Increase Range Selection value if possible.";
                        FlashProfileErrorLabel.Text = "Peak percent of range is below 5%.  Increase Range Selection value if possible.";
                        }
                    else
                        {
                        FlashCaptureErrorLabel.Text = "Peak percent of range is below 5%.  Next capture will auto-increase Range Selection if possible.";
                        FlashProfileErrorLabel.Text = "Peak percent of range is below 5%.  Next capture will auto-increase Range Selection if possible.";
                        }
                    }
                // Tested separately from the low case; at most one of the two can hold for a given
                // percent.
                if (percent_of_range > 95)
                    {
                    FlashCaptureErrorLabel.Visible = true;
                    if (save_to_flash == true)
                        {
                        FlashProfileErrorLabel.Visible = true;
                        }
                    if (pr_auto_range == false)
                        {
                        FlashCaptureErrorLabel.Text = "Peak percent of range is above 95%.  Decrease Range Selection value if possible.";
                        FlashProfileErrorLabel.Text = "Peak percent of range is above 95%.  Decrease Range Selection value if possible.";
                        }
                    else
                        {
                        FlashCaptureErrorLabel.Text = "Peak percent of range is above 95%.  Next capture will auto-decrease Range Selection if possible.";
                        FlashProfileErrorLabel.Text = "Peak percent of range is above 95%.  Next capture will auto-decrease Range Selection if possible.";
                        }
                    }

                if (pr_auto_range == true)
                    {
                    // Receives the raw percent so the next capture's range can be moved in the
                    // direction the warning text above announces.
                    auto_range_next_capture(percent_of_range, pr_selected_device);
                    }
                }
            else
                {
                // A silent failure returns the code at once, before the labels and cells below are
                // changed and with pr_doBackgroundWorker still false.
                if (silent)
                    {
                    return (int)flash_rtg_result;
                    }

                FlashCaptureErrorLabel.Visible = true;
                // Codes -999 and -510 to -513 get specific texts; each case writes a short tag
                // into cell 1 and a longer message into both labels.
                switch ((int)flash_rtg_result)
                    {
                    case -999:
                        FlashResultsDGV.Rows[0].Cells[1].Value = string.Format("Flash Not Supported");
                        FlashCaptureErrorLabel.Text = "Flash capture is not supported on this device.";
                        FlashProfileErrorLabel.Text = "Flash capture is not supported on this device.";
                        break;
                    case -513:
                        FlashResultsDGV.Rows[0].Cells[1].Value = string.Format("Bad Trigger Value");
                        FlashCaptureErrorLabel.Text = "Range/sensitivity combination cannot read as high as Minimum Light Level.";
                        FlashProfileErrorLabel.Text = "Range/sensitivity combination cannot read as high as Minimum Light Level.";
                        if (pr_auto_range == true)
                            {
                            // Passing 100 makes auto_range_next_capture see a full-scale reading,
                            // the same case the over-95 branch announces as an auto-decrease of
                            // Range Selection.
                            auto_range_next_capture(100, pr_selected_device);
                            }
                        break;
                    case -512:
                        FlashResultsDGV.Rows[0].Cells[1].Value = string.Format("Trigger Timeout");
                        FlashCaptureErrorLabel.Text = "Trigger not sensed within Timeout period.";
                        FlashProfileErrorLabel.Text = "Trigger not sensed within Timeout period.";
                        break;
                    case -511:
                        FlashResultsDGV.Rows[0].Cells[1].Value = string.Format("Erase Data");
                        FlashCaptureErrorLabel.Text = "Data found on device.  Erase with Erase from File menu.";
                        FlashProfileErrorLabel.Text = "Data found on device.  Erase with Erase from File menu.";
                        break;
                    case -510:
                        FlashResultsDGV.Rows[0].Cells[1].Value = string.Format("Select Factor");
                        FlashCaptureErrorLabel.Text = "A valid Factor must be selected to detect flash light level.";
                        FlashProfileErrorLabel.Text = "A valid Factor must be selected to detect flash light level.";
                        break;
                    default:
                        // For an unknown code the error cell shows the code itself.
                        FlashResultsDGV.Rows[0].Cells[1].Value = string.Format("Error({0:N0})", flash_rtg_result);
                        FlashCaptureErrorLabel.Text = "Unknown error detected.";
                        FlashProfileErrorLabel.Text = "Unknown error detected.";
                        break;
                    }
                // Clears the other measurement cells so values from an earlier successful capture
                // do not stay beside the error.
                FlashResultsDGV.Rows[0].Cells[2].Value = string.Format("");
                FlashResultsDGV.Rows[0].Cells[3].Value = string.Format("");
                FlashResultsDGV.Rows[0].Cells[4].Value = string.Format("");
                FlashResultsDGV.Rows[0].Cells[5].Value = string.Format("");
                if (save_to_flash == true)
                    {
                    FlashProfileErrorLabel.Visible = true;
                    }
                }
            // Reached on every non-silent path, which then returns 0 on success or the negative
            // code.
            pr_doBackgroundWorker = true;
            return (int)flash_rtg_result;
            }

        /// <summary>
        /// Sizes FlashProfileDGV to row_count rows and to one column per device plus column 0,
        /// which gets no header here. Headers for columns 1 onward come from device_names in order,
        /// so an empty array leaves a single column. Always returns 0.
        /// </summary>
        int        build_flash_profile_table(int row_count, string[] device_names)
            {
            FlashProfileDGV.RowCount = row_count;
            FlashProfileDGV.ColumnCount = device_names.Length + 1;
            for (int device_index = 0; device_index < device_names.Length; device_index++)
                {
                FlashProfileDGV.Columns[device_index + 1].HeaderText = device_names[device_index];
                }
            return 0;
            }

        /// <summary>
        /// Writes row_data into the given column of FlashProfileDGV, one value per row, formatted
        /// by get_scientific_notation with 3. The column must already exist in the grid. Always
        /// returns 0.
        /// </summary>
        int        flash_profile_table_addcoldata(int column, double[] row_data)
            {
            int
                maxrows,
                y;

            core tricore = new core();

            maxrows = row_data.Length;
            // The grid only grows: with 10 rows and 6 values it keeps 10 rows, and rows 6 to 9 of
            // this column keep whatever they held.
            if (FlashProfileDGV.RowCount < maxrows)
                {
                FlashProfileDGV.RowCount = maxrows;
                }
            for (y = 0; y < row_data.Length; y++)
                {
                FlashProfileDGV.Rows[y].Cells[column].Value = string.Format(tricore.get_scientific_notation(row_data[y], 3));
                }

            return 0;
            }

        /// <summary>
        /// Appends the rows of FlashResultsDGV to pr_capture_file while pr_recording is on. Returns
        /// 1 without writing when not recording, 0 after writing.
        /// </summary>
        int        check_for_recording()
            {
            int row;
            int column;
            DataGridView readings = FlashResultsDGV;
            string dataLine;

            if (pr_recording == false)
                {
                return 1;
                }

            for (row = 0; row < readings.RowCount; row++)
                {
                // Each line starts with the current local time in day, abbreviated month,
                // four-digit year and 24-hour time, followed by every cell of the row in column
                // order, each preceded by a comma.
                DateTime currentTime = DateTime.Now;
                dataLine = currentTime.ToString("dd-MMM-yyyy HH:mm:ss");
                for (column = 0; column < readings.ColumnCount; column++)
                    {
                    dataLine = dataLine + ',' + readings.Rows[row].Cells[column].Value.ToString();
                    }
                // pr_capture_file must already be open whenever pr_recording is true; this method
                // neither opens nor flushes it.
                pr_capture_file.WriteLine(dataLine);
                }

            return 0;
            }

        /// <summary>
        /// Asks for confirmation, then steps SelectedDeviceRangeSelectionCB downward with silent
        /// captures until one reads strictly between 5 and 95 percent. Returns -1 if declined, 0 on
        /// success, -2 after a device error or a timeout on the last index, and -3 when no index
        /// fits.
        /// </summary>
        int        set_range_based_on_flash_signal()
            {
            if (MessageBox.Show("Multipe flash samples will be taken to determine the best Range Selection.\r\n\r\nSetup requirements:\r\n1. Set the flash integration time for greater than flash time (to ensure the peak is caught).\r\n2. Either setup a repeated flash or use the minimum light level feature with repeated or manual flash.\r\n\r\nContinue?", "Auto-Set Fixed Range Selection", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                return -1;
                }
            DefaultLabel.Text = "";
            DefaultMessagePanel.Visible = true;
            Application.DoEvents();
            int flash_capture_result;
            string flash_capture_description;
            // The generation picks the sweep. For gen below 2, startrs and endrs are both 1, so
            // only index 1 is tried. For gen 2 and above, endrs is 9, so indexes 9 down to 1 are
            // tried.
            int gen = (int)pr_rtg.getgeneration(pr_selected_device);
            int startrs;
            if (gen >= 2)
                {
                startrs = 9;
                }
            else
                {
                startrs = 1;
                }

            int endrs;
            if (gen <= 2)
                {
                endrs = startrs;
                }
            else
                {
                endrs = 9;
                }
            int d;
            for (d = endrs; d >= 1; d--)
                {
                // Combo index d is described by case d - 1, so index 1 is 1mA low and index 9 is
                // 300nA high. Index 0 is what the error paths restore as the default.
                SelectedDeviceRangeSelectionCB.SelectedIndex = d;
                switch (d - 1)
                    {
                    case 0:
                        DefaultLabel.Text = "Setting to 1mA range with low sensitivity.";
                        break;
                    case 1:
                        DefaultLabel.Text = "Setting to 1mA range with meduim sensitivity.";
                        break;
                    case 2:
                        DefaultLabel.Text = "Setting to 1mA range with high sensitivity.";
                        break;
                    case 3:
                        DefaultLabel.Text = "Setting to 3uA range with low sensitivity.";
                        break;
                    case 4:
                        DefaultLabel.Text = "Setting to 3uA range with medium sensitivity.";
                        break;
                    case 5:
                        DefaultLabel.Text = "Setting to 3uA range with high sensitivity.";
                        break;
                    case 6:
                        DefaultLabel.Text = "Setting to 300nA range with low sensitivity.";
                        break;
                    case 7:
                        DefaultLabel.Text = "Setting to 300nA range with medium sensitivity.";
                        break;
                    case 8:
                        DefaultLabel.Text = "Setting to 300nA range with high sensitivity.";
                        break;
                    case 9:
                        DefaultLabel.Text = "Setting to 100pA range with low sensitivity.";
                        break;
                    case 10:
                        DefaultLabel.Text = "Setting to 100pA range with medium sensitivity.";
                        break;
                    case 11:
                        DefaultLabel.Text = "Setting to 100pA range with high sensitivity.";
                        break;
                    }
                // Shows the new label text before the capture blocks.
                Application.DoEvents();
                // A silent, non-saving capture; it returns the truncated percent on success or a
                // negative code, and leaves pr_doBackgroundWorker false.
                flash_capture_result = capture_selected_device(false, true, 0);

                // A timeout on any index other than the last (1) does not stop the sweep, so the
                // loop moves on to the next lower index.
                if (flash_capture_result == -512)
                    {
                    if (d == 1)   /* No Trigger found */
                        {
                        // Only a timeout on index 1, the last one tried, ends the sweep with -2.
                        flash_capture_description = "Trigger not sensed within Timeout period.";
                        flash_capture_description = flash_capture_description + "\r\n\r\nRestoring range and sensitivity settings to defaults.";
                        MessageBox.Show(flash_capture_description);
                        DefaultMessagePanel.Visible = false;
                        SelectedDeviceRangeSelectionCB.SelectedIndex = 0;
                        if(pr_checked_devices != null)
                            {
                            CheckedDevicesRangeSelectionCB.SelectedIndex = 0;
                            }
                        return -2;
                        }
                    }
                else if (flash_capture_result == -999)
                    {
                    // Each fatal code shows its message, hides the panel, resets the combo to
                    // index 0 and returns -2. CheckedDevicesRangeSelectionCB is reset only when
                    // pr_checked_devices is not null.
                    flash_capture_description = "Flash capture is not supported on this device.";
                    flash_capture_description = flash_capture_description + "\r\n\r\nRestoring range and sensitivity settings to defaults.";
                    MessageBox.Show(flash_capture_description);
                    DefaultMessagePanel.Visible = false;
                    SelectedDeviceRangeSelectionCB.SelectedIndex = 0;
                    if (pr_checked_devices != null)
                        {
                        CheckedDevicesRangeSelectionCB.SelectedIndex = 0;
                        }
                    return -2;
                    }
                else if (flash_capture_result == -511)
                    {
                    flash_capture_description = "Data found on device.  Erase with Erase from File menu.";
                    flash_capture_description = flash_capture_description + "\r\n\r\nRestoring range and sensitivity settings to defaults.";
                    MessageBox.Show(flash_capture_description);
                    DefaultMessagePanel.Visible = false;
                    SelectedDeviceRangeSelectionCB.SelectedIndex = 0;
                    if (pr_checked_devices != null)
                        {
                        CheckedDevicesRangeSelectionCB.SelectedIndex = 0;
                        }
                    return -2;
                    }
                else if (flash_capture_result == -510)
                    {
                    flash_capture_description = "A valid Factor must be selected to detect flash light level.";
                    flash_capture_description = flash_capture_description + "\r\n\r\nRestoring range and sensitivity settings to defaults.";
                    MessageBox.Show(flash_capture_description);
                    DefaultMessagePanel.Visible = false;
                    SelectedDeviceRangeSelectionCB.SelectedIndex = 0;
                    if (pr_checked_devices != null)
                        {
                        CheckedDevicesRangeSelectionCB.SelectedIndex = 0;
                        }
                    return -2;
                    }
                else if (flash_capture_result < 0)
                    {
                    // -513 is not tested separately in this method, so it lands in this branch
                    // with the unknown-error text.
                    flash_capture_description = "Unknown error detected.";
                    flash_capture_description = flash_capture_description + "\r\n\r\nRestoring range and sensitivity settings to defaults.";
                    MessageBox.Show(flash_capture_description);
                    DefaultMessagePanel.Visible = false;
                    SelectedDeviceRangeSelectionCB.SelectedIndex = 0;
                    if (pr_checked_devices != null)
                        {
                        CheckedDevicesRangeSelectionCB.SelectedIndex = 0;
                        }
                    return -2;
                    }
                else if ((flash_capture_result > 5) && (flash_capture_result < 95))
                    {
                    // Index d is already selected from the top of the loop; it is set again and
                    // copied to the checked-devices combo when that list exists.
                    SelectedDeviceRangeSelectionCB.SelectedIndex = d;
                    if (pr_checked_devices != null)
                        {
                        CheckedDevicesRangeSelectionCB.SelectedIndex = d;
                        }
                    MessageBox.Show("Range and sensitivity successfully set.");
                    DefaultMessagePanel.Visible = false;
                    return 0;
                    }
                }

            // Reached when every index in the sweep ended with a percent of 5 or less or 95 or
            // more, or with a timeout before the last index.
            MessageBox.Show("Signal still saturated.  Using lowest gain settings.");
            // Index 1 is the 1mA low-sensitivity entry, the lowest gain in the table above.
            SelectedDeviceRangeSelectionCB.SelectedIndex = 1;
            if (pr_checked_devices != null)
                {
                CheckedDevicesRangeSelectionCB.SelectedIndex = 1;
                }
            DefaultMessagePanel.Visible = false;
            return -3;
            }
        }
    }
