using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LightMonitor;

// LightMonitor's Form1 started as Program starts it, on simulated meters from a device list written here.
public sealed class LightMonitorFixture : IDisposable
{
    // serial, model, firmware, generation, port, flash, ambient A, flash peak A, flash ms, period ms, factors
    public const string Meters =
        "A1,SIM-1,1.0,1,3,no,2e-6,0,0,0,P=2e6\n" +
        "B2,SIM-2,2.0,2,127.0.0.1:5001,yes,4e-9,1.5e-6,10,250,P=1.2e6;U=3e4\n" +
        "C3,SIM-3,3.0,3,127.0.0.1:5002,yes,2e-11,6e-8,2,100,P=5e8\n" +
        "D4,SIM-3,3.0,3,4,no,5e-8,0,0,0,P=1e6\n";

    public readonly Form1 Form;

    public LightMonitorFixture(string meters = Meters)
    {
        string list = Path.GetTempFileName();
        File.WriteAllText(list, meters);
        Environment.SetEnvironmentVariable("LIGHTMETERS_DEVICES", list);
        Form = new Form1();
        Form.Show();
        Application.DoEvents();
    }

    FieldInfo Field(string field) => typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
    public T Get<T>(string field) => (T)Field(field).GetValue(Form);
    public void Set(string field, object value) => Field(field).SetValue(Form, value);
    public object Call(string method, params object[] args) =>
        typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
    public rtg Rtg => Get<rtg>("pr_rtg");
    public TreeView Tree => Get<TreeView>("DeviceTreeView");
    public DataGridView Grid(string field) => Get<DataGridView>(field);

    // Presses a button (its designer-wired Click, whatever tab it is on) or a menu item.
    public void Click(string field)
    {
        object item = Get<object>(field);
        if (item is ToolStripItem menu) menu.PerformClick();
        else typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { EventArgs.Empty });
    }

    public void Select(string device) => Tree.SelectedNode = Tree.Nodes.Cast<TreeNode>().First(n => n.Text == device);

    public void Check(params string[] devices)
    {
        foreach (TreeNode node in Tree.Nodes) node.Checked = devices.Contains(node.Text);
    }

    // Runs the message loop (and so the live-reading poller) until done or the time is up.
    public bool Pump(Func<bool> done, int ms = 5000)
    {
        for (var end = DateTime.Now.AddMilliseconds(ms); !done() && DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
        return done();
    }

    public void Dispose() => Form.Dispose();
}
