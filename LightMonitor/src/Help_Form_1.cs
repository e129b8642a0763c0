// The Flash Help window (Help > Flash Help): how the Flash tabs are used. Non-modal.
using System.Drawing;
using System.Windows.Forms;

namespace LightMonitor
{
    /// <summary>
    /// A plain window holding one read-only text box; it keeps no state and reads nothing from
    /// Form1 or the devices.
    /// </summary>
    public class Help_Form_1 : Form
    {
        public Help_Form_1()
        {
            Text = "Flash Help";
            // A fixed client size of 560 by 440 pixels; the docked text box scrolls vertically and
            // wraps long lines to fit it.
            ClientSize = new Size(560, 440);
            // Lines are joined with \r\n because a multiline TextBox breaks lines on that pair.
            // The text describes behaviour of other code, such as getpeak.capture_peak waiting for
            // a rise or fall by the factor before each profile and the CSV saving, so it must
            // change along with that code.
            Controls.Add(new TextBox
            {
                Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, TabStop = false,
                Text = "FLASH SETUP\r\n" +
                    "Flash Capture Trigger: Trigger In starts sampling on the trigger input's signal transition; Trigger Out sends a " +
                    "trigger and samples after the delay; Light Level starts when the reading reaches the Minimum Light Level (a Factor " +
                    "must be selected); Manual starts at once. \"Prelay\" keeps that much signal from before the trigger. The capture " +
                    "gives up after the Trigger Timeout.\r\n" +
                    "Integration Time: how long each flash is sampled, 1 ms to 40 s; make it longer than the flash.\r\n" +
                    "Range and Sensitivity: Auto-Set Fixed Range Selection captures repeated flashes on the Selected Device and " +
                    "picks the fixed Range Selection that holds the peak between 5% and 95% of range. Range Selection (0) " +
                    "auto-ranges the next capture instead.\r\n" +
                    "On-Device Data Capture: only keep samples above the Minimum Light Level during a profile.\r\n\r\n" +
                    "FLASH CAPTURE\r\n" +
                    "Capture Once measures one flash on the Selected Device or on every Checked Device: average, peak, integral, " +
                    "time over 10% of peak and peak percent of range. Start Repeated Capture repeats until stopped. Start Saving To " +
                    "File adds every result to a CSV file (Auto-Filename puts it in the Reports folder).\r\n\r\n" +
                    "FLASH PROFILE\r\n" +
                    "Capture + Profile captures a flash, downloads its samples and charts them against time; the table below the " +
                    "chart holds the data. Save Data To File writes the table as CSV. Data left on a device must be erased (File > " +
                    "Erase Data) before the next profile.\r\n\r\n" +
                    "REPEATING PROFILE\r\n" +
                    "Set the Rise or Fall factor, timeout, count and capture time on Repeating Profile Setup, pick the light level, " +
                    "then Capture + Profile: each count waits for the reading to rise (or fall) by the factor and captures the " +
                    "profile. The integral, number and frequency of the peaks are shown beside the chart."
            });
        }
    }
}
