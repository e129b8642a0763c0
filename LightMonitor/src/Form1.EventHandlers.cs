/*
 * Event handlers for the main form drive connected light-measuring devices through the pr_rtg
 * object, acting on one selected device or on the array of checked devices held in
 * pr_checked_devices. Most handlers that talk to devices first set pr_doBackgroundWorker to false
 * and call Module1.Sleep, then make their device calls, then set the flag back to true. Long
 * operations show DefaultMessagePanel and call Application.DoEvents so the message paints before
 * the UI thread blocks. Shared fields such as pr_selected_device, pr_auto_range, pr_ignore_change
 * and the repeated-capture flags link handlers to each other and to the form's other methods.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Threading;
using System.Reflection;

namespace LightMonitor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Captures a flash result from the selected device only, with the busy panel shown for the
        /// length of the call and FlashCaptureErrorLabel hidden first so a stale error does not
        /// remain visible.
        /// </summary>
        private void FlashCaptureButton_Click(object sender, EventArgs e)
        {
            int status;

            DefaultLabel.Text = "Capturing flash results...";
            DefaultMessagePanel.Visible = true;
            FlashCaptureErrorLabel.Visible = false;
            // DoEvents lets the label text and panel paint before capture_selected_device blocks
            // the UI thread; without it the message would not appear until the capture had
            // finished.
            System.Windows.Forms.Application.DoEvents();
            status = capture_selected_device(false, false, 0);

            // The panel is hidden whatever the capture returned.
            DefaultMessagePanel.Visible = false;
        }

        /// <summary>
        /// Records the clicked node's text as pr_selected_device, which every selected-device
        /// handler in this file uses as the device key.
        /// </summary>
        private void DeviceTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            int level;

            level = DeviceTreeView.SelectedNode.Level;
            pr_selected_device = DeviceTreeView.SelectedNode.Text;
            // Before the devices are initialized only the name is stored; afterwards the
            // calibration factor display and the bias check box are refreshed to match the newly
            // selected device.
            if (pr_devices_initialized)
            {
                display_cal_factor_info();
                update_bias_checkbox();
            }
        }
        /// <summary>
        /// Any check or uncheck in the tree rebuilds pr_checked_devices, so handlers that read that
        /// array see the current set of checked nodes.
        /// </summary>
        private void DeviceTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            capture_checked_device_list();
        }

        /// <summary>
        /// Switches pr_BackgroundWorkerTask between 3 and 6 and relabels the display to match. From
        /// 3 it moves to 6 ("Light Level"); from 6, or from any other value, it moves to 3
        /// ("Current").
        /// </summary>
        private void MainDataDisplayButton_Click(object sender, EventArgs e)
        {
            if (pr_BackgroundWorkerTask == 3)
            {
                MainDataDisplayLabel.Text = "Light Level";
                pr_BackgroundWorkerTask = 6;
            }
            else
            {
                MainDataDisplayLabel.Text = "Current";
                pr_BackgroundWorkerTask = 3;
            }
        }
        /// <summary>
        /// Adds one significant figure per click, stopping at 3; at 3 the click does nothing.
        /// </summary>
        private void MainMoreSigFigButton_Click(object sender, EventArgs e)
        {
            int sig_figs;
            sig_figs = pr_sig_figs;
            if (sig_figs < 3) pr_sig_figs = sig_figs + 1;
        }
        /// <summary>
        /// Removes one significant figure per click, stopping at 1, so pr_sig_figs stays in the
        /// range 1 to 3 together with the handler above.
        /// </summary>
        private void MainLessSigFigButton_Click(object sender, EventArgs e)
        {
            int sig_figs;
            sig_figs = pr_sig_figs;
            if (sig_figs > 1) pr_sig_figs = sig_figs - 1;
        }
        /// <summary>
        /// Sets a zero (ambient) level on the selected device. The feedback resistor is switched to
        /// number 0 for the measurement and then put back to the number read at the start.
        /// </summary>
        private void MainZeroButton_Click(object sender, EventArgs e)
        {
            int fres;

            // Clearing pr_doBackgroundWorker and calling Module1.Sleep before the first device
            // call is the pattern this file uses to keep background work off the device while a
            // handler drives it.
            pr_doBackgroundWorker = false;

            DefaultLabel.Text = "Setting Zero Level.  This can take up to several seconds.";
            DefaultMessagePanel.Visible = true;
            System.Windows.Forms.Application.DoEvents();

            Module1.Sleep(500);

            // capture feedback resistor number to restore it at end of zero operation
            fres = pr_rtg.get_flash_feedback_resistor_number(pr_selected_device);

            // Resistor number 0 is selected, then Module1.Sleep(3000) runs before setambientlevel,
            // so the ambient reading is taken only after that wait.
            pr_rtg.usefeedbackres(pr_selected_device, 0, false, false, false);
            Module1.Sleep(3000);
            if (pr_rtg.setambientlevel(pr_selected_device) != 0) 
            {
                // user dark successfully set, apply
                pr_rtg.setuserdark(pr_selected_device);
                pr_rtg.useuserdark(pr_selected_device);
            }
            // restore feedback resistor captured above
            pr_rtg.usefeedbackres(pr_selected_device, fres, false, false, false);

            pr_doBackgroundWorker = true;
            DefaultMessagePanel.Visible = false;
        }
        /// <summary>
        /// Zeros every checked device in one pass. Resistors are saved and switched to 0 on all
        /// devices first, a single Module1.Sleep(3000) covers all of them, then ambient levels are
        /// measured and the saved resistors restored.
        /// </summary>
        private void MainZeroAllButton_Click(object sender, EventArgs e)
        {
            int device_index;
            int[] fres;         // capture feedback resistor number to restore it at end of zero operation
            string[] sel;

            sel = pr_checked_devices;
            // A null array means nothing is checked; the user is told and no device is touched.
            if (sel == null)
            {
                System.Windows.Forms.MessageBox.Show("Please check one or more devices in the tree view.");
            }
            else
            {
                // fres is sized from sel, which is the same array as pr_checked_devices here, so
                // fres[n] always holds the resistor number for pr_checked_devices[n] and the
                // restore loop below can index both with n.
                fres = new int[sel.Length];
                pr_doBackgroundWorker = false;

                DefaultLabel.Text = "Setting Zero Level.  This can take up to several seconds.";
                DefaultMessagePanel.Visible = true;
                System.Windows.Forms.Application.DoEvents();

                Module1.Sleep(500);

                // Each device's resistor number is read before it is changed to 0, so the restore
                // loop has the original value.
                for (int n = 0; n < pr_checked_devices.Length; n++)
                {
                    fres[n] = pr_rtg.get_flash_feedback_resistor_number(pr_checked_devices[n]);
                    pr_rtg.usefeedbackres(pr_checked_devices[n], 0, false, false, false);
                }
                Module1.Sleep(3000);
                // Every device's ambient level is measured, and measured counts the devices
                // whose measurement reports nonzero. If none succeed, no user dark is applied.
                int measured = 0;
                for (device_index = 0; device_index < pr_checked_devices.Length; device_index++)
                {
                    if (pr_rtg.setambientlevel(pr_checked_devices[device_index]) != 0) measured++;
                }
                sel = pr_checked_devices; 
                if (measured > 0) 
                {
                    // user dark set on at least one unit, apply to all
                    pr_rtg.setuserdark_all(sel);
                }

                // restore feedback resistor captured above
                for (int n = 0; n < pr_checked_devices.Length; n++)
                {
                    // Restoration runs whether or not any ambient measurement succeeded.
                    pr_rtg.usefeedbackres(pr_checked_devices[n], fres[n], false, false, false);
                }

                pr_doBackgroundWorker = true;
                DefaultMessagePanel.Visible = false;
            }
        }
        /// <summary>
        /// Applies the range chosen in the selected-device combo. Index 0 turns auto range on and
        /// makes no device call; indexes 1 to 12 choose a feedback resistor and a voltage
        /// sensitivity for pr_selected_device.
        /// </summary>
        private void SelectedDeviceRangeSelectionCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            int vres = 0, vrange = 0;        // goes with trans amp res set on resistor
            
            if (pr_devices_initialized)        // safety catch. may not be strictly needed
            {
                // Background work is stopped before the range is changed and resumed at the end.
                pr_doBackgroundWorker = false;
                Module1.Sleep(500);
                pr_auto_range = false;
                // Indexes 1 to 12 map in groups of three: vres = (index - 1) / 3 + 1 and vrange =
                // (index - 1) % 3. Index 5, for example, gives vres 2 and vrange 1. Any index
                // outside 0 to 12 matches no case and leaves both at 0 with auto range off.
                switch (SelectedDeviceRangeSelectionCB.SelectedIndex)
                {
                    case 0:
                        pr_auto_range = true;
                        break; 
                    case 1:
                        vres = 1; vrange = 0;
                        break;
                    case 2:
                        vres = 1; vrange = 1;
                        break;
                    case 3:
                        vres = 1; vrange = 2;
                        break;
                    case 4:
                        vres = 2; vrange = 0;
                        break;
                    case 5:
                        vres = 2; vrange = 1;
                        break;
                    case 6:
                        vres = 2; vrange = 2;
                        break;
                    case 7:
                        vres = 3; vrange = 0;
                        break;
                    case 8:
                        vres = 3; vrange = 1;
                        break;
                    case 9:
                        vres = 3; vrange = 2;
                        break;
                    case 10:
                        vres = 4; vrange = 0;
                        break;
                    case 11:
                        vres = 4; vrange = 1;
                        break;
                    case 12:
                        vres = 4; vrange = 2;
                        break;
                }

                // A manual range needs two calls: usefeedbackres for the resistor, then
                // set_flash_voltage_sensitivity for the sensitivity.
                if (!pr_auto_range)
                {
                    // A nonzero return from usefeedbackres shows an error box, but the sensitivity
                    // call below still runs.
                    if (pr_rtg.usefeedbackres(pr_selected_device,
                        vres, false, false, false) != 0) System.Windows.Forms.MessageBox.Show("Error setting range.");
                    pr_rtg.set_flash_voltage_sensitivity(pr_selected_device, vrange);
                }
                pr_doBackgroundWorker = true;

            }
        }
        /// <summary>
        /// Applies the range chosen in the checked-devices combo to every checked device, using the
        /// same index table as the selected-device combo, and keeps the selected-device combo in
        /// step when the selected device is among those checked.
        /// </summary>
        private void CheckedDevicesRangeSelectionCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            int vres = 0, vrange = 0;        // goes with trans amp res set on resistor

            if (pr_devices_initialized)        // safety catch. may not be strictly needed
            {
                int device_index;
                bool err;
                err = false;

                // With nothing checked the user is told to check devices and pick again, since the
                // combo already shows the new index.
                if (pr_checked_devices == null)
                {
                    System.Windows.Forms.MessageBox.Show("Please check one or more devices in the tree view and re-select from drop-down.");
                }
                else
                {
                    pr_doBackgroundWorker = false;

                    DefaultLabel.Text = "Setting the range on all checked devices.";
                    DefaultMessagePanel.Visible = true;
                    System.Windows.Forms.Application.DoEvents();

                    Module1.Sleep(500);
                    pr_auto_range = false;
                    // Same mapping as the selected-device handler: index 0 is auto, and index n
                    // from 1 to 12 gives vres (n - 1) / 3 + 1 and vrange (n - 1) % 3.
                    switch (CheckedDevicesRangeSelectionCB.SelectedIndex)
                    {
                        case 0:
                            pr_auto_range = true;
                            break;
                        case 1:
                            vres = 1; vrange = 0;
                            break;
                        case 2:
                            vres = 1; vrange = 1;
                            break;
                        case 3:
                            vres = 1; vrange = 2;
                            break;
                        case 4:
                            vres = 2; vrange = 0;
                            break;
                        case 5:
                            vres = 2; vrange = 1;
                            break;
                        case 6:
                            vres = 2; vrange = 2;
                            break;
                        case 7:
                            vres = 3; vrange = 0;
                            break;
                        case 8:
                            vres = 3; vrange = 1;
                            break;
                        case 9:
                            vres = 3; vrange = 2;
                            break;
                        case 10:
                            vres = 4; vrange = 0;
                            break;
                        case 11:
                            vres = 4; vrange = 1;
                            break;
                        case 12:
                            vres = 4; vrange = 2;
                            break;
                    }

                    if (!pr_auto_range)
                    {
                        // A device whose resistor call fails is flagged and skipped for the
                        // sensitivity call; the loop goes on to the remaining devices.
                        for (device_index = 0; device_index < pr_checked_devices.Length; device_index++)
                        {
                            if (pr_rtg.usefeedbackres(pr_checked_devices[device_index], vres, false, false, false) != 0)
                                err = true;
                            else
                            {
                                // The selected-device combo is set quietly, so its handler
                                // neither applies the same range to the selected device again nor
                                // sets pr_doBackgroundWorker to true in the middle of this loop.
                                if (pr_checked_devices[device_index] == pr_selected_device)
                                {
                                    // set the selected device display
                                    set_quietly(() => SelectedDeviceRangeSelectionCB.SelectedIndex = CheckedDevicesRangeSelectionCB.SelectedIndex);
                                }
                                pr_rtg.set_flash_voltage_sensitivity(pr_checked_devices[device_index], vrange);
                            }
                        }
                        // Failures are reported once after the loop rather than once per device.
                        if (err) System.Windows.Forms.MessageBox.Show("Error setting range on one or more devices.");
                    }
                    else
                    {
                        // In auto mode no device call is made; only the selected device's combo is
                        // matched to the checked-devices choice.
                        for (device_index = 0; device_index < pr_checked_devices.Length; device_index++)
                        {
                            if (pr_checked_devices[device_index] == pr_selected_device)
                            {
                                // set the selected device display
                                SelectedDeviceRangeSelectionCB.SelectedIndex = CheckedDevicesRangeSelectionCB.SelectedIndex;
                            }
                        }
                    }

                    // Background work resumes and the panel closes on both the manual and the auto
                    // path.
                    pr_doBackgroundWorker = true;
                    DefaultMessagePanel.Visible = false;

                }
            }
        }
        /// <summary>
        /// Applies the calibration factor number chosen in the up-down control to the selected
        /// device and shows that factor's ID and sensitivity, or "N/A" if usecalfactor fails.
        /// </summary>
        private void MainFactorSelectUD_ValueChanged(object sender, EventArgs e)
        {
            string id = null, sensitivity = null;
            double res;

            if (pr_devices_initialized)        // safety catch. may not be strictly needed
            {
                // Same stop, pause, act, resume sequence as the other device handlers.
                pr_doBackgroundWorker = false;

                DefaultLabel.Text = "Setting Factor...";
                DefaultMessagePanel.Visible = true;
                System.Windows.Forms.Application.DoEvents();

                Module1.Sleep(500);

                int cf_num = (int)MainFactorSelectUD.Value;       // note that these are 1 based, UD control is set 1 based, 0 is non-factor
                // usecalfactor returns a double; a value of zero or more is taken as success and a
                // negative value as failure.
                res = pr_rtg.usecalfactor(pr_selected_device, cf_num, false);

                // id and sensitivity are reset so getcalfactor fills them through ref.
                id = null;
                sensitivity = null;

                if (res >= 0)
                {
                    // getcalfactor fills id and sensitivity through ref, and the labels are set
                    // straight from them.
                    pr_rtg.getcalfactor(pr_selected_device, ref id, ref sensitivity);

                    MainFactorIDLabel.Text = id;
                    MainFactorSensitivityLabel.Text = sensitivity;
                }
                else
                {
                    MainFactorIDLabel.Text = "N/A";
                    MainFactorSensitivityLabel.Text = "N/A";
                }
                pr_doBackgroundWorker = true;
                DefaultMessagePanel.Visible = false;
            }
        }
        /// <summary>
        /// Captures flash results from every checked device; with none checked, only a message box
        /// is shown.
        /// </summary>
        private void FlashCaptureAllButton_Click(object sender, EventArgs e)
        {
            if (pr_checked_devices == null)
            {
                System.Windows.Forms.MessageBox.Show("Please check one or more devices in the tree view.");
            }
            else
            {
                DefaultLabel.Text = "Capturing flash results...";
                DefaultMessagePanel.Visible = true;
                FlashCaptureErrorLabel.Visible = false;
                System.Windows.Forms.Application.DoEvents();

                // The false argument matches the plain-capture path; the profile handlers pass
                // true.
                capture_checked_devices(false);
                DefaultMessagePanel.Visible = false;
            }
        }
        /// <summary>
        /// Opens the friendly-name editor pre-filled with the selected device's current name and
        /// puts focus in the text box. Nothing is written until the store button is clicked.
        /// </summary>
        private void DeviceTreeTSMSetFriendlyName_Click(object sender, EventArgs e)
        {
            FriendlyNameGB.Visible = true;
            FriendlyNameTB.Text = pr_rtg.getfriendlyname(pr_selected_device);
            FriendlyNameTB.Focus();
        }
        /// <summary>
        /// Clears the selected device's friendly name by writing "NOT-DEFINED" to it.
        /// </summary>
        private void DeviceTreeTSMClearFriendlyName_Click(object sender, EventArgs e)
        {
            DefaultLabel.Text = "Clearing Friendly Name";
            DefaultMessagePanel.Visible = true;
            System.Windows.Forms.Application.DoEvents();

            pr_doBackgroundWorker = false;
            Module1.Sleep(500);

            // On a zero return the device names are refreshed and the tree, checked list,
            // calibration factor display and bias box are rebuilt so they show the new name.
            if (pr_rtg.setfriendlyname(pr_selected_device, "NOT-DEFINED") == 0)
            {
                // refresh internal onmibus names
                pr_rtgom_id = pr_rtg.refresh_device_names();
                // strangely we need to recapture and initialize 
                initialize_device_tree(false);
                capture_checked_device_list();
                display_cal_factor_info();
                update_bias_checkbox();
            }
            else
            {
                // On failure the tree is left as it was; the editor and panel are hidden in both
                // cases below.
                System.Windows.Forms.MessageBox.Show("Error clearing Friendly Name");
            }
            pr_doBackgroundWorker = true;
            FriendlyNameGB.Visible = false;
            DefaultMessagePanel.Visible = false;
        }
        /// <summary>
        /// Writes the text box contents as the selected device's friendly name, then rebuilds the
        /// same views as the clear handler does on success.
        /// </summary>
        private void FriendlyNameStoreButton_Click(object sender, EventArgs e)
        {
            DefaultLabel.Text = "Storing Friendly Name";
            DefaultMessagePanel.Visible = true;
            System.Windows.Forms.Application.DoEvents();

            pr_doBackgroundWorker = false;
            Module1.Sleep(500);

            // A zero return from setfriendlyname is success; anything else shows an error box.
            if (pr_rtg.setfriendlyname(pr_selected_device, FriendlyNameTB.Text) == 0)
            {
                // refresh internal onmibus names
                pr_rtgom_id = pr_rtg.refresh_device_names();
                // strangely we need to recapture and initialize 
                initialize_device_tree(false);
                capture_checked_device_list();
                display_cal_factor_info();
                update_bias_checkbox();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Error setting Friendly Name");
            }
            pr_doBackgroundWorker = true;
            FriendlyNameGB.Visible = false;
            DefaultMessagePanel.Visible = false;
        }
        /// <summary>
        /// Hides the editor without writing anything to the device.
        /// </summary>
        private void FriendlyNameCancelButton_Click(object sender, EventArgs e)
        {
            FriendlyNameGB.Visible = false;
        }

        /// <summary>
        /// Captures and then profiles all checked devices. It is refused while either repeated
        /// capture is running, and requires at least one checked device.
        /// </summary>
        private void CapturePlusProfileCheckedButton_Click(object sender, EventArgs e)
        {
            if (repeated_checked_devices_capture || repeated_selected_device_capture)
            {
                // if capture is running then don't initiate flash profile
                System.Windows.Forms.MessageBox.Show("Stop repeated Selected or Checked Devices capture before flash profiling.");
            }
            else
            {
                if (pr_checked_devices == null)
                {
                    System.Windows.Forms.MessageBox.Show("Please check one or more devices in the tree view.");
                }
                else
                {
                    DefaultLabel.Text = "Capturing flash results and profile...";
                    DefaultMessagePanel.Visible = true;
                    FlashCaptureErrorLabel.Visible = false;
                    FlashProfileErrorLabel.Visible = false;
                    // The chart series and profile labels are cleared before capturing, so old
                    // profile data is gone even if the capture then fails.
                    FlashProfileChart.Series.Clear();
                    FlashProfileInfoLabel.Visible = false;
                    // Profiling runs only when capture_checked_devices returns 0; any other status
                    // skips it.
                    if (capture_checked_devices(true) == 0)
                    {
                        profile_checked_devices_in_parallel();
                    }
                    DefaultMessagePanel.Visible = false;
                }
            }
        }
        /// <summary>
        /// Captures and profiles the selected device only, under the same rule that no repeated
        /// capture may be running.
        /// </summary>
        private void CapturePlusProfileSelectedButton_Click(object sender, EventArgs e)
        {
            if (repeated_checked_devices_capture || repeated_selected_device_capture)
            {
                // if capture is running then don't initiate flash profile
                System.Windows.Forms.MessageBox.Show("Stop repeated Selected or Checked Devices capture before flash profiling.");
            }
            else
            {
                DefaultLabel.Text = "Capturing flash results and profile...";
                DefaultMessagePanel.Visible = true;
                FlashCaptureErrorLabel.Visible = false;
                FlashProfileErrorLabel.Visible = false;
                FlashProfileInfoLabel.Visible = false;
                FlashProfileChart.Series.Clear();

                // As with checked devices, a nonzero capture status skips profile_selected_device.
                if (capture_selected_device(true, false, 0) == 0)
                {
                    profile_selected_device();
                }

                DefaultMessagePanel.Visible = false;
            }
        }

        /// <summary>
        /// Builds one message box text with the executing assembly's version and one line per
        /// top-level tree node, holding that device's connection, serial number, model, firmware
        /// version and friendly name.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {

            string v = "Flash Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\r\n\r\n";
            v += "Device Information:\r\n";
            // Only the root nodes are visited, so the text has one line per top-level device node.
            for (int n = 0; n < DeviceTreeView.Nodes.Count; n++)
            {
                string dev = DeviceTreeView.Nodes[n].Text;
                string ip_address, mname, fver, fname, serial_number;
                int com_port, udp_port;
                serial_number = pr_rtg.getserialnumber(dev);
                fver = pr_rtg.getfwversion(dev);
                fname = pr_rtg.getfriendlyname(dev);
                ip_address = pr_rtg.get_ip_address(dev);
                mname = pr_rtg.getmodelname(dev);                
                udp_port = pr_rtg.get_udp_port(dev);
                com_port = pr_rtg.get_com_port(dev);

                // A null IP address means a COM connection, and otherwise the UDP port is shown,
                // without group separators, so port 5001 prints as 5001.
                if (ip_address == null)
                {
                    // The N0 format prints a whole number with group separators, so a small COM
                    // number such as 3 prints as 3.
                    v += "COM" + string.Format("{0:N0}", com_port) + ", Serial Number=" + serial_number + ", Model Name=" + mname + ", Firmware Version=" + fver + ", Friendly Name=" + fname + "\r\n";
                }
                else
                {
                    v += "IP " + ip_address + ":" + string.Format("{0:D}", udp_port) + ", Serial Number=" + serial_number + ", Model Name=" + mname + ", Firmware Version=" + fver + ", Friendly Name=" + fname + "\r\n";
                }
            }
            MessageBox.Show(v);
        }

        /// <summary>
        /// Before closing, set_all_to_auto_rf is called while background work is still enabled,
        /// then background work is stopped and the form closed.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            set_all_to_auto_rf();
            
            pr_doBackgroundWorker = false;
            Module1.Sleep(500);
            Close();
        }
        /// <summary>
        /// Toggles repeated capture of the selected device, flipping the flag and the button text
        /// together. It refuses to start while repeated checked-devices capture runs, so at most
        /// one repeated mode is set.
        /// </summary>
        private void FlashCaptureRepeatedButton_Click(object sender, EventArgs e)
        {
            if (repeated_checked_devices_capture)
            {
                // if checked devices capture is running, don't allow selected devices to start
                System.Windows.Forms.MessageBox.Show("Stop repeated Checked Devices capture before starting.");
            }
            else
            {
                if (!repeated_selected_device_capture)
                {
                    repeated_selected_device_capture = true;
                    FlashCaptureRepeatedButton.Text = "Stop\r\nRepeated\r\nCapture";
                }
                else
                {
                    repeated_selected_device_capture = false;
                    FlashCaptureRepeatedButton.Text = "Start\r\nRepeated\r\nCapture";
                }
            }
        }

        /// <summary>
        /// Toggles repeated capture of the checked devices. It needs at least one checked device
        /// and refuses while repeated selected-device capture runs, keeping the two repeated modes
        /// exclusive.
        /// </summary>
        private void FlashCaptureAllRepeatedButton_Click(object sender, EventArgs e)
        {
            if (pr_checked_devices == null)
            {
                System.Windows.Forms.MessageBox.Show("Please check one or more devices in the tree view.");
            }
            else if (repeated_selected_device_capture)
            {
                //if selected devices capture is running, don't allow checked devices to start
                System.Windows.Forms.MessageBox.Show("Stop repeated Selected Device capture before starting.");
            }
            else
            {
                if (!repeated_checked_devices_capture)
                {
                    repeated_checked_devices_capture = true;
                    FlashCaptureAllRepeatedButton.Text = "Stop\r\nRepeated\r\nCapture";
                }
                else
                {
                    repeated_checked_devices_capture = false;
                    FlashCaptureAllRepeatedButton.Text = "Start\r\nRepeated\r\nCapture";
                }
            }
        }
        /// <summary>
        /// Erases the selected device's log data and reports the result; a nonzero return from
        /// eraselogdata is an error.
        /// </summary>
        private void selectedDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pr_doBackgroundWorker = false;
            Module1.Sleep(500);

            if (pr_rtg.eraselogdata(pr_selected_device) != 0) System.Windows.Forms.MessageBox.Show("Error erasing data");
            else System.Windows.Forms.MessageBox.Show("Data erased");

            pr_doBackgroundWorker = true;
        }

        /// <summary>
        /// Erases log data on each checked device in turn, stepping a progress bar and reporting
        /// each failure in its own message box without stopping the loop.
        /// </summary>
        private void checkedDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (pr_checked_devices == null)
            {
                System.Windows.Forms.MessageBox.Show("Please check one or more devices in the tree view.");
            }
            else
            {
                DefaultLabel.Text = "Erasing data from all checked devices";
                DefaultMessagePanel.Visible = true;
                DefaultProgressBar.Visible = true;
                // The bar runs from 1 to the device count and starts at 1. With three devices it
                // starts at 1 and reaches 3 after two steps; the third PerformStep is held at
                // Maximum.
                DefaultProgressBar.Minimum = 1;
                DefaultProgressBar.Maximum = pr_checked_devices.Length;
                DefaultProgressBar.Value = 1;
                DefaultProgressBar.Step = 1;
                System.Windows.Forms.Application.DoEvents();

                pr_doBackgroundWorker = false;
                Module1.Sleep(500);

                for (int n = 0; n < pr_checked_devices.Length; n++)
                {
                    if (pr_rtg.eraselogdata(pr_checked_devices[n]) != 0)
                        System.Windows.Forms.MessageBox.Show("Error erasing data on: " + pr_checked_devices[n]);
                    DefaultProgressBar.PerformStep();
                    System.Windows.Forms.Application.DoEvents();
                    // DoEvents repaints the bar after each device, and Module1.Sleep(200) comes
                    // between device erases.
                    Module1.Sleep(200);
                }
                pr_doBackgroundWorker = true;
                DefaultMessagePanel.Visible = false;
            }
        }

        /// <summary>
        /// Saves the flash profile grid as CSV, either under an automatic time-stamped name or to a
        /// path picked in a save dialog, then reports success or failure.
        /// </summary>
        private void FlashProfileSaveToFileButton_Click(object sender, EventArgs e)
        {
            bool dateTimeFilename;
            int status = 0;
            core mycore = new core();
            SaveFileDialog savedlg;
            string filename;

            dateTimeFilename = FlashProfileAutoFilenameCB.Checked;
            if(dateTimeFilename == true)
            {
                DateTime currentTime = DateTime.Now;
                // The automatic name is "Flash Profile " plus day, short month name, four-digit
                // year and HHmmss time, with a .csv extension. It is passed with pr_rootSubDir to
                // the overload that takes a directory and a name.
                filename = "Flash Profile " + currentTime.ToString("dd-MMM-yyyy HHmmss") + ".csv";
                status = mycore.write_datagridview_to_file(pr_rootSubDir, filename, FlashProfileDGV, true);
            }
            else
            {
                savedlg = new SaveFileDialog();
                savedlg.Filter = "Comma Separated Value File|*.csv";
                savedlg.Title = "Save File";
                savedlg.ShowDialog();
                // SaveFileDialog leaves FileName empty when the user cancels, which is what this
                // test checks.
                if (savedlg.FileName != "")
                {
                    status = mycore.write_datagridview_to_file(savedlg.FileName, FlashProfileDGV, true);
                }
                else return;   // dialog cancelled: nothing saved, nothing to report
            }

            // write_datagridview_to_file returns 0 for success.
            if(status == 0)
            {
                System.Windows.Forms.MessageBox.Show("The file has been saved.");
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Error saving file.");
            }

        }

        /// <summary>
        /// Starts or stops continuous recording of flash capture results to a CSV file.
        /// pr_recording and pr_capture_file carry the open file between this toggle and whatever
        /// writes rows while recording.
        /// </summary>
        private void FlashCaptureSaveToFileButton_Click(object sender, EventArgs e)
        {
            bool defaultFilename;
            // Stopping clears the flag, resets the button text and closes the open writer.
            if (pr_recording == true)
            {
                pr_recording = false;
                FlashCaptureSaveToFileButton.Text = "Start Saving To File";
                pr_capture_file.Close();
            }
            else
            {
                // The button text is changed to "Stop" before the file is known to open; the
                // failure paths below set it back to "Start".
                FlashCaptureSaveToFileButton.Text = "Stop Saving To File";
                SaveFileDialog savedlg;
                int i;
                string filename=null;
                string header;

                defaultFilename = FlashCaptureAutoFilenameCB.Checked;
                if (defaultFilename == true)
                {
                    // The automatic location is a Reports folder inside pr_rootSubDir under the
                    // user's Personal (Documents) folder, created if it does not exist.
                    string dirpath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), pr_rootSubDir), "Reports");
                    if (!Directory.Exists(dirpath))
                    {
                        Directory.CreateDirectory(dirpath);
                    }
                    DateTime currentTime = DateTime.Now;
                    string fname = "Flash Capture " + currentTime.ToString("dd-MMM-yyyy HHmmss") + ".csv";
                    filename = Path.Combine(dirpath, fname);
                }
                else
                {
                    savedlg = new SaveFileDialog();
                    savedlg.Filter = "Comma Separated Value File|*.csv";
                    savedlg.Title = "Save File";
                    savedlg.ShowDialog();
                    if (savedlg.FileName != "")
                    {
                        // A cancelled dialog leaves filename null, which sends control to the else
                        // branch below.
                        filename = savedlg.FileName;
                    }
                }

                if (!string.IsNullOrEmpty(filename))
                {
                    // pr_recording is set before the file opens and cleared again if it does not
                    // open. The header is Date-Time followed by each column header, so columns A
                    // and B give "Date-Time,A,B".
                    pr_recording = true;
                    try
                    {
                        pr_capture_file = new StreamWriter(filename);
                        header = "Date-Time";
                        for (i = 0; i < FlashResultsDGV.ColumnCount; i++)
                        {
                            header += "," + FlashResultsDGV.Columns[i].HeaderText;
                        }
                        // The header row is written at once, so even a recording that captures
                        // nothing leaves a file with one line.
                        pr_capture_file.WriteLine(header);
                    }
                    catch (Exception ex)
                    {
                        String err = ex.Message;
                        pr_recording = false;
                        FlashCaptureSaveToFileButton.Text = "Start Saving To File";
                        System.Windows.Forms.MessageBox.Show("Error starting save function.");
                    }
                }
                else
                {
                    // Reached when no file name was chosen; the flag and button are reset and the
                    // same error box is shown as for a failed open.
                    pr_recording = false;
                    FlashCaptureSaveToFileButton.Text = "Start Saving To File";
                    System.Windows.Forms.MessageBox.Show("Error starting save function.");
                }
            }
        }

        /// <summary>
        /// Turns auto range off and lets set_range_based_on_flash_signal pick a range for the
        /// selected device, with background work paused around the call.
        /// </summary>
        private void FlashSetupAutoSetButton_Click(object sender, EventArgs e)
        {
            pr_doBackgroundWorker = false;
            Module1.Sleep(500);
            pr_auto_range = false;
            set_range_based_on_flash_signal();
            pr_doBackgroundWorker = true;
        }


        /// <summary>
        /// Erases log data on every top-level device in the tree, with the same progress bar and
        /// per-device error boxes as the checked-devices erase.
        /// </summary>
        private void allDevicesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            DefaultLabel.Text = "Erasing data from all devices";
            DefaultMessagePanel.Visible = true;
            DefaultProgressBar.Visible = true;
            DefaultProgressBar.Minimum = 1;
            // Math.Max keeps Maximum at least equal to the Minimum of 1 when the tree has no
            // nodes.
            DefaultProgressBar.Maximum = Math.Max(1, DeviceTreeView.Nodes.Count);
            DefaultProgressBar.Value = 1;
            DefaultProgressBar.Step = 1;
            System.Windows.Forms.Application.DoEvents();

            pr_doBackgroundWorker = false;
            Module1.Sleep(500);

            for (int n = 0; n < DeviceTreeView.Nodes.Count; n++)
            {
                string id = DeviceTreeView.Nodes[n].Text;
                if (pr_rtg.eraselogdata(id) != 0)
                    System.Windows.Forms.MessageBox.Show("Error erasing data on: " + id);
                DefaultProgressBar.PerformStep();
                System.Windows.Forms.Application.DoEvents();
                Module1.Sleep(200);
            }
            pr_doBackgroundWorker = true;
            DefaultMessagePanel.Visible = false;
        }

        /// <summary>
        /// Clears the stored ambient level on the selected device; the return value of
        /// clearambientlevel is not checked.
        /// </summary>
        private void selectedDeviceToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            pr_doBackgroundWorker = false;
            Module1.Sleep(500);
            pr_rtg.clearambientlevel(pr_selected_device);
            pr_doBackgroundWorker = true;
        }

        /// <summary>
        /// Clears the ambient level on each checked device, returning early with a message if none
        /// are checked.
        /// </summary>
        private void checkedDevicesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (pr_checked_devices == null)
            {
                System.Windows.Forms.MessageBox.Show("Please check one or more devices in the tree view.");
                return;
            }
            pr_doBackgroundWorker = false;
            Module1.Sleep(500);
            for (int n = 0; n < pr_checked_devices.Length; n++)
            {
                pr_rtg.clearambientlevel(pr_checked_devices[n]);
            }
            pr_doBackgroundWorker = true;
        }

        /// <summary>
        /// Clears the ambient level on every top-level device in the tree, with background work
        /// paused for the whole loop.
        /// </summary>
        private void allDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pr_doBackgroundWorker = false;
            Module1.Sleep(500);
            for (int n = 0; n < DeviceTreeView.Nodes.Count; n++)
            {
                string dev = DeviceTreeView.Nodes[n].Text;
                pr_rtg.clearambientlevel(dev);
            }
            pr_doBackgroundWorker = true;
        }

        /// <summary>
        /// Switches the selected device between 5 V and 0 V bias to match the box. pr_ignore_change
        /// is a one-shot flag: when it is set, the next CheckedChanged event only clears it and
        /// makes no device call.
        /// </summary>
        private void selected_device_5V_bias_CB_CheckedChanged(object sender, EventArgs e)
        {
            // This branch swallows changes the code makes itself, such as the revert below or the
            // sync from the checked-devices bias handler.
            if (pr_ignore_change)
            {
                pr_ignore_change = false;
            }
            else
            {
                pr_doBackgroundWorker = false;
                Module1.Sleep(500);
                double err;
                if (selected_device_5V_bias_CB.Checked == true)
                {
                    err = pr_rtg.set5vbias(pr_selected_device);
                }
                else
                {
                    err = pr_rtg.set0vbias(pr_selected_device);
                }
                pr_doBackgroundWorker = true;
                // On failure the box is flipped back to its previous state. The flag is set first
                // so the resulting CheckedChanged event does not call the device again.
                if (err != 0) 
                {
                    MessageBox.Show("Error setting bias.  \r\nVerify that bias is supported on this device.");
                    pr_ignore_change = true;
                    selected_device_5V_bias_CB.Checked = (selected_device_5V_bias_CB.Checked == true) ? false : true;
                }
            }
        }

        /// <summary>
        /// Sets 5 V or 0 V bias on every checked device according to this box, and moves the
        /// selected-device box to match when the selected device succeeds and its box shows the
        /// other state.
        /// </summary>
        private void checked_devices_5V_bias_CB_CheckedChanged(object sender, EventArgs e)
        {
            if (pr_checked_devices == null)
            {
                System.Windows.Forms.MessageBox.Show("Please check one or more devices in the tree view.");
            }
            else
            {
                pr_doBackgroundWorker = false;
                Module1.Sleep(500);
                int n;
                // In this handler ok starts true and becomes false on any device failure, so the
                // error message below shows when ok is false.
                bool ok = true;
                for (n = 0; n < pr_checked_devices.Length; n++)
                {
                    // The same box state is read on every pass, so all checked devices are sent
                    // the same bias.
                    if (checked_devices_5V_bias_CB.Checked == true)
                    {
                        if (pr_rtg.set5vbias(pr_checked_devices[n]) != 0)
                        {
                            ok = false;
                        }
                        else
                        {
                            if (pr_checked_devices[n] == pr_selected_device && selected_device_5V_bias_CB.Checked == false)
                            {
                                // This syncs the selected-device box without a second device call,
                                // and only when the box flips, so the one-shot flag is consumed.
                                pr_ignore_change = true;
                                selected_device_5V_bias_CB.Checked = true;
                            }
                        }
                    }
                    else
                    {
                        if (pr_rtg.set0vbias(pr_checked_devices[n]) != 0)
                        {
                            ok = false;
                        }
                        else
                        {
                            // The box is changed only when it currently differs, because an
                            // assignment that does not change Checked raises no event and would
                            // leave pr_ignore_change set for a later real click.
                            if (pr_checked_devices[n] == pr_selected_device && selected_device_5V_bias_CB.Checked == true)
                            {
                                pr_ignore_change = true;
                                selected_device_5V_bias_CB.Checked = false;
                            }
                        }
                    }
                }
                pr_doBackgroundWorker = true;
                if (!ok)
                {
                    MessageBox.Show("Error setting bias on one or more units.  \r\nVerify that bias is supported on desired devices.");
                }
            }
        }

        /// <summary>
        /// Stores the current flash setup and range selection through write_software_configuration.
        /// </summary>
        private void saveFlashSetupAndRangeSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            write_software_configuration();
        }

        /// <summary>
        /// Resets the configuration through restore_default_configuration.
        /// </summary>
        private void restoreDefaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            restore_default_configuration();
        }

        /// <summary>
        /// Turns the up-down factor into the multiplier passed to capture_peak. The rising type
        /// (index 0) uses the factor as is, and any other index uses its reciprocal, so a factor of
        /// 4 gives 4 for rising and 0.25 for falling.
        /// </summary>
        private double getpeak_multiplier()
        {
            double result;
            if (getpeak_type_cb.SelectedIndex == 0)     //0=Rising multiplier
            {
                result = (double)(getpeak_factor_ud.Value);
            }
            else      //Falling multiplier
            {
                result = 1 / (double)getpeak_factor_ud.Value;
            }
            return result;
        }

        /// <summary>
        /// Runs a repeating-peak capture on the selected device alone. The device's feedback
        /// resistor is switched to pr_getpeaks_res_num for the capture and restored afterwards, and
        /// a nonzero status is shown as a reason on getpeak_error_label.
        /// </summary>
        private void getpeak_selected_button_Click(object sender, EventArgs e)
        {
            int status;

            pr_doBackgroundWorker = false;
            Module1.Sleep(250);

            // The current resistor number is saved before switching so the restore near the end
            // puts the device back as it was.
            int save_resnum = (int)pr_rtg.getfeedbackresnumber(pr_selected_device);
            pr_rtg.usefeedbackres(pr_selected_device, pr_getpeaks_res_num, false, false, false);


            DefaultLabel.Text = "Capturing flash results and profile...";
            DefaultMessagePanel.Visible = true;
            getpeak_error_label.Visible = false;
            System.Windows.Forms.Application.DoEvents();

            // clear and build a one string array to hold the selected device only
            string[] SingleDevice = { pr_selected_device };
            getpeak peak_capture = new getpeak(pr_rtg, getpeak_chart_1, getpeak_dgv, getpeak_integral_tb, getpeaks_num_peaks_tb, getpeaks_frequency_tb);
            decimal capture_time_ms = getpeak_capture_time_ms_ud.Value;
            decimal capture_count = getpeak_capture_count_ud.Value;
            decimal timeout_secs = getpeak_timeout_secs_ud.Value;
            // The timeout, count and capture time are cast from the decimal up-down values to int,
            // which drops any fractional part.
            status = peak_capture.capture_peak(SingleDevice, getpeak_multiplier(), (int)timeout_secs, (int)capture_count, (int)capture_time_ms);

            getpeak_selected_button.Enabled = true;
            DefaultMessagePanel.Visible = false;

            //Explain why getpeak capture failed
            string errmsg = null;
            // Status 1 means saturation, 2 a timeout whose wording depends on rising or falling
            // type, and 3 a data error; 0 means success and leaves the label hidden.
            if (status == 1)
            {
                errmsg = "Saturation detected";
            }
            else if (status == 2)
            {
                if (getpeak_type_cb.SelectedIndex == 0)
                {
                    errmsg = "Rise Timeout.  Rise multiplier may be too high for range.";
                }
                else
                {
                    errmsg = "Fall Timeout.";
                }
            }
            else if (status == 3)
            {
                errmsg = "Miscellaneous data error";
            }
            if (status != 0)
            {
                getpeak_error_label.Text = errmsg;
                getpeak_error_label.Visible = true;
            }

            // The saved resistor is restored whatever status the capture returned.
            pr_rtg.usefeedbackres(pr_selected_device, save_resnum, false, false, false);

            pr_doBackgroundWorker = true;

        }

        private void getpeak_checked_button_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the repeating-profile grid as CSV in the same two ways as the flash profile save,
        /// after first dropping a trailing empty row.
        /// </summary>
        private void RepeatingProfileSaveToFileButton_Click(object sender, EventArgs e)
        {
            bool dateTimeFilename;
            int status = 0;
            core mycore = new core();
            SaveFileDialog savedlg;
            string filename;

            // remove empty row at the end, while it is still there
            int lastRowIndex = getpeak_dgv.RowCount - 1;
            // If the last row's first cell is null it is treated as the grid's empty row and
            // removed by lowering RowCount by one; a grid of 5 rows whose last row is empty ends
            // with 4.
            if (lastRowIndex >= 0 && getpeak_dgv.Rows[lastRowIndex].Cells[0].Value == null)
                getpeak_dgv.RowCount = lastRowIndex;

            dateTimeFilename = RepeatingProfileAutoFilenameCB.Checked;
            if (dateTimeFilename == true)
            {
                DateTime currentTime = DateTime.Now;
                filename = "Repeating Profile " + currentTime.ToString("dd-MMM-yyyy HHmmss") + ".csv";
                // Same automatic naming as the flash profile save, with "Repeating Profile " as
                // the prefix.
                status = mycore.write_datagridview_to_file(pr_rootSubDir, filename, getpeak_dgv, false);
            }
            else
            {
                savedlg = new SaveFileDialog();
                savedlg.Filter = "Comma Separated Value File|*.csv";
                savedlg.Title = "Save File";
                savedlg.ShowDialog();
                if (savedlg.FileName != "")
                {
                    status = mycore.write_datagridview_to_file(savedlg.FileName, getpeak_dgv, false);
                }
                else return;   // dialog cancelled: nothing saved, nothing to report
            }

            // A zero status is reported as saved; any other value as an error.
            if (status == 0)
            {
                System.Windows.Forms.MessageBox.Show("The file has been saved.");
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Error saving file.");
            }
        }

        /// <summary>
        /// Opens a new help window without blocking; each click creates another instance.
        /// </summary>
        private void FlashHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var helpForm = new Help_Form_1();
            helpForm.Show();
        }
    }
}
