/*
 * Sets up the main window's device state and keeps a live reading on screen. The constructor lists
 * the rtg device names, builds the tree (which picks pr_selected_device), reads that device's
 * factor and bias, applies the built-in defaults, then the saved configuration, and only then
 * starts the worker; each query and setting reads pr_selected_device, so this order matters. The
 * worker thread never calls the devices: it queues poll_devices onto the UI thread, one call at a
 * time. pr_devices_initialized decides whether a changed setting goes on to the devices;
 * set_quietly and show_selected_bias hold one change back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LightMonitor
{
    public partial class Form1 : Form
    {
        private rtg pr_rtg;
        private string[] pr_rtgom_id;
        private string pr_selected_device;
        private string[] pr_checked_devices;
        private volatile bool pr_doBackgroundWorker;
        /// <summary>
        /// 3 makes poll_devices read getcurrent; any other value reads getlightlevel.
        /// </summary>
        private int pr_BackgroundWorkerTask = 3;
        /// <summary>
        /// Digits after the point in the live reading's mantissa, kept to 1..3 by the Decimal
        /// Places setting.
        /// </summary>
        private int pr_sig_figs;
        private bool pr_auto_range;
        private bool pr_recording;
        /// <summary>
        /// Closed on exit only while pr_recording is set.
        /// </summary>
        private StreamWriter pr_capture_file;
        /// <summary>
        /// Set by show_selected_bias just before it changes the bias box by code.
        /// </summary>
        private bool pr_ignore_change;
        /// <summary>
        /// While false, the range, factor and bias controls only show a value; see set_quietly for
        /// holding it false around one change.
        /// </summary>
        private bool pr_devices_initialized;
        private string pr_rootSubDir = "Flash";
        /// <summary>
        /// Feedback resistor number for the Repeating Profile, 1 to 3, changed by
        /// select_getpeak_resistor.
        /// </summary>
        private int pr_getpeaks_res_num = 1;
        /// <summary>
        /// While set, each poll repeats a capture of the selected device; it wins over the
        /// checked-devices flag below.
        /// </summary>
        private bool repeated_selected_device_capture;
        private bool repeated_checked_devices_capture;

        public Form1()
        {
            InitializeComponent();
            // Both result tables keep one fixed row, and the user cannot add rows to any of the
            // three tables.
            FlashResultsDGV.AllowUserToAddRows = false;
            FlashResultsDGV.RowCount = 1;
            FlashProfileDGV.AllowUserToAddRows = false;
            getpeak_dgv.AllowUserToAddRows = false;
            getpeak_dgv.RowCount = 1;

            DefaultMessagePanel.Visible = true;
            pr_rtg = new rtg();
            // The names must be read before the tree is built from them.
            pr_rtgom_id = pr_rtg.refresh_device_names();
            // With first_time, no node comes out checked and node 0 becomes the selected device.
            initialize_device_tree(true);
            restore_default_configuration();
            display_cal_factor_info();
            update_bias_checkbox();
            // False when the tree holds no device, so pr_selected_device is null while the saved
            // setup is read.
            pr_devices_initialized = pr_selected_device != null;
            read_software_configuration();
            // Set in either case once the saved setup has been applied.
            pr_devices_initialized = true;
            DefaultMessagePanel.Visible = false;

            FormClosing += Form1_FormClosing;
            backgroundWorker1.DoWork += backgroundWorker1_DoWork;
            // The worker checks pr_doBackgroundWorker before each poll, so none is queued before
            // the next line runs.
            backgroundWorker1.RunWorkerAsync();
            pr_doBackgroundWorker = true;
        }

        // Asks the UI thread for one live-reading cycle at a time until the form is disposed.
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Holds the last queued poll; a new one is queued only once it has run, so slow device
            // calls never pile up on the UI thread.
            IAsyncResult cycle = null;
            while (!IsDisposed)
            {
                Module1.Sleep(200);
                // BeginInvoke needs a window handle; if the handle goes away between the check and
                // the call, the InvalidOperationException is dropped and the loop goes on until
                // IsDisposed.
                if (pr_doBackgroundWorker && IsHandleCreated && (cycle == null || cycle.IsCompleted))
                    try { cycle = BeginInvoke((MethodInvoker)poll_devices); } catch (InvalidOperationException) { }
            }
        }

        private void poll_devices()
        {
            // A poll queued before closing can still run after Form1_FormClosing clears the flag;
            // this stops it.
            if (!pr_doBackgroundWorker) return;
            if (pr_selected_device != null)
            {
                double value = pr_BackgroundWorkerTask == 3 ? pr_rtg.getcurrent(pr_selected_device) : pr_rtg.getlightlevel(pr_selected_device);
                // With pr_sig_figs 3 the format is 0.000E+00, so 0.0001234 shows as 1.234E-04.
                MainDataDisplayTB.Text = value.ToString("0." + new string('0', pr_sig_figs) + "E+00");
            }
            // Only one repeated capture runs per poll: the selected device's, when both flags are
            // set.
            if (repeated_selected_device_capture) capture_selected_device(false, false, 0);
            else if (repeated_checked_devices_capture && pr_checked_devices != null) capture_checked_devices(false);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cleared first so no further poll reaches the devices while they are reset.
            pr_doBackgroundWorker = false;
            // Calls usefeedbackres with 0 and three false flags for every device in the tree.
            set_all_to_auto_rf();
            if (pr_recording) pr_capture_file?.Close();
        }

        // One top-level node per device; a rebuild keeps the selected and checked positions.
        private void initialize_device_tree(bool first_time)
        {
            // Positions, not names, carry over: if the device list changes order, the check marks
            // and the selection stay on the same row numbers. With 3 nodes and node 1 checked, a
            // rebuild to 2 devices leaves node 1 checked.
            int selected = first_time || DeviceTreeView.SelectedNode == null ? 0 : DeviceTreeView.SelectedNode.Index;
            bool[] was_checked = DeviceTreeView.Nodes.Cast<TreeNode>().Select(node => node.Checked && !first_time).ToArray();
            DeviceTreeView.Nodes.Clear();
            for (int n = 0; n < pr_rtgom_id.Length; n++)
                DeviceTreeView.Nodes.Add(new TreeNode(pr_rtgom_id[n]) { ContextMenuStrip = DeviceTreeContextMenu, Checked = n < was_checked.Length && was_checked[n] });
            // When the old selected row no longer exists, no node is selected and
            // pr_selected_device keeps its old name.
            if (selected < DeviceTreeView.Nodes.Count)
            {
                DeviceTreeView.SelectedNode = DeviceTreeView.Nodes[selected];
                pr_selected_device = DeviceTreeView.SelectedNode.Text;
            }
        }

        private void display_cal_factor_info()
        {
            string id = null, sensitivity = null;
            // A negative factor number shows as 0; set_quietly keeps the up-down's handler from
            // sending it back to the device.
            int factor = pr_rtg.getcalfactornumber(pr_selected_device);
            set_quietly(() => MainFactorSelectUD.Value = Math.Max(0, factor));
            // id and sensitivity stay null unless getcalfactor sets them, and the labels then show
            // empty.
            pr_rtg.getcalfactor(pr_selected_device, ref id, ref sensitivity);
            MainFactorIDLabel.Text = id;
            MainFactorSensitivityLabel.Text = sensitivity;
        }

        private void update_bias_checkbox()
        {
            show_selected_bias(pr_rtg.get5vbias(pr_selected_device));
        }

        // Shows a bias state in the selected device's box without sending it to the device.
        private void show_selected_bias(bool on)
        {
            // CheckedChanged fires only on a real change, so the flag is set only when that
            // handler will run to see it.
            if (selected_device_5V_bias_CB.Checked == on) return;
            pr_ignore_change = true;
            selected_device_5V_bias_CB.Checked = on;
        }

        // Sets a control while the range and factor handlers leave the devices alone.
        private void set_quietly(Action set)
        {
            // The old value is put back rather than true, so a call made during start-up, while
            // the flag is still false, leaves it false.
            bool initialized = pr_devices_initialized;
            pr_devices_initialized = false;
            set();
            pr_devices_initialized = initialized;
        }

        private void set_all_to_auto_rf()
        {
            foreach (TreeNode node in DeviceTreeView.Nodes)
                pr_rtg.usefeedbackres(node.Text, 0, false, false, false);
        }

        private void restore_default_configuration()
        {
            // The same heading,value lines as a saved file, fed through the same parser, so
            // defaults and saved values are clamped alike. The Minimum Light Level default is
            // empty, which only its text box case can take; the numeric cases parse their value.
            foreach (string line in new[] {
                "Selected Device Range Selection,0", "Checked Devices Range Selection,0", "Main Factor Number,0",
                "Selected Device 5V Bias (1=on),0", "Checked Devices 5V Bias (1=on),0",
                "Flash Trigger In (1=true),0", "Flash Trigger In Prelay (ms),0", "Flash Trigger In Edge Type,0",
                "Flash Trigger Out (1=true),0", "Flash Trigger Out Delay (ms),0", "Flash Trigger Out Edge Type,0",
                "Flash Trigger Light Level (1=true),0", "Flash Trigger Light Level Prelay (ms),0", "Flash Trigger Minimum Light Level,",
                "Flash Trigger Manual (1=true),1", "Flash Trigger Timeout (sec),2", "Flash Integration Time,80",
                "Flash Integration Time in Secs (1=true),0", "Flash Integration Time in ms (1=true),1", "Flash Save Only Above Min (1=true),0",
                "Repeated Peak Type Selection,0", "Repeated Peak Factor,5", "Repeated Peak Timeout,5", "Repeated Peak Count,1",
                "Repeated Peak Capture Time (ms),50", "Decimal Places,3" })
                interpret_configuration_line(line);
        }

        // A "heading,value" line as write_software_configuration writes it. Settings reach the selected device
        // only once devices are initialized: the saved setup read at start does when a device is selected, the defaults
        // before it do not. The checked devices' settings never do.
        private void interpret_configuration_line(string line)
        {
            // Only the first comma splits, so "Flash Integration Time,40,000" gives the value
            // "40,000". A line with no comma gives an empty heading, which matches no case and is
            // skipped.
            int comma = line.IndexOf(',');
            string value = line.Substring(comma + 1);
            // Anything but exactly "1" counts as off.
            bool on = value == "1";
            switch (line.Substring(0, Math.Max(comma, 0)))
            {
                case "Selected Device Range Selection":
                    set_index(SelectedDeviceRangeSelectionCB, value);
                    // Read back from the box, so the clamped index decides; index 0 is auto range.
                    pr_auto_range = SelectedDeviceRangeSelectionCB.SelectedIndex == 0;
                    break;
                case "Checked Devices Range Selection": set_quietly(() => set_index(CheckedDevicesRangeSelectionCB, value)); break;
                case "Main Factor Number": set_value(MainFactorSelectUD, value); break;
                case "Selected Device 5V Bias (1=on)":
                    // Once initialized, the change runs the box's CheckedChanged handler; before
                    // that, show_selected_bias marks it to be ignored.
                    if (pr_devices_initialized) selected_device_5V_bias_CB.Checked = on;
                    else show_selected_bias(on);
                    break;
                case "Checked Devices 5V Bias (1=on)":
                    // Unhooked around the change so its handler does not run at all.
                    checked_devices_5V_bias_CB.CheckedChanged -= checked_devices_5V_bias_CB_CheckedChanged;
                    checked_devices_5V_bias_CB.Checked = on;
                    checked_devices_5V_bias_CB.CheckedChanged += checked_devices_5V_bias_CB_CheckedChanged;
                    break;
                case "Flash Trigger In (1=true)": FlashTriggerInButton.Checked = on; break;
                case "Flash Trigger In Prelay (ms)": set_value(FlashTriggerInPrelayUD, value); break;
                case "Flash Trigger In Edge Type": set_index(FlashTriggerInPrelayCB, value); break;
                case "Flash Trigger Out (1=true)": FlashTriggerOutButton.Checked = on; break;
                case "Flash Trigger Out Delay (ms)": set_value(FlashTriggerOutDelayUD, value); break;
                case "Flash Trigger Out Edge Type": set_index(FlashTriggerOutDelayCB, value); break;
                case "Flash Trigger Light Level (1=true)": FlashTriggerLightLevelButton.Checked = on; break;
                case "Flash Trigger Light Level Prelay (ms)": set_value(FlashTriggerLightLevelPrelayUD, value); break;
                case "Flash Trigger Minimum Light Level": FlashTriggerLightLevelTB.Text = value; break;
                case "Flash Trigger Manual (1=true)": FlashTriggerManualButton.Checked = on; break;
                case "Flash Trigger Timeout (sec)": set_value(FlashTriggerTimeoutUD, value); break;
                case "Flash Integration Time": set_value(FlashIntegrationTimeUD, value); break;
                case "Flash Integration Time in Secs (1=true)": FlashIntegrationTimeSecButton.Checked = on; break;
                case "Flash Integration Time in ms (1=true)": FlashIntegrationTimeMSButton.Checked = on; break;
                case "Flash Save Only Above Min (1=true)": FlashSaveOnlyAboveMinCB.Checked = on; break;
                case "Repeated Peak Type Selection": set_index(getpeak_type_cb, value); break;
                case "Repeated Peak Factor": set_value(getpeak_factor_ud, value); break;
                case "Repeated Peak Timeout": set_value(getpeak_timeout_secs_ud, value); break;
                case "Repeated Peak Count": set_value(getpeak_capture_count_ud, value); break;
                case "Repeated Peak Capture Time (ms)": set_value(getpeak_capture_time_ms_ud, value); break;
                // Kept to 1..3: "5" gives 3 and "0" gives 1.
                case "Decimal Places": pr_sig_figs = Math.Max(1, Math.Min(3, number(value))); break;
            }
        }

        // Numbers are written with group separators ("40,000").
        private static int number(string text) => int.Parse(text, NumberStyles.Integer | NumberStyles.AllowThousands);
        /// <summary>
        /// Clamped to the control's range so Value never throws on an out-of-range saved number:
        /// "40,000" into a maximum of 1,000 gives 1,000.
        /// </summary>
        private static void set_value(NumericUpDown ud, string text) => ud.Value = Math.Max(ud.Minimum, Math.Min(ud.Maximum, number(text)));
        /// <summary>
        /// Clamped to -1..last index; -1 clears the selection, and an empty list always gets -1.
        /// </summary>
        private static void set_index(ComboBox cb, string text) => cb.SelectedIndex = Math.Max(-1, Math.Min(cb.Items.Count - 1, number(text)));

        private void getpeak_low_light_button_Click(object sender, EventArgs e) { select_getpeak_resistor(3, getpeak_low_light_button); }
        private void getpeak_med_light_button_Click(object sender, EventArgs e) { select_getpeak_resistor(2, getpeak_med_light_button); }
        private void getpeak_high_light_button_Click(object sender, EventArgs e) { select_getpeak_resistor(1, getpeak_high_light_button); }

        // The Repeating Profile's feedback resistor: 1 (1mA) for high light to 3 (300nA) for low light.
        private void select_getpeak_resistor(int res_num, Button chosen)
        {
            pr_getpeaks_res_num = res_num;
            foreach (Button button in new[] { getpeak_low_light_button, getpeak_med_light_button, getpeak_high_light_button })
            {
                // Only the chosen button drops visual styles so its LightCoral back colour shows;
                // the others go back to the styled look.
                button.BackColor = button == chosen ? Color.LightCoral : SystemColors.Control;
                button.UseVisualStyleBackColor = button != chosen;
            }
        }
    }
}
