using System;
using System.Drawing;
using System.Windows.Forms;
using Renvaren.Drawing;
using Renvaren.UIElements;
using Renvaren.UIElements.Controls;

namespace UIElementsExample
{
	/// <summary>One window with the library's controls, each hosted in a UIElementControl.</summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(CreateForm());
		}

		internal static Form CreateForm()
		{
			Form form = new Form();
			form.Text = "Renvaren UI elements";
			form.ClientSize = new Size(1220, 380);

			Bitmap dot = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(dot))
				g.FillEllipse(Brushes.SteelBlue, 1, 1, 14, 14);
			UILabel label = new UILabel();
			label.Text = "A label with an image; its long text wraps onto a second line\r\nand ends here.";
			label.Image = dot;
			label.ImageAlignment = Alignment.MiddleLeft;
			label.AutoEllipsis = true;
			Add(form, label, 10, 10, 400, 40);

			UIProgressBar bar = new UIProgressBar();
			bar.Value = 40;
			bar.TextFormat = "{0:P0} done";
			Add(form, bar, 10, 60, 300, 24);

			UISpinButton minus = new UISpinButton();
			minus.AdornmentType = AdornmentType.Minus;
			minus.SpinChanged += delegate(object s, UISpinChangedEventArgs e) { bar.Increment(-e.Increment); };
			Add(form, minus, 320, 60, 40, 24);
			UISpinButton plus = new UISpinButton();
			plus.AdornmentType = AdornmentType.UpArrow;
			plus.SpinChanged += delegate(object s, UISpinChangedEventArgs e) { bar.Increment(e.Increment); };
			Add(form, plus, 370, 60, 40, 24);

			UIButton button = new UIButton();
			button.Text = "Step";
			button.Click += delegate { bar.PerformStep(); label.Text = "Stepped to " + bar.Value; };
			Add(form, button, 10, 100, 90, 28);
			UIButton toggle = new UIButton();
			toggle.Text = "Toggle";
			toggle.AutoCheck = true;
			Add(form, toggle, 110, 100, 90, 28);
			UICheckBox check = new UICheckBox();
			check.Text = "Show text";
			check.Check = true;
			check.Click += delegate { bar.ShowText = check.IsPressed; };
			Add(form, check, 210, 100, 100, 28);

			UIProgressBar marquee = new UIProgressBar();
			marquee.BarStyle = ProgressBarBarStyle.MarqueeBlocks;
			marquee.ShowText = false;
			marquee.StartMarquee();
			Add(form, marquee, 10, 140, 300, 20);
			UIProgressBar blocks = new UIProgressBar();
			blocks.BarStyle = ProgressBarBarStyle.ContinuousBlocks;
			blocks.Orientation = Orientation.Vertical;
			blocks.Value = 70;
			blocks.ShowText = false;
			Add(form, blocks, 320, 100, 24, 120);

			UITextBoxControl box = new UITextBoxControl();
			box.DefaultText = "Type, then Enter";
			box.MaxLength = 30;
			box.Buttons.Add(new UIButton { Text = "x", Size = new Size(20, 20) });
			box.ButtonClick += delegate { box.Text = ""; };
			box.AcceptButton = button;
			box.Bounds = new Rectangle(10, 170, 300, 24);
			UITextBoxControl notes = new UITextBoxControl();
			notes.Multiline = true;
			notes.Text = "A multiline box: its long lines wrap at the right edge, and Enter starts a new line.";
			notes.Bounds = new Rectangle(10, 200, 300, 60);
			button.Click += delegate { if (box.Text != "") label.Text = box.Text; };
			UIAnimatedLabelControl ticker = new UIAnimatedLabelControl();
			ticker.Text = "A long news line that scrolls from right to left through the label, over and over.";
			ticker.AnimationSpeed = 4000;
			ticker.Bounds = new Rectangle(10, 270, 300, 24);
			toggle.Click += delegate { if (!ticker.StopAnimation()) ticker.StartAnimation(); };
			form.Controls.AddRange(new Control[] { box, notes, ticker });
			form.Shown += delegate { ticker.StartAnimation(); };

			string[] items = new string[30];
			for (int i = 0; i < items.Length; i++)
				items[i] = "Item " + (i + 1);
			UIListView list = new UIListView();
			list.StringData = items;
			list.SelectedIndexChanged += delegate { label.Text = "List: " + list.SelectedValue; };
			AddControl(form, new UIListViewControl(list), 430, 10, 130, 150);
			UIColorListControl colors = new UIColorListControl();
			colors.SelectedIndexChanged += delegate { label.Text = "Colour list: " + colors.SelectedColorName; };
			AddControl(form, colors, 570, 10, 320, 150);
			UIColorRollerControl roller = new UIColorRollerControl();
			roller.ShowRollerTitles = true;
			roller.Title = "Colour";
			roller.EnableLoopScroll = true;
			roller.SelectedIndexChanged += delegate { label.Text = "Colour roller: " + roller.SelectedColorName; };
			AddControl(form, roller, 430, 170, 200, 150);
			UIDateTimeRollerControl date = new UIDateTimeRollerControl("dd MMM yyyy HH:mm");
			date.MinuteInterval = 5;
			foreach (UIRoller r in date.Rollers)
				r.SelectedIndexChanged += delegate { label.Text = "Date: " + date.Value.ToString("dd MMM yyyy HH:mm"); };
			AddControl(form, date, 640, 170, 250, 150);

			UIColorPickerControl picker = new UIColorPickerControl();
			picker.Color = Color.RoyalBlue;
			picker.DropDownClosed += delegate { label.Text = "Colour picker: " + picker.ComboBoxElement.Text; };
			AddControl(form, picker, 220, 340, 200, 26);
			UIRollerPickerControl fruit = new UIRollerPickerControl();
			fruit.StringData = new[] { "Apple", "Banana", "Cherry", "Grape", "Lemon", "Orange", "Pear", "Plum" };
			fruit.DropDownClosed += delegate { label.Text = "Roller picker: " + fruit.Text; };
			AddControl(form, fruit, 10, 340, 200, 26);
			UIDateTimePicker datePicker = new UIDateTimePicker();
			datePicker.CustomFormat = "dd MMM yyyy HH:mm";
			datePicker.ValueChanged += delegate { label.Text = "Date picker: " + datePicker.Text; };
			Add(form, datePicker, 430, 340, 250, 26);

			UIOptionViewControl options = new UIOptionViewControl();
			OptionSection general = new OptionSection { Text = "General" };
			general.Items.Add(new OptionLabel(OptionLabelType.Default, "Version", "1.0") { Icon = dot });
			general.Items.Add(new OptionCheckBox { Text = "Notifications", Checked = true });
			general.Items.Add(new OptionSwitchButton { Text = "Dark mode" });
			general.Items.Add(new OptionTextBox { Text = "Anna", DefaultText = "Your name" });
			general.Items.Add(new OptionLabel("A wrapped row grows to fit its text, however long the text becomes.") { WrapText = true, AutoHeight = true });
			OptionPage repeat = new OptionPage(OptionLabelType.Default, "Repeat", "Daily");
			OptionSection every = new OptionSection { Text = "Repeat every" };
			foreach (string s in new[] { "Daily", "Weekly", "Monthly" })
				every.Items.Add(new OptionRadioBox { Text = s, Checked = s == "Daily", ModifyParentsLabel = true, AutoBackOnPrevPage = true });
			repeat.Sections.Add(every);
			OptionSection schedule = new OptionSection { Text = "Schedule" };
			schedule.Items.Add(repeat);
			schedule.Items.Add(new OptionDateTime("Start") { CustomFormat = "dd MMM yyyy HH:mm" });
			options.Sections.Add(general);
			options.Sections.Add(schedule);
			options.ItemChanged += delegate(object s, UIOptionActionEventArgs e) { label.Text = "Option: " + e.Item.Text; };
			AddControl(form, options, 900, 10, 310, 360);
			return form;
		}

		static void Add(Form form, UIControl element, int x, int y, int w, int h)
		{
			AddControl(form, new UIElementControl(element), x, y, w, h);
		}

		static void AddControl(Form form, Control host, int x, int y, int w, int h)
		{
			host.Bounds = new Rectangle(x, y, w, h);
			form.Controls.Add(host);
		}
	}
}
