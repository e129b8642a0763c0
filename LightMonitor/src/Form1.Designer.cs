namespace LightMonitor
{
	partial class Form1
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Node0");
			System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
			System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
			System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
			System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.DeviceTreeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.DeviceTreeTSMSetFriendlyName = new System.Windows.Forms.ToolStripMenuItem();
			this.DeviceTreeTSMClearFriendlyName = new System.Windows.Forms.ToolStripMenuItem();
			this.FlashProfileDGV = new System.Windows.Forms.DataGridView();
			this.FlashProfileDGVTimeCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashProfileDGVDeviceCol1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.FriendlyNameGB = new System.Windows.Forms.GroupBox();
			this.FriendlyNameCancelButton = new System.Windows.Forms.Button();
			this.FriendlyNameStoreButton = new System.Windows.Forms.Button();
			this.FriendlyNameTB = new System.Windows.Forms.TextBox();
			this.DeviceTreeView = new System.Windows.Forms.TreeView();
			this.DefaultMessagePanel = new System.Windows.Forms.Panel();
			this.DefaultProgressBar = new System.Windows.Forms.ProgressBar();
			this.DefaultLabel = new System.Windows.Forms.Label();
			this.CheckedDevicesGB = new System.Windows.Forms.GroupBox();
			this.checked_devices_5V_bias_CB = new System.Windows.Forms.CheckBox();
			this.CheckedDevicesZeroButton = new System.Windows.Forms.Button();
			this.CheckedDevicesRangeSelectionCB = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.MainTabControl = new System.Windows.Forms.TabControl();
			this.FlashSetupTab = new System.Windows.Forms.TabPage();
			this.FlashDataCaptureOptionsGB = new System.Windows.Forms.GroupBox();
			this.FlashSaveOnlyAboveMinCB = new System.Windows.Forms.CheckBox();
			this.FlashSetupIntTimeGB = new System.Windows.Forms.GroupBox();
			this.FlashIntegrationTimeUD = new System.Windows.Forms.NumericUpDown();
			this.FlashSetupIntUnitsPanel = new System.Windows.Forms.Panel();
			this.FlashIntegrationTimeSecButton = new System.Windows.Forms.RadioButton();
			this.FlashIntegrationTimeMSButton = new System.Windows.Forms.RadioButton();
			this.FlashSetupIntTimeLabel = new System.Windows.Forms.Label();
			this.FlashSignalSensitivityGB = new System.Windows.Forms.GroupBox();
			this.FlashSetupAutoSetButton = new System.Windows.Forms.Button();
			this.FlashSetupTriggerGB = new System.Windows.Forms.GroupBox();
			this.FlashTriggerTimeoutUnitsLabel = new System.Windows.Forms.Label();
			this.FlashTriggerTimeoutUD = new System.Windows.Forms.NumericUpDown();
			this.FlashTriggerTimeoutLabel = new System.Windows.Forms.Label();
			this.FlashTriggerOutDelayCB = new System.Windows.Forms.ComboBox();
			this.FlashTriggerInPrelayCB = new System.Windows.Forms.ComboBox();
			this.FlashLightLevelPrelayUnitsLabel = new System.Windows.Forms.Label();
			this.FlashTriggerInPrelayUnitsLabel = new System.Windows.Forms.Label();
			this.FlashTriggerOutDelayUnitsLabel = new System.Windows.Forms.Label();
			this.FlashTriggerInSignalLabel = new System.Windows.Forms.Label();
			this.FlashTriggerOutSignalLabel = new System.Windows.Forms.Label();
			this.FlashLightLevelPrelayLabel = new System.Windows.Forms.Label();
			this.FlashTriggerInPrelayLabel = new System.Windows.Forms.Label();
			this.FlashTriggerOutDelayLabel = new System.Windows.Forms.Label();
			this.FlashTriggerLightLevelLabel = new System.Windows.Forms.Label();
			this.FlashTriggerLightLevelTB = new System.Windows.Forms.TextBox();
			this.FlashTriggerOutDelayUD = new System.Windows.Forms.NumericUpDown();
			this.FlashTriggerLightLevelPrelayUD = new System.Windows.Forms.NumericUpDown();
			this.FlashTriggerInPrelayUD = new System.Windows.Forms.NumericUpDown();
			this.FlashTriggerManualButton = new System.Windows.Forms.RadioButton();
			this.FlashTriggerLightLevelButton = new System.Windows.Forms.RadioButton();
			this.FlashTriggerOutButton = new System.Windows.Forms.RadioButton();
			this.FlashTriggerInButton = new System.Windows.Forms.RadioButton();
			this.FlashCaptureTab = new System.Windows.Forms.TabPage();
			this.FlashCaptureAutoFilenameCB = new System.Windows.Forms.CheckBox();
			this.FlashCaptureSaveToFileButton = new System.Windows.Forms.Button();
			this.CaptureCheckedDevicesGB = new System.Windows.Forms.GroupBox();
			this.FlashCaptureAllRepeatedButton = new System.Windows.Forms.Button();
			this.FlashCaptureAllButton = new System.Windows.Forms.Button();
			this.CaptureSelectedDeviceGB = new System.Windows.Forms.GroupBox();
			this.FlashCaptureRepeatedButton = new System.Windows.Forms.Button();
			this.FlashCaptureButton = new System.Windows.Forms.Button();
			this.FlashResultsDGV = new System.Windows.Forms.DataGridView();
			this.FlashResultsMeterCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashResultsAverageCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashResultsPeakCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashResultsIntegralCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashResultsTimeOver10Col = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashResultsPeakPercCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashResultsRange = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashResultsSensitivity = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FlashCaptureErrorLabel = new System.Windows.Forms.Label();
			this.FlashProfileTab = new System.Windows.Forms.TabPage();
			this.FlashProfileDataTableNoteLabel = new System.Windows.Forms.Label();
			this.FlashProfileAutoFilenameCB = new System.Windows.Forms.CheckBox();
			this.FlashProfileSaveToFileButton = new System.Windows.Forms.Button();
			this.FlashProfileInfoLabel = new System.Windows.Forms.Label();
			this.FlashProfileErrorLabel = new System.Windows.Forms.Label();
			this.FlashProfileCheckedDevicesGB = new System.Windows.Forms.GroupBox();
			this.CapturePlusProfileCheckedButton = new System.Windows.Forms.Button();
			this.FlashProfileSelectedDeviceGB = new System.Windows.Forms.GroupBox();
			this.CapturePlusProfileSelectedButton = new System.Windows.Forms.Button();
			this.FlashProfileChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
			this.RepeatingProfileSetupTab = new System.Windows.Forms.TabPage();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.getpeak_capture_time_ms_ud = new System.Windows.Forms.NumericUpDown();
			this.getpeak_capture_count_ud = new System.Windows.Forms.NumericUpDown();
			this.getpeak_timeout_secs_ud = new System.Windows.Forms.NumericUpDown();
			this.getpeak_factor_ud = new System.Windows.Forms.NumericUpDown();
			this.getpeak_type_cb = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.RepeatingProfileTab = new System.Windows.Forms.TabPage();
			this.getpeak_low_light_button = new System.Windows.Forms.Button();
			this.getpeak_med_light_button = new System.Windows.Forms.Button();
			this.getpeak_high_light_button = new System.Windows.Forms.Button();
			this.getpeaks_frequency_tb = new System.Windows.Forms.TextBox();
			this.getpeaks_frequency_label = new System.Windows.Forms.Label();
			this.getpeaks_num_peaks_tb = new System.Windows.Forms.TextBox();
			this.getpeak_num_peaks_label = new System.Windows.Forms.Label();
			this.getpeak_integral_tb = new System.Windows.Forms.TextBox();
			this.getpeak_integral_label = new System.Windows.Forms.Label();
			this.getpeak_dgv = new System.Windows.Forms.DataGridView();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.label7 = new System.Windows.Forms.Label();
			this.RepeatingProfileAutoFilenameCB = new System.Windows.Forms.CheckBox();
			this.RepeatingProfileSaveToFileButton = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.getpeak_selected_button = new System.Windows.Forms.Button();
			this.getpeak_error_label = new System.Windows.Forms.Label();
			this.getpeak_chart_1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
			this.SelectedDeviceGB = new System.Windows.Forms.GroupBox();
			this.selected_device_5V_bias_CB = new System.Windows.Forms.CheckBox();
			this.SelectedDeviceRangeSelectionCB = new System.Windows.Forms.ComboBox();
			this.MainFactorSelectUD = new System.Windows.Forms.NumericUpDown();
			this.MainFactorSensitivityLabel = new System.Windows.Forms.Label();
			this.MainFactorIDLabel = new System.Windows.Forms.Label();
			this.MainFactorSelectLabel = new System.Windows.Forms.Label();
			this.MainDataDisplayButton = new System.Windows.Forms.Button();
			this.MainLessSigFigButton = new System.Windows.Forms.Button();
			this.MainMoreSigFigButton = new System.Windows.Forms.Button();
			this.MainRangeSelectionLabel = new System.Windows.Forms.Label();
			this.MainZeroButton = new System.Windows.Forms.Button();
			this.MainDataDisplayLabel = new System.Windows.Forms.Label();
			this.MainDataDisplayTB = new System.Windows.Forms.TextBox();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearAllZeroLevelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectedDeviceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.checkedDevicesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.allDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.eraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectedDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkedDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allDevicesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.saveFlashSetupAndRangeSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.restoreDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.HelpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.FlashHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DeviceTreeContextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FlashProfileDGV)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.FriendlyNameGB.SuspendLayout();
			this.DefaultMessagePanel.SuspendLayout();
			this.CheckedDevicesGB.SuspendLayout();
			this.MainTabControl.SuspendLayout();
			this.FlashSetupTab.SuspendLayout();
			this.FlashDataCaptureOptionsGB.SuspendLayout();
			this.FlashSetupIntTimeGB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FlashIntegrationTimeUD)).BeginInit();
			this.FlashSetupIntUnitsPanel.SuspendLayout();
			this.FlashSignalSensitivityGB.SuspendLayout();
			this.FlashSetupTriggerGB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FlashTriggerTimeoutUD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FlashTriggerOutDelayUD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FlashTriggerLightLevelPrelayUD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FlashTriggerInPrelayUD)).BeginInit();
			this.FlashCaptureTab.SuspendLayout();
			this.CaptureCheckedDevicesGB.SuspendLayout();
			this.CaptureSelectedDeviceGB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FlashResultsDGV)).BeginInit();
			this.FlashProfileTab.SuspendLayout();
			this.FlashProfileCheckedDevicesGB.SuspendLayout();
			this.FlashProfileSelectedDeviceGB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FlashProfileChart)).BeginInit();
			this.RepeatingProfileSetupTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_capture_time_ms_ud)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_capture_count_ud)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_timeout_secs_ud)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_factor_ud)).BeginInit();
			this.RepeatingProfileTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_dgv)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_chart_1)).BeginInit();
			this.SelectedDeviceGB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainFactorSelectUD)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// DeviceTreeContextMenu
			// 
			this.DeviceTreeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DeviceTreeTSMSetFriendlyName,
            this.DeviceTreeTSMClearFriendlyName});
			this.DeviceTreeContextMenu.Name = "DeviceTreeContextMenu";
			this.DeviceTreeContextMenu.Size = new System.Drawing.Size(182, 48);
			// 
			// DeviceTreeTSMSetFriendlyName
			// 
			this.DeviceTreeTSMSetFriendlyName.Name = "DeviceTreeTSMSetFriendlyName";
			this.DeviceTreeTSMSetFriendlyName.Size = new System.Drawing.Size(181, 22);
			this.DeviceTreeTSMSetFriendlyName.Text = "Set Friendly Name";
			this.DeviceTreeTSMSetFriendlyName.Click += new System.EventHandler(this.DeviceTreeTSMSetFriendlyName_Click);
			// 
			// DeviceTreeTSMClearFriendlyName
			// 
			this.DeviceTreeTSMClearFriendlyName.Name = "DeviceTreeTSMClearFriendlyName";
			this.DeviceTreeTSMClearFriendlyName.Size = new System.Drawing.Size(181, 22);
			this.DeviceTreeTSMClearFriendlyName.Text = "Clear Friendly Name";
			this.DeviceTreeTSMClearFriendlyName.Click += new System.EventHandler(this.DeviceTreeTSMClearFriendlyName_Click);
			// 
			// FlashProfileDGV
			// 
			this.FlashProfileDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.FlashProfileDGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FlashProfileDGVTimeCol,
            this.FlashProfileDGVDeviceCol1});
			this.FlashProfileDGV.Location = new System.Drawing.Point(6, 458);
			this.FlashProfileDGV.Name = "FlashProfileDGV";
			this.FlashProfileDGV.Size = new System.Drawing.Size(664, 150);
			this.FlashProfileDGV.TabIndex = 17;
			// 
			// FlashProfileDGVTimeCol
			// 
			this.FlashProfileDGVTimeCol.HeaderText = "Time (secs)";
			this.FlashProfileDGVTimeCol.Name = "FlashProfileDGVTimeCol";
			this.FlashProfileDGVTimeCol.ReadOnly = true;
			// 
			// FlashProfileDGVDeviceCol1
			// 
			this.FlashProfileDGVDeviceCol1.HeaderText = "Device 1";
			this.FlashProfileDGVDeviceCol1.Name = "FlashProfileDGVDeviceCol1";
			this.FlashProfileDGVDeviceCol1.ReadOnly = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.Location = new System.Drawing.Point(0, 25);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.FriendlyNameGB);
			this.splitContainer1.Panel1.Controls.Add(this.DeviceTreeView);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.DefaultMessagePanel);
			this.splitContainer1.Panel2.Controls.Add(this.CheckedDevicesGB);
			this.splitContainer1.Panel2.Controls.Add(this.MainTabControl);
			this.splitContainer1.Panel2.Controls.Add(this.SelectedDeviceGB);
			this.splitContainer1.Size = new System.Drawing.Size(934, 592);
			this.splitContainer1.SplitterDistance = 202;
			this.splitContainer1.TabIndex = 0;
			// 
			// FriendlyNameGB
			// 
			this.FriendlyNameGB.Controls.Add(this.FriendlyNameCancelButton);
			this.FriendlyNameGB.Controls.Add(this.FriendlyNameStoreButton);
			this.FriendlyNameGB.Controls.Add(this.FriendlyNameTB);
			this.FriendlyNameGB.Location = new System.Drawing.Point(15, 172);
			this.FriendlyNameGB.Name = "FriendlyNameGB";
			this.FriendlyNameGB.Size = new System.Drawing.Size(162, 81);
			this.FriendlyNameGB.TabIndex = 1;
			this.FriendlyNameGB.TabStop = false;
			this.FriendlyNameGB.Text = "Insert Friendly Name";
			this.FriendlyNameGB.Visible = false;
			// 
			// FriendlyNameCancelButton
			// 
			this.FriendlyNameCancelButton.Location = new System.Drawing.Point(87, 52);
			this.FriendlyNameCancelButton.Name = "FriendlyNameCancelButton";
			this.FriendlyNameCancelButton.Size = new System.Drawing.Size(65, 23);
			this.FriendlyNameCancelButton.TabIndex = 2;
			this.FriendlyNameCancelButton.Text = "Cancel";
			this.FriendlyNameCancelButton.UseVisualStyleBackColor = true;
			this.FriendlyNameCancelButton.Click += new System.EventHandler(this.FriendlyNameCancelButton_Click);
			// 
			// FriendlyNameStoreButton
			// 
			this.FriendlyNameStoreButton.Location = new System.Drawing.Point(21, 52);
			this.FriendlyNameStoreButton.Name = "FriendlyNameStoreButton";
			this.FriendlyNameStoreButton.Size = new System.Drawing.Size(60, 23);
			this.FriendlyNameStoreButton.TabIndex = 1;
			this.FriendlyNameStoreButton.Text = "Store";
			this.FriendlyNameStoreButton.UseVisualStyleBackColor = true;
			this.FriendlyNameStoreButton.Click += new System.EventHandler(this.FriendlyNameStoreButton_Click);
			// 
			// FriendlyNameTB
			// 
			this.FriendlyNameTB.Location = new System.Drawing.Point(9, 19);
			this.FriendlyNameTB.Name = "FriendlyNameTB";
			this.FriendlyNameTB.Size = new System.Drawing.Size(143, 20);
			this.FriendlyNameTB.TabIndex = 0;
			// 
			// DeviceTreeView
			// 
			this.DeviceTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.DeviceTreeView.CheckBoxes = true;
			this.DeviceTreeView.FullRowSelect = true;
			this.DeviceTreeView.HideSelection = false;
			this.DeviceTreeView.Location = new System.Drawing.Point(3, 0);
			this.DeviceTreeView.Name = "DeviceTreeView";
			treeNode1.ContextMenuStrip = this.DeviceTreeContextMenu;
			treeNode1.Name = "Node0";
			treeNode1.Text = "Node0";
			this.DeviceTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
			this.DeviceTreeView.Size = new System.Drawing.Size(204, 589);
			this.DeviceTreeView.TabIndex = 0;
			this.DeviceTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.DeviceTreeView_AfterCheck);
			this.DeviceTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.DeviceTreeView_AfterSelect);
			// 
			// DefaultMessagePanel
			// 
			this.DefaultMessagePanel.BackColor = System.Drawing.Color.LightGray;
			this.DefaultMessagePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.DefaultMessagePanel.Controls.Add(this.DefaultProgressBar);
			this.DefaultMessagePanel.Controls.Add(this.DefaultLabel);
			this.DefaultMessagePanel.Location = new System.Drawing.Point(0, 0);
			this.DefaultMessagePanel.Name = "DefaultMessagePanel";
			this.DefaultMessagePanel.Size = new System.Drawing.Size(565, 65);
			this.DefaultMessagePanel.TabIndex = 4;
			this.DefaultMessagePanel.Visible = false;
			// 
			// DefaultProgressBar
			// 
			this.DefaultProgressBar.Location = new System.Drawing.Point(13, 35);
			this.DefaultProgressBar.Name = "DefaultProgressBar";
			this.DefaultProgressBar.Size = new System.Drawing.Size(540, 23);
			this.DefaultProgressBar.TabIndex = 1;
			this.DefaultProgressBar.Visible = false;
			// 
			// DefaultLabel
			// 
			this.DefaultLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.DefaultLabel.Location = new System.Drawing.Point(3, 11);
			this.DefaultLabel.Name = "DefaultLabel";
			this.DefaultLabel.Size = new System.Drawing.Size(559, 20);
			this.DefaultLabel.TabIndex = 0;
			this.DefaultLabel.Text = "Locating and Initializing Devices...";
			this.DefaultLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CheckedDevicesGB
			// 
			this.CheckedDevicesGB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.CheckedDevicesGB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.CheckedDevicesGB.Controls.Add(this.checked_devices_5V_bias_CB);
			this.CheckedDevicesGB.Controls.Add(this.CheckedDevicesZeroButton);
			this.CheckedDevicesGB.Controls.Add(this.CheckedDevicesRangeSelectionCB);
			this.CheckedDevicesGB.Controls.Add(this.label1);
			this.CheckedDevicesGB.Location = new System.Drawing.Point(553, 0);
			this.CheckedDevicesGB.Name = "CheckedDevicesGB";
			this.CheckedDevicesGB.Size = new System.Drawing.Size(175, 123);
			this.CheckedDevicesGB.TabIndex = 13;
			this.CheckedDevicesGB.TabStop = false;
			this.CheckedDevicesGB.Text = "All Checked Devices";
			// 
			// checked_devices_5V_bias_CB
			// 
			this.checked_devices_5V_bias_CB.AutoSize = true;
			this.checked_devices_5V_bias_CB.Location = new System.Drawing.Point(98, 24);
			this.checked_devices_5V_bias_CB.Name = "checked_devices_5V_bias_CB";
			this.checked_devices_5V_bias_CB.Size = new System.Drawing.Size(62, 17);
			this.checked_devices_5V_bias_CB.TabIndex = 5;
			this.checked_devices_5V_bias_CB.Text = "5V Bias";
			this.checked_devices_5V_bias_CB.UseVisualStyleBackColor = true;
			this.checked_devices_5V_bias_CB.CheckedChanged += new System.EventHandler(this.checked_devices_5V_bias_CB_CheckedChanged);
			// 
			// CheckedDevicesZeroButton
			// 
			this.CheckedDevicesZeroButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.CheckedDevicesZeroButton.Location = new System.Drawing.Point(10, 19);
			this.CheckedDevicesZeroButton.Name = "CheckedDevicesZeroButton";
			this.CheckedDevicesZeroButton.Size = new System.Drawing.Size(82, 53);
			this.CheckedDevicesZeroButton.TabIndex = 2;
			this.CheckedDevicesZeroButton.Text = "Zero\r";
			this.CheckedDevicesZeroButton.UseVisualStyleBackColor = true;
			this.CheckedDevicesZeroButton.Click += new System.EventHandler(this.MainZeroAllButton_Click);
			// 
			// CheckedDevicesRangeSelectionCB
			// 
			this.CheckedDevicesRangeSelectionCB.FormattingEnabled = true;
			this.CheckedDevicesRangeSelectionCB.Items.AddRange(new object[] {
            "(0) Auto-Range Next",
            "(1) 1mA, Low Sensitivity",
            "(2) 1mA, Med Sensitivity",
            "(3) 1mA, High Sensitivity",
            "(4) 3uA, Low Sensitivity",
            "(5) 3uA, Med Sensitivity",
            "(6) 3uA, High Sensitivity",
            "(7) 300nA, Low Sensitivity",
            "(8) 300nA, Med Sensitivity",
            "(9) 300nA, High Sensitivity",
            "(10) 100pA, Low Sensitivity",
            "(11) 100pA, Med Sensitivity",
            "(12) 100pA, High Sensitivity"});
			this.CheckedDevicesRangeSelectionCB.Location = new System.Drawing.Point(6, 94);
			this.CheckedDevicesRangeSelectionCB.Name = "CheckedDevicesRangeSelectionCB";
			this.CheckedDevicesRangeSelectionCB.Size = new System.Drawing.Size(155, 21);
			this.CheckedDevicesRangeSelectionCB.TabIndex = 3;
			this.CheckedDevicesRangeSelectionCB.SelectedIndexChanged += new System.EventHandler(this.CheckedDevicesRangeSelectionCB_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(7, 75);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(154, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "Range Selection";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MainTabControl
			// 
			this.MainTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.MainTabControl.Controls.Add(this.FlashSetupTab);
			this.MainTabControl.Controls.Add(this.FlashCaptureTab);
			this.MainTabControl.Controls.Add(this.FlashProfileTab);
			this.MainTabControl.Controls.Add(this.RepeatingProfileSetupTab);
			this.MainTabControl.Controls.Add(this.RepeatingProfileTab);
			this.MainTabControl.Location = new System.Drawing.Point(3, 121);
			this.MainTabControl.Name = "MainTabControl";
			this.MainTabControl.SelectedIndex = 0;
			this.MainTabControl.Size = new System.Drawing.Size(719, 468);
			this.MainTabControl.TabIndex = 0;
			// 
			// FlashSetupTab
			// 
			this.FlashSetupTab.AutoScroll = true;
			this.FlashSetupTab.Controls.Add(this.FlashDataCaptureOptionsGB);
			this.FlashSetupTab.Controls.Add(this.FlashSetupIntTimeGB);
			this.FlashSetupTab.Controls.Add(this.FlashSignalSensitivityGB);
			this.FlashSetupTab.Controls.Add(this.FlashSetupTriggerGB);
			this.FlashSetupTab.Location = new System.Drawing.Point(4, 22);
			this.FlashSetupTab.Name = "FlashSetupTab";
			this.FlashSetupTab.Padding = new System.Windows.Forms.Padding(3);
			this.FlashSetupTab.Size = new System.Drawing.Size(711, 442);
			this.FlashSetupTab.TabIndex = 1;
			this.FlashSetupTab.Text = "Flash Setup";
			this.FlashSetupTab.UseVisualStyleBackColor = true;
			// 
			// FlashDataCaptureOptionsGB
			// 
			this.FlashDataCaptureOptionsGB.Controls.Add(this.FlashSaveOnlyAboveMinCB);
			this.FlashDataCaptureOptionsGB.Location = new System.Drawing.Point(457, 265);
			this.FlashDataCaptureOptionsGB.Name = "FlashDataCaptureOptionsGB";
			this.FlashDataCaptureOptionsGB.Size = new System.Drawing.Size(235, 69);
			this.FlashDataCaptureOptionsGB.TabIndex = 16;
			this.FlashDataCaptureOptionsGB.TabStop = false;
			this.FlashDataCaptureOptionsGB.Text = "On-Device Data Capture During Profile";
			// 
			// FlashSaveOnlyAboveMinCB
			// 
			this.FlashSaveOnlyAboveMinCB.AutoSize = true;
			this.FlashSaveOnlyAboveMinCB.Location = new System.Drawing.Point(16, 35);
			this.FlashSaveOnlyAboveMinCB.Name = "FlashSaveOnlyAboveMinCB";
			this.FlashSaveOnlyAboveMinCB.Size = new System.Drawing.Size(208, 17);
			this.FlashSaveOnlyAboveMinCB.TabIndex = 15;
			this.FlashSaveOnlyAboveMinCB.Text = "Only Save Above Minimum Light Level";
			this.FlashSaveOnlyAboveMinCB.UseVisualStyleBackColor = true;
			// 
			// FlashSetupIntTimeGB
			// 
			this.FlashSetupIntTimeGB.Controls.Add(this.FlashIntegrationTimeUD);
			this.FlashSetupIntTimeGB.Controls.Add(this.FlashSetupIntUnitsPanel);
			this.FlashSetupIntTimeGB.Controls.Add(this.FlashSetupIntTimeLabel);
			this.FlashSetupIntTimeGB.Location = new System.Drawing.Point(457, 19);
			this.FlashSetupIntTimeGB.Name = "FlashSetupIntTimeGB";
			this.FlashSetupIntTimeGB.Size = new System.Drawing.Size(235, 101);
			this.FlashSetupIntTimeGB.TabIndex = 7;
			this.FlashSetupIntTimeGB.TabStop = false;
			this.FlashSetupIntTimeGB.Text = "Integration Time";
			// 
			// FlashIntegrationTimeUD
			// 
			this.FlashIntegrationTimeUD.Location = new System.Drawing.Point(116, 22);
			this.FlashIntegrationTimeUD.Maximum = new decimal(new int[] {
            40000,
            0,
            0,
            0});
			this.FlashIntegrationTimeUD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.FlashIntegrationTimeUD.Name = "FlashIntegrationTimeUD";
			this.FlashIntegrationTimeUD.Size = new System.Drawing.Size(60, 20);
			this.FlashIntegrationTimeUD.TabIndex = 6;
			this.FlashIntegrationTimeUD.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
			// 
			// FlashSetupIntUnitsPanel
			// 
			this.FlashSetupIntUnitsPanel.Controls.Add(this.FlashIntegrationTimeSecButton);
			this.FlashSetupIntUnitsPanel.Controls.Add(this.FlashIntegrationTimeMSButton);
			this.FlashSetupIntUnitsPanel.Location = new System.Drawing.Point(26, 48);
			this.FlashSetupIntUnitsPanel.Name = "FlashSetupIntUnitsPanel";
			this.FlashSetupIntUnitsPanel.Size = new System.Drawing.Size(169, 41);
			this.FlashSetupIntUnitsPanel.TabIndex = 0;
			// 
			// FlashIntegrationTimeSecButton
			// 
			this.FlashIntegrationTimeSecButton.AutoSize = true;
			this.FlashIntegrationTimeSecButton.Location = new System.Drawing.Point(90, 12);
			this.FlashIntegrationTimeSecButton.Name = "FlashIntegrationTimeSecButton";
			this.FlashIntegrationTimeSecButton.Size = new System.Drawing.Size(67, 17);
			this.FlashIntegrationTimeSecButton.TabIndex = 1;
			this.FlashIntegrationTimeSecButton.Text = "Seconds";
			this.FlashIntegrationTimeSecButton.UseVisualStyleBackColor = true;
			// 
			// FlashIntegrationTimeMSButton
			// 
			this.FlashIntegrationTimeMSButton.AutoSize = true;
			this.FlashIntegrationTimeMSButton.Checked = true;
			this.FlashIntegrationTimeMSButton.Location = new System.Drawing.Point(11, 12);
			this.FlashIntegrationTimeMSButton.Name = "FlashIntegrationTimeMSButton";
			this.FlashIntegrationTimeMSButton.Size = new System.Drawing.Size(82, 17);
			this.FlashIntegrationTimeMSButton.TabIndex = 0;
			this.FlashIntegrationTimeMSButton.TabStop = true;
			this.FlashIntegrationTimeMSButton.Text = "Milliseconds";
			this.FlashIntegrationTimeMSButton.UseVisualStyleBackColor = true;
			// 
			// FlashSetupIntTimeLabel
			// 
			this.FlashSetupIntTimeLabel.AutoSize = true;
			this.FlashSetupIntTimeLabel.Location = new System.Drawing.Point(23, 27);
			this.FlashSetupIntTimeLabel.Name = "FlashSetupIntTimeLabel";
			this.FlashSetupIntTimeLabel.Size = new System.Drawing.Size(83, 13);
			this.FlashSetupIntTimeLabel.TabIndex = 4;
			this.FlashSetupIntTimeLabel.Text = "Integration Time";
			// 
			// FlashSignalSensitivityGB
			// 
			this.FlashSignalSensitivityGB.Controls.Add(this.FlashSetupAutoSetButton);
			this.FlashSignalSensitivityGB.Location = new System.Drawing.Point(457, 146);
			this.FlashSignalSensitivityGB.Name = "FlashSignalSensitivityGB";
			this.FlashSignalSensitivityGB.Size = new System.Drawing.Size(235, 99);
			this.FlashSignalSensitivityGB.TabIndex = 3;
			this.FlashSignalSensitivityGB.TabStop = false;
			this.FlashSignalSensitivityGB.Text = "Range and Sensitivity Settings";
			// 
			// FlashSetupAutoSetButton
			// 
			this.FlashSetupAutoSetButton.Location = new System.Drawing.Point(16, 29);
			this.FlashSetupAutoSetButton.Name = "FlashSetupAutoSetButton";
			this.FlashSetupAutoSetButton.Size = new System.Drawing.Size(202, 46);
			this.FlashSetupAutoSetButton.TabIndex = 4;
			this.FlashSetupAutoSetButton.Text = "Auto-Set Fixed Range Selection\r\n(based on Selected Device)";
			this.FlashSetupAutoSetButton.UseVisualStyleBackColor = true;
			this.FlashSetupAutoSetButton.Click += new System.EventHandler(this.FlashSetupAutoSetButton_Click);
			// 
			// FlashSetupTriggerGB
			// 
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerTimeoutUnitsLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerTimeoutUD);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerTimeoutLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerOutDelayCB);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerInPrelayCB);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashLightLevelPrelayUnitsLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerInPrelayUnitsLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerOutDelayUnitsLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerInSignalLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerOutSignalLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashLightLevelPrelayLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerInPrelayLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerOutDelayLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerLightLevelLabel);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerLightLevelTB);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerOutDelayUD);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerLightLevelPrelayUD);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerInPrelayUD);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerManualButton);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerLightLevelButton);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerOutButton);
			this.FlashSetupTriggerGB.Controls.Add(this.FlashTriggerInButton);
			this.FlashSetupTriggerGB.Location = new System.Drawing.Point(18, 19);
			this.FlashSetupTriggerGB.Name = "FlashSetupTriggerGB";
			this.FlashSetupTriggerGB.Size = new System.Drawing.Size(433, 317);
			this.FlashSetupTriggerGB.TabIndex = 2;
			this.FlashSetupTriggerGB.TabStop = false;
			this.FlashSetupTriggerGB.Text = "Flash Capture Trigger";
			// 
			// FlashTriggerTimeoutUnitsLabel
			// 
			this.FlashTriggerTimeoutUnitsLabel.AutoSize = true;
			this.FlashTriggerTimeoutUnitsLabel.Location = new System.Drawing.Point(173, 290);
			this.FlashTriggerTimeoutUnitsLabel.Name = "FlashTriggerTimeoutUnitsLabel";
			this.FlashTriggerTimeoutUnitsLabel.Size = new System.Drawing.Size(29, 13);
			this.FlashTriggerTimeoutUnitsLabel.TabIndex = 17;
			this.FlashTriggerTimeoutUnitsLabel.Text = "secs";
			// 
			// FlashTriggerTimeoutUD
			// 
			this.FlashTriggerTimeoutUD.Location = new System.Drawing.Point(103, 286);
			this.FlashTriggerTimeoutUD.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.FlashTriggerTimeoutUD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.FlashTriggerTimeoutUD.Name = "FlashTriggerTimeoutUD";
			this.FlashTriggerTimeoutUD.Size = new System.Drawing.Size(64, 20);
			this.FlashTriggerTimeoutUD.TabIndex = 16;
			this.FlashTriggerTimeoutUD.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			// 
			// FlashTriggerTimeoutLabel
			// 
			this.FlashTriggerTimeoutLabel.AutoSize = true;
			this.FlashTriggerTimeoutLabel.Location = new System.Drawing.Point(6, 290);
			this.FlashTriggerTimeoutLabel.Name = "FlashTriggerTimeoutLabel";
			this.FlashTriggerTimeoutLabel.Size = new System.Drawing.Size(81, 13);
			this.FlashTriggerTimeoutLabel.TabIndex = 15;
			this.FlashTriggerTimeoutLabel.Text = "Trigger Timeout";
			// 
			// FlashTriggerOutDelayCB
			// 
			this.FlashTriggerOutDelayCB.FormattingEnabled = true;
			this.FlashTriggerOutDelayCB.Items.AddRange(new object[] {
            "High-to-Low",
            "Low-to-High"});
			this.FlashTriggerOutDelayCB.Location = new System.Drawing.Point(244, 148);
			this.FlashTriggerOutDelayCB.Name = "FlashTriggerOutDelayCB";
			this.FlashTriggerOutDelayCB.Size = new System.Drawing.Size(96, 21);
			this.FlashTriggerOutDelayCB.TabIndex = 14;
			// 
			// FlashTriggerInPrelayCB
			// 
			this.FlashTriggerInPrelayCB.FormattingEnabled = true;
			this.FlashTriggerInPrelayCB.Items.AddRange(new object[] {
            "Low-to-High",
            "High-to-Low"});
			this.FlashTriggerInPrelayCB.Location = new System.Drawing.Point(244, 73);
			this.FlashTriggerInPrelayCB.Name = "FlashTriggerInPrelayCB";
			this.FlashTriggerInPrelayCB.Size = new System.Drawing.Size(96, 21);
			this.FlashTriggerInPrelayCB.TabIndex = 13;
			// 
			// FlashLightLevelPrelayUnitsLabel
			// 
			this.FlashLightLevelPrelayUnitsLabel.AutoSize = true;
			this.FlashLightLevelPrelayUnitsLabel.Location = new System.Drawing.Point(344, 199);
			this.FlashLightLevelPrelayUnitsLabel.Name = "FlashLightLevelPrelayUnitsLabel";
			this.FlashLightLevelPrelayUnitsLabel.Size = new System.Drawing.Size(20, 13);
			this.FlashLightLevelPrelayUnitsLabel.TabIndex = 12;
			this.FlashLightLevelPrelayUnitsLabel.Text = "ms";
			// 
			// FlashTriggerInPrelayUnitsLabel
			// 
			this.FlashTriggerInPrelayUnitsLabel.AutoSize = true;
			this.FlashTriggerInPrelayUnitsLabel.Location = new System.Drawing.Point(346, 54);
			this.FlashTriggerInPrelayUnitsLabel.Name = "FlashTriggerInPrelayUnitsLabel";
			this.FlashTriggerInPrelayUnitsLabel.Size = new System.Drawing.Size(20, 13);
			this.FlashTriggerInPrelayUnitsLabel.TabIndex = 12;
			this.FlashTriggerInPrelayUnitsLabel.Text = "ms";
			// 
			// FlashTriggerOutDelayUnitsLabel
			// 
			this.FlashTriggerOutDelayUnitsLabel.AutoSize = true;
			this.FlashTriggerOutDelayUnitsLabel.Location = new System.Drawing.Point(344, 129);
			this.FlashTriggerOutDelayUnitsLabel.Name = "FlashTriggerOutDelayUnitsLabel";
			this.FlashTriggerOutDelayUnitsLabel.Size = new System.Drawing.Size(20, 13);
			this.FlashTriggerOutDelayUnitsLabel.TabIndex = 12;
			this.FlashTriggerOutDelayUnitsLabel.Text = "ms";
			// 
			// FlashTriggerInSignalLabel
			// 
			this.FlashTriggerInSignalLabel.AutoSize = true;
			this.FlashTriggerInSignalLabel.Location = new System.Drawing.Point(36, 76);
			this.FlashTriggerInSignalLabel.Name = "FlashTriggerInSignalLabel";
			this.FlashTriggerInSignalLabel.Size = new System.Drawing.Size(85, 13);
			this.FlashTriggerInSignalLabel.TabIndex = 11;
			this.FlashTriggerInSignalLabel.Text = "Signal Transition";
			// 
			// FlashTriggerOutSignalLabel
			// 
			this.FlashTriggerOutSignalLabel.AutoSize = true;
			this.FlashTriggerOutSignalLabel.Location = new System.Drawing.Point(36, 151);
			this.FlashTriggerOutSignalLabel.Name = "FlashTriggerOutSignalLabel";
			this.FlashTriggerOutSignalLabel.Size = new System.Drawing.Size(85, 13);
			this.FlashTriggerOutSignalLabel.TabIndex = 9;
			this.FlashTriggerOutSignalLabel.Text = "Signal Transition";
			// 
			// FlashLightLevelPrelayLabel
			// 
			this.FlashLightLevelPrelayLabel.AutoSize = true;
			this.FlashLightLevelPrelayLabel.Location = new System.Drawing.Point(36, 199);
			this.FlashLightLevelPrelayLabel.Name = "FlashLightLevelPrelayLabel";
			this.FlashLightLevelPrelayLabel.Size = new System.Drawing.Size(187, 13);
			this.FlashLightLevelPrelayLabel.TabIndex = 8;
			this.FlashLightLevelPrelayLabel.Text = "\"Prelay\" (sample time ahead of trigger)";
			// 
			// FlashTriggerInPrelayLabel
			// 
			this.FlashTriggerInPrelayLabel.AutoSize = true;
			this.FlashTriggerInPrelayLabel.Location = new System.Drawing.Point(36, 54);
			this.FlashTriggerInPrelayLabel.Name = "FlashTriggerInPrelayLabel";
			this.FlashTriggerInPrelayLabel.Size = new System.Drawing.Size(187, 13);
			this.FlashTriggerInPrelayLabel.TabIndex = 8;
			this.FlashTriggerInPrelayLabel.Text = "\"Prelay\" (sample time ahead of trigger)";
			// 
			// FlashTriggerOutDelayLabel
			// 
			this.FlashTriggerOutDelayLabel.AutoSize = true;
			this.FlashTriggerOutDelayLabel.Location = new System.Drawing.Point(36, 129);
			this.FlashTriggerOutDelayLabel.Name = "FlashTriggerOutDelayLabel";
			this.FlashTriggerOutDelayLabel.Size = new System.Drawing.Size(176, 13);
			this.FlashTriggerOutDelayLabel.TabIndex = 8;
			this.FlashTriggerOutDelayLabel.Text = "Delay (after trigger, before sampling)";
			// 
			// FlashTriggerLightLevelLabel
			// 
			this.FlashTriggerLightLevelLabel.AutoSize = true;
			this.FlashTriggerLightLevelLabel.Location = new System.Drawing.Point(36, 222);
			this.FlashTriggerLightLevelLabel.Name = "FlashTriggerLightLevelLabel";
			this.FlashTriggerLightLevelLabel.Size = new System.Drawing.Size(103, 13);
			this.FlashTriggerLightLevelLabel.TabIndex = 7;
			this.FlashTriggerLightLevelLabel.Text = "Minimum Light Level";
			// 
			// FlashTriggerLightLevelTB
			// 
			this.FlashTriggerLightLevelTB.Location = new System.Drawing.Point(240, 219);
			this.FlashTriggerLightLevelTB.Name = "FlashTriggerLightLevelTB";
			this.FlashTriggerLightLevelTB.Size = new System.Drawing.Size(100, 20);
			this.FlashTriggerLightLevelTB.TabIndex = 6;
			// 
			// FlashTriggerOutDelayUD
			// 
			this.FlashTriggerOutDelayUD.Location = new System.Drawing.Point(294, 127);
			this.FlashTriggerOutDelayUD.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.FlashTriggerOutDelayUD.Name = "FlashTriggerOutDelayUD";
			this.FlashTriggerOutDelayUD.Size = new System.Drawing.Size(46, 20);
			this.FlashTriggerOutDelayUD.TabIndex = 5;
			// 
			// FlashTriggerLightLevelPrelayUD
			// 
			this.FlashTriggerLightLevelPrelayUD.Location = new System.Drawing.Point(294, 197);
			this.FlashTriggerLightLevelPrelayUD.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.FlashTriggerLightLevelPrelayUD.Name = "FlashTriggerLightLevelPrelayUD";
			this.FlashTriggerLightLevelPrelayUD.Size = new System.Drawing.Size(46, 20);
			this.FlashTriggerLightLevelPrelayUD.TabIndex = 4;
			// 
			// FlashTriggerInPrelayUD
			// 
			this.FlashTriggerInPrelayUD.Location = new System.Drawing.Point(294, 52);
			this.FlashTriggerInPrelayUD.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.FlashTriggerInPrelayUD.Name = "FlashTriggerInPrelayUD";
			this.FlashTriggerInPrelayUD.Size = new System.Drawing.Size(46, 20);
			this.FlashTriggerInPrelayUD.TabIndex = 4;
			// 
			// FlashTriggerManualButton
			// 
			this.FlashTriggerManualButton.AutoSize = true;
			this.FlashTriggerManualButton.Checked = true;
			this.FlashTriggerManualButton.Location = new System.Drawing.Point(11, 246);
			this.FlashTriggerManualButton.Name = "FlashTriggerManualButton";
			this.FlashTriggerManualButton.Size = new System.Drawing.Size(60, 17);
			this.FlashTriggerManualButton.TabIndex = 3;
			this.FlashTriggerManualButton.TabStop = true;
			this.FlashTriggerManualButton.Text = "Manual";
			this.FlashTriggerManualButton.UseVisualStyleBackColor = true;
			// 
			// FlashTriggerLightLevelButton
			// 
			this.FlashTriggerLightLevelButton.AutoSize = true;
			this.FlashTriggerLightLevelButton.Location = new System.Drawing.Point(11, 180);
			this.FlashTriggerLightLevelButton.Name = "FlashTriggerLightLevelButton";
			this.FlashTriggerLightLevelButton.Size = new System.Drawing.Size(77, 17);
			this.FlashTriggerLightLevelButton.TabIndex = 2;
			this.FlashTriggerLightLevelButton.Text = "Light Level";
			this.FlashTriggerLightLevelButton.UseVisualStyleBackColor = true;
			// 
			// FlashTriggerOutButton
			// 
			this.FlashTriggerOutButton.AutoSize = true;
			this.FlashTriggerOutButton.Location = new System.Drawing.Point(11, 109);
			this.FlashTriggerOutButton.Name = "FlashTriggerOutButton";
			this.FlashTriggerOutButton.Size = new System.Drawing.Size(78, 17);
			this.FlashTriggerOutButton.TabIndex = 1;
			this.FlashTriggerOutButton.Text = "Trigger Out";
			this.FlashTriggerOutButton.UseVisualStyleBackColor = true;
			// 
			// FlashTriggerInButton
			// 
			this.FlashTriggerInButton.AutoSize = true;
			this.FlashTriggerInButton.Location = new System.Drawing.Point(11, 31);
			this.FlashTriggerInButton.Name = "FlashTriggerInButton";
			this.FlashTriggerInButton.Size = new System.Drawing.Size(70, 17);
			this.FlashTriggerInButton.TabIndex = 0;
			this.FlashTriggerInButton.Text = "Trigger In";
			this.FlashTriggerInButton.UseVisualStyleBackColor = true;
			// 
			// FlashCaptureTab
			// 
			this.FlashCaptureTab.AutoScroll = true;
			this.FlashCaptureTab.Controls.Add(this.FlashCaptureAutoFilenameCB);
			this.FlashCaptureTab.Controls.Add(this.FlashCaptureSaveToFileButton);
			this.FlashCaptureTab.Controls.Add(this.CaptureCheckedDevicesGB);
			this.FlashCaptureTab.Controls.Add(this.CaptureSelectedDeviceGB);
			this.FlashCaptureTab.Controls.Add(this.FlashResultsDGV);
			this.FlashCaptureTab.Controls.Add(this.FlashCaptureErrorLabel);
			this.FlashCaptureTab.Location = new System.Drawing.Point(4, 22);
			this.FlashCaptureTab.Name = "FlashCaptureTab";
			this.FlashCaptureTab.Padding = new System.Windows.Forms.Padding(3);
			this.FlashCaptureTab.Size = new System.Drawing.Size(711, 442);
			this.FlashCaptureTab.TabIndex = 0;
			this.FlashCaptureTab.Text = "Flash Capture";
			this.FlashCaptureTab.UseVisualStyleBackColor = true;
			// 
			// FlashCaptureAutoFilenameCB
			// 
			this.FlashCaptureAutoFilenameCB.AutoSize = true;
			this.FlashCaptureAutoFilenameCB.Checked = true;
			this.FlashCaptureAutoFilenameCB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.FlashCaptureAutoFilenameCB.Location = new System.Drawing.Point(370, 24);
			this.FlashCaptureAutoFilenameCB.Name = "FlashCaptureAutoFilenameCB";
			this.FlashCaptureAutoFilenameCB.Size = new System.Drawing.Size(93, 17);
			this.FlashCaptureAutoFilenameCB.TabIndex = 21;
			this.FlashCaptureAutoFilenameCB.Text = "Auto-Filename";
			this.FlashCaptureAutoFilenameCB.UseVisualStyleBackColor = true;
			// 
			// FlashCaptureSaveToFileButton
			// 
			this.FlashCaptureSaveToFileButton.Location = new System.Drawing.Point(278, 22);
			this.FlashCaptureSaveToFileButton.Name = "FlashCaptureSaveToFileButton";
			this.FlashCaptureSaveToFileButton.Size = new System.Drawing.Size(86, 48);
			this.FlashCaptureSaveToFileButton.TabIndex = 20;
			this.FlashCaptureSaveToFileButton.Text = "Start Saving To File";
			this.FlashCaptureSaveToFileButton.UseVisualStyleBackColor = true;
			this.FlashCaptureSaveToFileButton.Click += new System.EventHandler(this.FlashCaptureSaveToFileButton_Click);
			// 
			// CaptureCheckedDevicesGB
			// 
			this.CaptureCheckedDevicesGB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.CaptureCheckedDevicesGB.Controls.Add(this.FlashCaptureAllRepeatedButton);
			this.CaptureCheckedDevicesGB.Controls.Add(this.FlashCaptureAllButton);
			this.CaptureCheckedDevicesGB.Location = new System.Drawing.Point(487, 8);
			this.CaptureCheckedDevicesGB.Name = "CaptureCheckedDevicesGB";
			this.CaptureCheckedDevicesGB.Size = new System.Drawing.Size(192, 68);
			this.CaptureCheckedDevicesGB.TabIndex = 14;
			this.CaptureCheckedDevicesGB.TabStop = false;
			this.CaptureCheckedDevicesGB.Text = "All Checked Devices";
			// 
			// FlashCaptureAllRepeatedButton
			// 
			this.FlashCaptureAllRepeatedButton.BackColor = System.Drawing.SystemColors.ControlLight;
			this.FlashCaptureAllRepeatedButton.Location = new System.Drawing.Point(98, 16);
			this.FlashCaptureAllRepeatedButton.Name = "FlashCaptureAllRepeatedButton";
			this.FlashCaptureAllRepeatedButton.Size = new System.Drawing.Size(86, 48);
			this.FlashCaptureAllRepeatedButton.TabIndex = 11;
			this.FlashCaptureAllRepeatedButton.Text = "Start\r\nRepeated\r\nCapture";
			this.FlashCaptureAllRepeatedButton.UseVisualStyleBackColor = false;
			this.FlashCaptureAllRepeatedButton.Click += new System.EventHandler(this.FlashCaptureAllRepeatedButton_Click);
			// 
			// FlashCaptureAllButton
			// 
			this.FlashCaptureAllButton.BackColor = System.Drawing.SystemColors.ControlLight;
			this.FlashCaptureAllButton.Location = new System.Drawing.Point(6, 16);
			this.FlashCaptureAllButton.Name = "FlashCaptureAllButton";
			this.FlashCaptureAllButton.Size = new System.Drawing.Size(86, 48);
			this.FlashCaptureAllButton.TabIndex = 10;
			this.FlashCaptureAllButton.Text = "Capture\r\nOnce";
			this.FlashCaptureAllButton.UseVisualStyleBackColor = false;
			this.FlashCaptureAllButton.Click += new System.EventHandler(this.FlashCaptureAllButton_Click);
			// 
			// CaptureSelectedDeviceGB
			// 
			this.CaptureSelectedDeviceGB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.CaptureSelectedDeviceGB.Controls.Add(this.FlashCaptureRepeatedButton);
			this.CaptureSelectedDeviceGB.Controls.Add(this.FlashCaptureButton);
			this.CaptureSelectedDeviceGB.Location = new System.Drawing.Point(16, 8);
			this.CaptureSelectedDeviceGB.Name = "CaptureSelectedDeviceGB";
			this.CaptureSelectedDeviceGB.Size = new System.Drawing.Size(193, 68);
			this.CaptureSelectedDeviceGB.TabIndex = 13;
			this.CaptureSelectedDeviceGB.TabStop = false;
			this.CaptureSelectedDeviceGB.Text = "Selected Device";
			// 
			// FlashCaptureRepeatedButton
			// 
			this.FlashCaptureRepeatedButton.BackColor = System.Drawing.SystemColors.ControlLight;
			this.FlashCaptureRepeatedButton.Location = new System.Drawing.Point(98, 14);
			this.FlashCaptureRepeatedButton.Name = "FlashCaptureRepeatedButton";
			this.FlashCaptureRepeatedButton.Size = new System.Drawing.Size(86, 48);
			this.FlashCaptureRepeatedButton.TabIndex = 10;
			this.FlashCaptureRepeatedButton.Text = "Start\r\nRepeated\r\nCapture";
			this.FlashCaptureRepeatedButton.UseVisualStyleBackColor = false;
			this.FlashCaptureRepeatedButton.Click += new System.EventHandler(this.FlashCaptureRepeatedButton_Click);
			// 
			// FlashCaptureButton
			// 
			this.FlashCaptureButton.BackColor = System.Drawing.SystemColors.ControlLight;
			this.FlashCaptureButton.Location = new System.Drawing.Point(6, 14);
			this.FlashCaptureButton.Name = "FlashCaptureButton";
			this.FlashCaptureButton.Size = new System.Drawing.Size(86, 48);
			this.FlashCaptureButton.TabIndex = 10;
			this.FlashCaptureButton.Text = "Capture\r\nOnce";
			this.FlashCaptureButton.UseVisualStyleBackColor = false;
			this.FlashCaptureButton.Click += new System.EventHandler(this.FlashCaptureButton_Click);
			// 
			// FlashResultsDGV
			// 
			this.FlashResultsDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.FlashResultsDGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FlashResultsMeterCol,
            this.FlashResultsAverageCol,
            this.FlashResultsPeakCol,
            this.FlashResultsIntegralCol,
            this.FlashResultsTimeOver10Col,
            this.FlashResultsPeakPercCol,
            this.FlashResultsRange,
            this.FlashResultsSensitivity});
			this.FlashResultsDGV.Location = new System.Drawing.Point(16, 98);
			this.FlashResultsDGV.Name = "FlashResultsDGV";
			this.FlashResultsDGV.Size = new System.Drawing.Size(689, 326);
			this.FlashResultsDGV.TabIndex = 12;
			// 
			// FlashResultsMeterCol
			// 
			this.FlashResultsMeterCol.HeaderText = "Meter";
			this.FlashResultsMeterCol.Name = "FlashResultsMeterCol";
			this.FlashResultsMeterCol.Width = 80;
			// 
			// FlashResultsAverageCol
			// 
			this.FlashResultsAverageCol.HeaderText = "Average";
			this.FlashResultsAverageCol.Name = "FlashResultsAverageCol";
			this.FlashResultsAverageCol.ReadOnly = true;
			this.FlashResultsAverageCol.Width = 80;
			// 
			// FlashResultsPeakCol
			// 
			this.FlashResultsPeakCol.HeaderText = "Peak";
			this.FlashResultsPeakCol.Name = "FlashResultsPeakCol";
			this.FlashResultsPeakCol.ReadOnly = true;
			this.FlashResultsPeakCol.Width = 80;
			// 
			// FlashResultsIntegralCol
			// 
			this.FlashResultsIntegralCol.HeaderText = "Integral";
			this.FlashResultsIntegralCol.Name = "FlashResultsIntegralCol";
			this.FlashResultsIntegralCol.ReadOnly = true;
			this.FlashResultsIntegralCol.Width = 80;
			// 
			// FlashResultsTimeOver10Col
			// 
			this.FlashResultsTimeOver10Col.HeaderText = "Time over 10% of Peak";
			this.FlashResultsTimeOver10Col.Name = "FlashResultsTimeOver10Col";
			this.FlashResultsTimeOver10Col.ReadOnly = true;
			this.FlashResultsTimeOver10Col.Width = 80;
			// 
			// FlashResultsPeakPercCol
			// 
			this.FlashResultsPeakPercCol.HeaderText = "Peak % of Range";
			this.FlashResultsPeakPercCol.Name = "FlashResultsPeakPercCol";
			this.FlashResultsPeakPercCol.ReadOnly = true;
			this.FlashResultsPeakPercCol.Width = 80;
			// 
			// FlashResultsRange
			// 
			this.FlashResultsRange.HeaderText = "Range";
			this.FlashResultsRange.Name = "FlashResultsRange";
			this.FlashResultsRange.Width = 80;
			// 
			// FlashResultsSensitivity
			// 
			this.FlashResultsSensitivity.HeaderText = "Sensitivity";
			this.FlashResultsSensitivity.Name = "FlashResultsSensitivity";
			this.FlashResultsSensitivity.Width = 80;
			// 
			// FlashCaptureErrorLabel
			// 
			this.FlashCaptureErrorLabel.BackColor = System.Drawing.Color.Red;
			this.FlashCaptureErrorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FlashCaptureErrorLabel.ForeColor = System.Drawing.Color.Yellow;
			this.FlashCaptureErrorLabel.Location = new System.Drawing.Point(16, 79);
			this.FlashCaptureErrorLabel.Name = "FlashCaptureErrorLabel";
			this.FlashCaptureErrorLabel.Size = new System.Drawing.Size(689, 17);
			this.FlashCaptureErrorLabel.TabIndex = 11;
			this.FlashCaptureErrorLabel.Text = "Trigger not sensed within timeout period on one or more devices";
			this.FlashCaptureErrorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.FlashCaptureErrorLabel.Visible = false;
			// 
			// FlashProfileTab
			// 
			this.FlashProfileTab.AutoScroll = true;
			this.FlashProfileTab.Controls.Add(this.FlashProfileDataTableNoteLabel);
			this.FlashProfileTab.Controls.Add(this.FlashProfileAutoFilenameCB);
			this.FlashProfileTab.Controls.Add(this.FlashProfileSaveToFileButton);
			this.FlashProfileTab.Controls.Add(this.FlashProfileDGV);
			this.FlashProfileTab.Controls.Add(this.FlashProfileInfoLabel);
			this.FlashProfileTab.Controls.Add(this.FlashProfileErrorLabel);
			this.FlashProfileTab.Controls.Add(this.FlashProfileCheckedDevicesGB);
			this.FlashProfileTab.Controls.Add(this.FlashProfileSelectedDeviceGB);
			this.FlashProfileTab.Controls.Add(this.FlashProfileChart);
			this.FlashProfileTab.Location = new System.Drawing.Point(4, 22);
			this.FlashProfileTab.Name = "FlashProfileTab";
			this.FlashProfileTab.Size = new System.Drawing.Size(711, 442);
			this.FlashProfileTab.TabIndex = 2;
			this.FlashProfileTab.Text = "Flash Profile";
			this.FlashProfileTab.UseVisualStyleBackColor = true;
			// 
			// FlashProfileDataTableNoteLabel
			// 
			this.FlashProfileDataTableNoteLabel.Location = new System.Drawing.Point(353, 39);
			this.FlashProfileDataTableNoteLabel.Name = "FlashProfileDataTableNoteLabel";
			this.FlashProfileDataTableNoteLabel.Size = new System.Drawing.Size(100, 32);
			this.FlashProfileDataTableNoteLabel.TabIndex = 20;
			this.FlashProfileDataTableNoteLabel.Text = "Note: Scroll down to see data table.";
			// 
			// FlashProfileAutoFilenameCB
			// 
			this.FlashProfileAutoFilenameCB.AutoSize = true;
			this.FlashProfileAutoFilenameCB.Checked = true;
			this.FlashProfileAutoFilenameCB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.FlashProfileAutoFilenameCB.Location = new System.Drawing.Point(351, 21);
			this.FlashProfileAutoFilenameCB.Name = "FlashProfileAutoFilenameCB";
			this.FlashProfileAutoFilenameCB.Size = new System.Drawing.Size(93, 17);
			this.FlashProfileAutoFilenameCB.TabIndex = 19;
			this.FlashProfileAutoFilenameCB.Text = "Auto-Filename";
			this.FlashProfileAutoFilenameCB.UseVisualStyleBackColor = true;
			// 
			// FlashProfileSaveToFileButton
			// 
			this.FlashProfileSaveToFileButton.Location = new System.Drawing.Point(259, 19);
			this.FlashProfileSaveToFileButton.Name = "FlashProfileSaveToFileButton";
			this.FlashProfileSaveToFileButton.Size = new System.Drawing.Size(86, 48);
			this.FlashProfileSaveToFileButton.TabIndex = 18;
			this.FlashProfileSaveToFileButton.Text = "Save Data To File";
			this.FlashProfileSaveToFileButton.UseVisualStyleBackColor = true;
			this.FlashProfileSaveToFileButton.Click += new System.EventHandler(this.FlashProfileSaveToFileButton_Click);
			// 
			// FlashProfileInfoLabel
			// 
			this.FlashProfileInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.FlashProfileInfoLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
			this.FlashProfileInfoLabel.ForeColor = System.Drawing.Color.White;
			this.FlashProfileInfoLabel.Location = new System.Drawing.Point(7, 96);
			this.FlashProfileInfoLabel.Name = "FlashProfileInfoLabel";
			this.FlashProfileInfoLabel.Size = new System.Drawing.Size(647, 19);
			this.FlashProfileInfoLabel.TabIndex = 16;
			this.FlashProfileInfoLabel.Text = "Warning: Data points below Minimum Light Level may have been omitted (see Flash S" +
    "etup).  Relative time scale may be skewed.";
			this.FlashProfileInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.FlashProfileInfoLabel.Visible = false;
			// 
			// FlashProfileErrorLabel
			// 
			this.FlashProfileErrorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.FlashProfileErrorLabel.BackColor = System.Drawing.Color.Red;
			this.FlashProfileErrorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FlashProfileErrorLabel.ForeColor = System.Drawing.Color.Yellow;
			this.FlashProfileErrorLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.FlashProfileErrorLabel.Location = new System.Drawing.Point(7, 77);
			this.FlashProfileErrorLabel.Name = "FlashProfileErrorLabel";
			this.FlashProfileErrorLabel.Size = new System.Drawing.Size(647, 19);
			this.FlashProfileErrorLabel.TabIndex = 15;
			this.FlashProfileErrorLabel.Text = "Trigger not sensed within timeout period on one or more devices";
			this.FlashProfileErrorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.FlashProfileErrorLabel.Visible = false;
			// 
			// FlashProfileCheckedDevicesGB
			// 
			this.FlashProfileCheckedDevicesGB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.FlashProfileCheckedDevicesGB.Controls.Add(this.CapturePlusProfileCheckedButton);
			this.FlashProfileCheckedDevicesGB.Location = new System.Drawing.Point(529, 7);
			this.FlashProfileCheckedDevicesGB.Name = "FlashProfileCheckedDevicesGB";
			this.FlashProfileCheckedDevicesGB.Size = new System.Drawing.Size(125, 68);
			this.FlashProfileCheckedDevicesGB.TabIndex = 13;
			this.FlashProfileCheckedDevicesGB.TabStop = false;
			this.FlashProfileCheckedDevicesGB.Text = "All Checked Devices";
			// 
			// CapturePlusProfileCheckedButton
			// 
			this.CapturePlusProfileCheckedButton.BackColor = System.Drawing.SystemColors.ControlLight;
			this.CapturePlusProfileCheckedButton.Location = new System.Drawing.Point(33, 14);
			this.CapturePlusProfileCheckedButton.Name = "CapturePlusProfileCheckedButton";
			this.CapturePlusProfileCheckedButton.Size = new System.Drawing.Size(86, 48);
			this.CapturePlusProfileCheckedButton.TabIndex = 11;
			this.CapturePlusProfileCheckedButton.Text = "Capture +\r\nProfile\r";
			this.CapturePlusProfileCheckedButton.UseVisualStyleBackColor = false;
			this.CapturePlusProfileCheckedButton.Click += new System.EventHandler(this.CapturePlusProfileCheckedButton_Click);
			// 
			// FlashProfileSelectedDeviceGB
			// 
			this.FlashProfileSelectedDeviceGB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.FlashProfileSelectedDeviceGB.Controls.Add(this.CapturePlusProfileSelectedButton);
			this.FlashProfileSelectedDeviceGB.Location = new System.Drawing.Point(6, 7);
			this.FlashProfileSelectedDeviceGB.Name = "FlashProfileSelectedDeviceGB";
			this.FlashProfileSelectedDeviceGB.Size = new System.Drawing.Size(125, 68);
			this.FlashProfileSelectedDeviceGB.TabIndex = 12;
			this.FlashProfileSelectedDeviceGB.TabStop = false;
			this.FlashProfileSelectedDeviceGB.Text = "Selected Device";
			// 
			// CapturePlusProfileSelectedButton
			// 
			this.CapturePlusProfileSelectedButton.BackColor = System.Drawing.SystemColors.ControlLight;
			this.CapturePlusProfileSelectedButton.Location = new System.Drawing.Point(6, 14);
			this.CapturePlusProfileSelectedButton.Name = "CapturePlusProfileSelectedButton";
			this.CapturePlusProfileSelectedButton.Size = new System.Drawing.Size(86, 48);
			this.CapturePlusProfileSelectedButton.TabIndex = 10;
			this.CapturePlusProfileSelectedButton.Text = "Capture +\r\nProfile\r";
			this.CapturePlusProfileSelectedButton.UseVisualStyleBackColor = false;
			this.CapturePlusProfileSelectedButton.Click += new System.EventHandler(this.CapturePlusProfileSelectedButton_Click);
			// 
			// FlashProfileChart
			// 
			this.FlashProfileChart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.FlashProfileChart.BackColor = System.Drawing.Color.LightGray;
			chartArea1.AxisX.LabelStyle.Format = "{#.###}";
			chartArea1.AxisX.Title = "Time (seconds)";
			chartArea1.Name = "ChartArea1";
			this.FlashProfileChart.ChartAreas.Add(chartArea1);
			legend1.Name = "Legend1";
			this.FlashProfileChart.Legends.Add(legend1);
			this.FlashProfileChart.Location = new System.Drawing.Point(6, 116);
			this.FlashProfileChart.Name = "FlashProfileChart";
			series1.ChartArea = "ChartArea1";
			series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
			series1.Legend = "Legend1";
			series1.Name = "Series1";
			this.FlashProfileChart.Series.Add(series1);
			this.FlashProfileChart.Size = new System.Drawing.Size(648, 336);
			this.FlashProfileChart.TabIndex = 4;
			this.FlashProfileChart.Text = "Flash Capture";
			// 
			// RepeatingProfileSetupTab
			// 
			this.RepeatingProfileSetupTab.Controls.Add(this.label10);
			this.RepeatingProfileSetupTab.Controls.Add(this.label9);
			this.RepeatingProfileSetupTab.Controls.Add(this.label8);
			this.RepeatingProfileSetupTab.Controls.Add(this.getpeak_capture_time_ms_ud);
			this.RepeatingProfileSetupTab.Controls.Add(this.getpeak_capture_count_ud);
			this.RepeatingProfileSetupTab.Controls.Add(this.getpeak_timeout_secs_ud);
			this.RepeatingProfileSetupTab.Controls.Add(this.getpeak_factor_ud);
			this.RepeatingProfileSetupTab.Controls.Add(this.getpeak_type_cb);
			this.RepeatingProfileSetupTab.Controls.Add(this.label6);
			this.RepeatingProfileSetupTab.Controls.Add(this.label5);
			this.RepeatingProfileSetupTab.Controls.Add(this.label4);
			this.RepeatingProfileSetupTab.Controls.Add(this.label3);
			this.RepeatingProfileSetupTab.Controls.Add(this.label2);
			this.RepeatingProfileSetupTab.Location = new System.Drawing.Point(4, 22);
			this.RepeatingProfileSetupTab.Name = "RepeatingProfileSetupTab";
			this.RepeatingProfileSetupTab.Size = new System.Drawing.Size(711, 442);
			this.RepeatingProfileSetupTab.TabIndex = 4;
			this.RepeatingProfileSetupTab.Text = "Repeating Profile Setup";
			this.RepeatingProfileSetupTab.UseVisualStyleBackColor = true;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(394, 17);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(287, 18);
			this.label10.TabIndex = 34;
			this.label10.Text = "Note: Rise is used to capture peak, i.e. rise and fall.";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(397, 115);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(287, 32);
			this.label9.TabIndex = 33;
			this.label9.Text = "Note: In addition to Capture Time approximately 0.5 sec is required for data down" +
    "load between captures";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(394, 43);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(301, 13);
			this.label8.TabIndex = 32;
			this.label8.Text = "Example: 5 = rise 5x to capture rise, or fall to 1/5 to capture fall";
			// 
			// getpeak_capture_time_ms_ud
			// 
			this.getpeak_capture_time_ms_ud.Location = new System.Drawing.Point(268, 119);
			this.getpeak_capture_time_ms_ud.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.getpeak_capture_time_ms_ud.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.getpeak_capture_time_ms_ud.Name = "getpeak_capture_time_ms_ud";
			this.getpeak_capture_time_ms_ud.Size = new System.Drawing.Size(120, 20);
			this.getpeak_capture_time_ms_ud.TabIndex = 31;
			this.getpeak_capture_time_ms_ud.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
			// 
			// getpeak_capture_count_ud
			// 
			this.getpeak_capture_count_ud.Location = new System.Drawing.Point(268, 93);
			this.getpeak_capture_count_ud.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.getpeak_capture_count_ud.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.getpeak_capture_count_ud.Name = "getpeak_capture_count_ud";
			this.getpeak_capture_count_ud.Size = new System.Drawing.Size(120, 20);
			this.getpeak_capture_count_ud.TabIndex = 30;
			this.getpeak_capture_count_ud.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// getpeak_timeout_secs_ud
			// 
			this.getpeak_timeout_secs_ud.Location = new System.Drawing.Point(268, 67);
			this.getpeak_timeout_secs_ud.Name = "getpeak_timeout_secs_ud";
			this.getpeak_timeout_secs_ud.Size = new System.Drawing.Size(120, 20);
			this.getpeak_timeout_secs_ud.TabIndex = 29;
			this.getpeak_timeout_secs_ud.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// getpeak_factor_ud
			// 
			this.getpeak_factor_ud.Location = new System.Drawing.Point(268, 41);
			this.getpeak_factor_ud.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.getpeak_factor_ud.Name = "getpeak_factor_ud";
			this.getpeak_factor_ud.Size = new System.Drawing.Size(120, 20);
			this.getpeak_factor_ud.TabIndex = 28;
			this.getpeak_factor_ud.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// getpeak_type_cb
			// 
			this.getpeak_type_cb.FormattingEnabled = true;
			this.getpeak_type_cb.Items.AddRange(new object[] {
            "Rise",
            "Fall"});
			this.getpeak_type_cb.Location = new System.Drawing.Point(268, 14);
			this.getpeak_type_cb.Name = "getpeak_type_cb";
			this.getpeak_type_cb.Size = new System.Drawing.Size(120, 21);
			this.getpeak_type_cb.TabIndex = 27;
			this.getpeak_type_cb.Text = "Rise";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(13, 121);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(180, 13);
			this.label6.TabIndex = 26;
			this.label6.Text = "Capture Time per Count (ms), 5-1000";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(13, 95);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(120, 13);
			this.label5.TabIndex = 25;
			this.label5.Text = "Capture Count, 1 - 1000";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(13, 69);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(180, 13);
			this.label4.TabIndex = 23;
			this.label4.Text = "Capture Timeout, 0 (never) - 100 sec";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(13, 43);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(189, 13);
			this.label3.TabIndex = 24;
			this.label3.Text = "Rise (Multiplier) or Fall (Divisor), 2 - 100";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(13, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(153, 13);
			this.label2.TabIndex = 22;
			this.label2.Text = "Capture Rising or Falling Profile";
			// 
			// RepeatingProfileTab
			// 
			this.RepeatingProfileTab.AutoScroll = true;
			this.RepeatingProfileTab.Controls.Add(this.getpeak_low_light_button);
			this.RepeatingProfileTab.Controls.Add(this.getpeak_med_light_button);
			this.RepeatingProfileTab.Controls.Add(this.getpeak_high_light_button);
			this.RepeatingProfileTab.Controls.Add(this.getpeaks_frequency_tb);
			this.RepeatingProfileTab.Controls.Add(this.getpeaks_frequency_label);
			this.RepeatingProfileTab.Controls.Add(this.getpeaks_num_peaks_tb);
			this.RepeatingProfileTab.Controls.Add(this.getpeak_num_peaks_label);
			this.RepeatingProfileTab.Controls.Add(this.getpeak_integral_tb);
			this.RepeatingProfileTab.Controls.Add(this.getpeak_integral_label);
			this.RepeatingProfileTab.Controls.Add(this.getpeak_dgv);
			this.RepeatingProfileTab.Controls.Add(this.label7);
			this.RepeatingProfileTab.Controls.Add(this.RepeatingProfileAutoFilenameCB);
			this.RepeatingProfileTab.Controls.Add(this.RepeatingProfileSaveToFileButton);
			this.RepeatingProfileTab.Controls.Add(this.groupBox2);
			this.RepeatingProfileTab.Controls.Add(this.getpeak_error_label);
			this.RepeatingProfileTab.Controls.Add(this.getpeak_chart_1);
			this.RepeatingProfileTab.Location = new System.Drawing.Point(4, 22);
			this.RepeatingProfileTab.Name = "RepeatingProfileTab";
			this.RepeatingProfileTab.Size = new System.Drawing.Size(711, 442);
			this.RepeatingProfileTab.TabIndex = 3;
			this.RepeatingProfileTab.Text = "Repeating Profile";
			this.RepeatingProfileTab.UseVisualStyleBackColor = true;
			// 
			// getpeak_low_light_button
			// 
			this.getpeak_low_light_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeak_low_light_button.Location = new System.Drawing.Point(546, 62);
			this.getpeak_low_light_button.Name = "getpeak_low_light_button";
			this.getpeak_low_light_button.Size = new System.Drawing.Size(145, 27);
			this.getpeak_low_light_button.TabIndex = 33;
			this.getpeak_low_light_button.Text = "Low Light Level";
			this.getpeak_low_light_button.UseVisualStyleBackColor = true;
			this.getpeak_low_light_button.Click += new System.EventHandler(this.getpeak_low_light_button_Click);
			// 
			// getpeak_med_light_button
			// 
			this.getpeak_med_light_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeak_med_light_button.Location = new System.Drawing.Point(546, 34);
			this.getpeak_med_light_button.Name = "getpeak_med_light_button";
			this.getpeak_med_light_button.Size = new System.Drawing.Size(145, 27);
			this.getpeak_med_light_button.TabIndex = 33;
			this.getpeak_med_light_button.Text = "Medium Light Level";
			this.getpeak_med_light_button.UseVisualStyleBackColor = true;
			this.getpeak_med_light_button.Click += new System.EventHandler(this.getpeak_med_light_button_Click);
			// 
			// getpeak_high_light_button
			// 
			this.getpeak_high_light_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeak_high_light_button.BackColor = System.Drawing.Color.LightCoral;
			this.getpeak_high_light_button.Location = new System.Drawing.Point(546, 7);
			this.getpeak_high_light_button.Name = "getpeak_high_light_button";
			this.getpeak_high_light_button.Size = new System.Drawing.Size(145, 27);
			this.getpeak_high_light_button.TabIndex = 33;
			this.getpeak_high_light_button.Text = "High Light Level";
			this.getpeak_high_light_button.UseVisualStyleBackColor = false;
			this.getpeak_high_light_button.Click += new System.EventHandler(this.getpeak_high_light_button_Click);
			// 
			// getpeaks_frequency_tb
			// 
			this.getpeaks_frequency_tb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeaks_frequency_tb.Location = new System.Drawing.Point(566, 220);
			this.getpeaks_frequency_tb.Name = "getpeaks_frequency_tb";
			this.getpeaks_frequency_tb.Size = new System.Drawing.Size(100, 20);
			this.getpeaks_frequency_tb.TabIndex = 32;
			// 
			// getpeaks_frequency_label
			// 
			this.getpeaks_frequency_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeaks_frequency_label.AutoSize = true;
			this.getpeaks_frequency_label.Location = new System.Drawing.Point(563, 204);
			this.getpeaks_frequency_label.Name = "getpeaks_frequency_label";
			this.getpeaks_frequency_label.Size = new System.Drawing.Size(102, 13);
			this.getpeaks_frequency_label.TabIndex = 31;
			this.getpeaks_frequency_label.Text = "Frequency of Peaks";
			// 
			// getpeaks_num_peaks_tb
			// 
			this.getpeaks_num_peaks_tb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeaks_num_peaks_tb.Location = new System.Drawing.Point(566, 171);
			this.getpeaks_num_peaks_tb.Name = "getpeaks_num_peaks_tb";
			this.getpeaks_num_peaks_tb.Size = new System.Drawing.Size(100, 20);
			this.getpeaks_num_peaks_tb.TabIndex = 30;
			// 
			// getpeak_num_peaks_label
			// 
			this.getpeak_num_peaks_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeak_num_peaks_label.AutoSize = true;
			this.getpeak_num_peaks_label.Location = new System.Drawing.Point(563, 155);
			this.getpeak_num_peaks_label.Name = "getpeak_num_peaks_label";
			this.getpeak_num_peaks_label.Size = new System.Drawing.Size(89, 13);
			this.getpeak_num_peaks_label.TabIndex = 29;
			this.getpeak_num_peaks_label.Text = "Number of Peaks";
			// 
			// getpeak_integral_tb
			// 
			this.getpeak_integral_tb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeak_integral_tb.Location = new System.Drawing.Point(566, 125);
			this.getpeak_integral_tb.Name = "getpeak_integral_tb";
			this.getpeak_integral_tb.Size = new System.Drawing.Size(100, 20);
			this.getpeak_integral_tb.TabIndex = 28;
			// 
			// getpeak_integral_label
			// 
			this.getpeak_integral_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeak_integral_label.AutoSize = true;
			this.getpeak_integral_label.Location = new System.Drawing.Point(563, 109);
			this.getpeak_integral_label.Name = "getpeak_integral_label";
			this.getpeak_integral_label.Size = new System.Drawing.Size(93, 13);
			this.getpeak_integral_label.TabIndex = 27;
			this.getpeak_integral_label.Text = "Integral (all peaks)";
			// 
			// getpeak_dgv
			// 
			this.getpeak_dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.getpeak_dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
			this.getpeak_dgv.Location = new System.Drawing.Point(3, 439);
			this.getpeak_dgv.Name = "getpeak_dgv";
			this.getpeak_dgv.Size = new System.Drawing.Size(654, 150);
			this.getpeak_dgv.TabIndex = 26;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.HeaderText = "Time (secs)";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.HeaderText = "Device 1";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(286, 35);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 32);
			this.label7.TabIndex = 25;
			this.label7.Text = "Note: Scroll down to see data table.";
			// 
			// RepeatingProfileAutoFilenameCB
			// 
			this.RepeatingProfileAutoFilenameCB.AutoSize = true;
			this.RepeatingProfileAutoFilenameCB.Checked = true;
			this.RepeatingProfileAutoFilenameCB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.RepeatingProfileAutoFilenameCB.Location = new System.Drawing.Point(284, 17);
			this.RepeatingProfileAutoFilenameCB.Name = "RepeatingProfileAutoFilenameCB";
			this.RepeatingProfileAutoFilenameCB.Size = new System.Drawing.Size(93, 17);
			this.RepeatingProfileAutoFilenameCB.TabIndex = 24;
			this.RepeatingProfileAutoFilenameCB.Text = "Auto-Filename";
			this.RepeatingProfileAutoFilenameCB.UseVisualStyleBackColor = true;
			// 
			// RepeatingProfileSaveToFileButton
			// 
			this.RepeatingProfileSaveToFileButton.Location = new System.Drawing.Point(192, 15);
			this.RepeatingProfileSaveToFileButton.Name = "RepeatingProfileSaveToFileButton";
			this.RepeatingProfileSaveToFileButton.Size = new System.Drawing.Size(86, 48);
			this.RepeatingProfileSaveToFileButton.TabIndex = 23;
			this.RepeatingProfileSaveToFileButton.Text = "Save Data To File";
			this.RepeatingProfileSaveToFileButton.UseVisualStyleBackColor = true;
			this.RepeatingProfileSaveToFileButton.Click += new System.EventHandler(this.RepeatingProfileSaveToFileButton_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.groupBox2.Controls.Add(this.getpeak_selected_button);
			this.groupBox2.Location = new System.Drawing.Point(7, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(125, 68);
			this.groupBox2.TabIndex = 21;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Selected Device";
			// 
			// getpeak_selected_button
			// 
			this.getpeak_selected_button.BackColor = System.Drawing.SystemColors.ControlLight;
			this.getpeak_selected_button.Location = new System.Drawing.Point(6, 14);
			this.getpeak_selected_button.Name = "getpeak_selected_button";
			this.getpeak_selected_button.Size = new System.Drawing.Size(86, 48);
			this.getpeak_selected_button.TabIndex = 10;
			this.getpeak_selected_button.Text = "Capture +\r\nProfile\r";
			this.getpeak_selected_button.UseVisualStyleBackColor = false;
			this.getpeak_selected_button.Click += new System.EventHandler(this.getpeak_selected_button_Click);
			// 
			// getpeak_error_label
			// 
			this.getpeak_error_label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeak_error_label.BackColor = System.Drawing.Color.Red;
			this.getpeak_error_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.getpeak_error_label.ForeColor = System.Drawing.Color.Yellow;
			this.getpeak_error_label.Location = new System.Drawing.Point(4, 74);
			this.getpeak_error_label.Name = "getpeak_error_label";
			this.getpeak_error_label.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.getpeak_error_label.Size = new System.Drawing.Size(536, 19);
			this.getpeak_error_label.TabIndex = 16;
			this.getpeak_error_label.Text = "Trigger not sensed within timeout period";
			this.getpeak_error_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.getpeak_error_label.UseWaitCursor = true;
			this.getpeak_error_label.Visible = false;
			// 
			// getpeak_chart_1
			// 
			this.getpeak_chart_1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.getpeak_chart_1.BackColor = System.Drawing.Color.LightGray;
			chartArea2.AxisX.LabelStyle.Format = "{#.###}";
			chartArea2.AxisX.Title = "Time (seconds)";
			chartArea2.Name = "ChartArea1";
			this.getpeak_chart_1.ChartAreas.Add(chartArea2);
			legend2.Name = "Legend1";
			this.getpeak_chart_1.Legends.Add(legend2);
			this.getpeak_chart_1.Location = new System.Drawing.Point(3, 97);
			this.getpeak_chart_1.Name = "getpeak_chart_1";
			series2.ChartArea = "ChartArea1";
			series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
			series2.Legend = "Legend1";
			series2.Name = "Series1";
			this.getpeak_chart_1.Series.Add(series2);
			this.getpeak_chart_1.Size = new System.Drawing.Size(537, 336);
			this.getpeak_chart_1.TabIndex = 5;
			this.getpeak_chart_1.Text = "Flash Capture";
			// 
			// SelectedDeviceGB
			// 
			this.SelectedDeviceGB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.SelectedDeviceGB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.SelectedDeviceGB.Controls.Add(this.selected_device_5V_bias_CB);
			this.SelectedDeviceGB.Controls.Add(this.SelectedDeviceRangeSelectionCB);
			this.SelectedDeviceGB.Controls.Add(this.MainFactorSelectUD);
			this.SelectedDeviceGB.Controls.Add(this.MainFactorSensitivityLabel);
			this.SelectedDeviceGB.Controls.Add(this.MainFactorIDLabel);
			this.SelectedDeviceGB.Controls.Add(this.MainFactorSelectLabel);
			this.SelectedDeviceGB.Controls.Add(this.MainDataDisplayButton);
			this.SelectedDeviceGB.Controls.Add(this.MainLessSigFigButton);
			this.SelectedDeviceGB.Controls.Add(this.MainMoreSigFigButton);
			this.SelectedDeviceGB.Controls.Add(this.MainRangeSelectionLabel);
			this.SelectedDeviceGB.Controls.Add(this.MainZeroButton);
			this.SelectedDeviceGB.Controls.Add(this.MainDataDisplayLabel);
			this.SelectedDeviceGB.Controls.Add(this.MainDataDisplayTB);
			this.SelectedDeviceGB.Location = new System.Drawing.Point(3, 0);
			this.SelectedDeviceGB.Name = "SelectedDeviceGB";
			this.SelectedDeviceGB.Size = new System.Drawing.Size(548, 123);
			this.SelectedDeviceGB.TabIndex = 12;
			this.SelectedDeviceGB.TabStop = false;
			this.SelectedDeviceGB.Text = "Selected Device";
			// 
			// selected_device_5V_bias_CB
			// 
			this.selected_device_5V_bias_CB.AutoSize = true;
			this.selected_device_5V_bias_CB.Location = new System.Drawing.Point(172, 96);
			this.selected_device_5V_bias_CB.Name = "selected_device_5V_bias_CB";
			this.selected_device_5V_bias_CB.Size = new System.Drawing.Size(62, 17);
			this.selected_device_5V_bias_CB.TabIndex = 12;
			this.selected_device_5V_bias_CB.Text = "5V Bias";
			this.selected_device_5V_bias_CB.UseVisualStyleBackColor = true;
			this.selected_device_5V_bias_CB.CheckedChanged += new System.EventHandler(this.selected_device_5V_bias_CB_CheckedChanged);
			// 
			// SelectedDeviceRangeSelectionCB
			// 
			this.SelectedDeviceRangeSelectionCB.FormattingEnabled = true;
			this.SelectedDeviceRangeSelectionCB.Items.AddRange(new object[] {
            "(0) Auto-Range Next",
            "(1) 1mA, Low Sensitivity",
            "(2) 1mA, Med Sensitivity",
            "(3) 1mA, High Sensitivity",
            "(4) 3uA, Low Sensitivity",
            "(5) 3uA, Med Sensitivity",
            "(6) 3uA, High Sensitivity",
            "(7) 300nA, Low Sensitivity",
            "(8) 300nA, Med Sensitivity",
            "(9) 300nA, High Sensitivity",
            "(10) 100pA, Low Sensitivity",
            "(11) 100pA, Med Sensitivity",
            "(12) 100pA, High Sensitivity"});
			this.SelectedDeviceRangeSelectionCB.Location = new System.Drawing.Point(369, 94);
			this.SelectedDeviceRangeSelectionCB.Name = "SelectedDeviceRangeSelectionCB";
			this.SelectedDeviceRangeSelectionCB.Size = new System.Drawing.Size(155, 21);
			this.SelectedDeviceRangeSelectionCB.TabIndex = 3;
			this.SelectedDeviceRangeSelectionCB.SelectedIndexChanged += new System.EventHandler(this.SelectedDeviceRangeSelectionCB_SelectedIndexChanged);
			// 
			// MainFactorSelectUD
			// 
			this.MainFactorSelectUD.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainFactorSelectUD.Location = new System.Drawing.Point(472, 14);
			this.MainFactorSelectUD.Name = "MainFactorSelectUD";
			this.MainFactorSelectUD.Size = new System.Drawing.Size(51, 31);
			this.MainFactorSelectUD.TabIndex = 11;
			this.MainFactorSelectUD.ValueChanged += new System.EventHandler(this.MainFactorSelectUD_ValueChanged);
			// 
			// MainFactorSensitivityLabel
			// 
			this.MainFactorSensitivityLabel.AutoSize = true;
			this.MainFactorSensitivityLabel.Location = new System.Drawing.Point(366, 44);
			this.MainFactorSensitivityLabel.Name = "MainFactorSensitivityLabel";
			this.MainFactorSensitivityLabel.Size = new System.Drawing.Size(54, 13);
			this.MainFactorSensitivityLabel.TabIndex = 10;
			this.MainFactorSensitivityLabel.Text = "Sensitivity";
			// 
			// MainFactorIDLabel
			// 
			this.MainFactorIDLabel.AutoSize = true;
			this.MainFactorIDLabel.Location = new System.Drawing.Point(366, 31);
			this.MainFactorIDLabel.Name = "MainFactorIDLabel";
			this.MainFactorIDLabel.Size = new System.Drawing.Size(51, 13);
			this.MainFactorIDLabel.TabIndex = 9;
			this.MainFactorIDLabel.Text = "Factor ID";
			// 
			// MainFactorSelectLabel
			// 
			this.MainFactorSelectLabel.AutoSize = true;
			this.MainFactorSelectLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainFactorSelectLabel.Location = new System.Drawing.Point(366, 15);
			this.MainFactorSelectLabel.Name = "MainFactorSelectLabel";
			this.MainFactorSelectLabel.Size = new System.Drawing.Size(100, 16);
			this.MainFactorSelectLabel.TabIndex = 8;
			this.MainFactorSelectLabel.Text = "Factor Select";
			// 
			// MainDataDisplayButton
			// 
			this.MainDataDisplayButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainDataDisplayButton.Location = new System.Drawing.Point(261, 35);
			this.MainDataDisplayButton.Name = "MainDataDisplayButton";
			this.MainDataDisplayButton.Size = new System.Drawing.Size(88, 58);
			this.MainDataDisplayButton.TabIndex = 7;
			this.MainDataDisplayButton.Text = "Data\r\nDisplay";
			this.MainDataDisplayButton.UseVisualStyleBackColor = true;
			this.MainDataDisplayButton.Click += new System.EventHandler(this.MainDataDisplayButton_Click);
			// 
			// MainLessSigFigButton
			// 
			this.MainLessSigFigButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainLessSigFigButton.Location = new System.Drawing.Point(104, 67);
			this.MainLessSigFigButton.Name = "MainLessSigFigButton";
			this.MainLessSigFigButton.Size = new System.Drawing.Size(58, 26);
			this.MainLessSigFigButton.TabIndex = 6;
			this.MainLessSigFigButton.Text = "->.00";
			this.MainLessSigFigButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.MainLessSigFigButton.UseVisualStyleBackColor = true;
			this.MainLessSigFigButton.Click += new System.EventHandler(this.MainLessSigFigButton_Click);
			// 
			// MainMoreSigFigButton
			// 
			this.MainMoreSigFigButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainMoreSigFigButton.Location = new System.Drawing.Point(7, 67);
			this.MainMoreSigFigButton.Name = "MainMoreSigFigButton";
			this.MainMoreSigFigButton.Size = new System.Drawing.Size(58, 26);
			this.MainMoreSigFigButton.TabIndex = 5;
			this.MainMoreSigFigButton.Text = "<-.000";
			this.MainMoreSigFigButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.MainMoreSigFigButton.UseVisualStyleBackColor = true;
			this.MainMoreSigFigButton.Click += new System.EventHandler(this.MainMoreSigFigButton_Click);
			// 
			// MainRangeSelectionLabel
			// 
			this.MainRangeSelectionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainRangeSelectionLabel.Location = new System.Drawing.Point(368, 75);
			this.MainRangeSelectionLabel.Name = "MainRangeSelectionLabel";
			this.MainRangeSelectionLabel.Size = new System.Drawing.Size(158, 21);
			this.MainRangeSelectionLabel.TabIndex = 4;
			this.MainRangeSelectionLabel.Text = "Range Selection";
			this.MainRangeSelectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MainZeroButton
			// 
			this.MainZeroButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainZeroButton.Location = new System.Drawing.Point(171, 35);
			this.MainZeroButton.Name = "MainZeroButton";
			this.MainZeroButton.Size = new System.Drawing.Size(84, 56);
			this.MainZeroButton.TabIndex = 2;
			this.MainZeroButton.Text = "Zero";
			this.MainZeroButton.UseVisualStyleBackColor = true;
			this.MainZeroButton.Click += new System.EventHandler(this.MainZeroButton_Click);
			// 
			// MainDataDisplayLabel
			// 
			this.MainDataDisplayLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainDataDisplayLabel.Location = new System.Drawing.Point(7, 14);
			this.MainDataDisplayLabel.Name = "MainDataDisplayLabel";
			this.MainDataDisplayLabel.Size = new System.Drawing.Size(155, 18);
			this.MainDataDisplayLabel.TabIndex = 1;
			this.MainDataDisplayLabel.Text = "Current";
			this.MainDataDisplayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MainDataDisplayTB
			// 
			this.MainDataDisplayTB.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainDataDisplayTB.Location = new System.Drawing.Point(7, 35);
			this.MainDataDisplayTB.Name = "MainDataDisplayTB";
			this.MainDataDisplayTB.Size = new System.Drawing.Size(155, 31);
			this.MainDataDisplayTB.TabIndex = 0;
			this.MainDataDisplayTB.Text = "Initializing...";
			this.MainDataDisplayTB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.HelpToolStripMenuItem1});
			this.menuStrip1.Location = new System.Drawing.Point(3, -1);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(89, 24);
			this.menuStrip1.TabIndex = 5;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.clearAllZeroLevelsToolStripMenuItem,
            this.eraseToolStripMenuItem,
            this.saveFlashSetupAndRangeSelectionToolStripMenuItem,
            this.restoreDefaultsToolStripMenuItem,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// clearAllZeroLevelsToolStripMenuItem
			// 
			this.clearAllZeroLevelsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectedDeviceToolStripMenuItem1,
            this.checkedDevicesToolStripMenuItem1,
            this.allDevicesToolStripMenuItem});
			this.clearAllZeroLevelsToolStripMenuItem.Name = "clearAllZeroLevelsToolStripMenuItem";
			this.clearAllZeroLevelsToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.clearAllZeroLevelsToolStripMenuItem.Text = "Clear Zero Levels";
			// 
			// selectedDeviceToolStripMenuItem1
			// 
			this.selectedDeviceToolStripMenuItem1.Name = "selectedDeviceToolStripMenuItem1";
			this.selectedDeviceToolStripMenuItem1.Size = new System.Drawing.Size(163, 22);
			this.selectedDeviceToolStripMenuItem1.Text = "Selected Device";
			this.selectedDeviceToolStripMenuItem1.Click += new System.EventHandler(this.selectedDeviceToolStripMenuItem1_Click);
			// 
			// checkedDevicesToolStripMenuItem1
			// 
			this.checkedDevicesToolStripMenuItem1.Name = "checkedDevicesToolStripMenuItem1";
			this.checkedDevicesToolStripMenuItem1.Size = new System.Drawing.Size(163, 22);
			this.checkedDevicesToolStripMenuItem1.Text = "Checked Devices";
			this.checkedDevicesToolStripMenuItem1.Click += new System.EventHandler(this.checkedDevicesToolStripMenuItem1_Click);
			// 
			// allDevicesToolStripMenuItem
			// 
			this.allDevicesToolStripMenuItem.Name = "allDevicesToolStripMenuItem";
			this.allDevicesToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.allDevicesToolStripMenuItem.Text = "All Devices";
			this.allDevicesToolStripMenuItem.Click += new System.EventHandler(this.allDevicesToolStripMenuItem_Click);
			// 
			// eraseToolStripMenuItem
			// 
			this.eraseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectedDeviceToolStripMenuItem,
            this.checkedDevicesToolStripMenuItem,
            this.allDevicesToolStripMenuItem1});
			this.eraseToolStripMenuItem.Name = "eraseToolStripMenuItem";
			this.eraseToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.eraseToolStripMenuItem.Text = "Erase Data";
			// 
			// selectedDeviceToolStripMenuItem
			// 
			this.selectedDeviceToolStripMenuItem.Name = "selectedDeviceToolStripMenuItem";
			this.selectedDeviceToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.selectedDeviceToolStripMenuItem.Text = "Selected Device";
			this.selectedDeviceToolStripMenuItem.Click += new System.EventHandler(this.selectedDeviceToolStripMenuItem_Click);
			// 
			// checkedDevicesToolStripMenuItem
			// 
			this.checkedDevicesToolStripMenuItem.Name = "checkedDevicesToolStripMenuItem";
			this.checkedDevicesToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.checkedDevicesToolStripMenuItem.Text = "Checked Devices";
			this.checkedDevicesToolStripMenuItem.Click += new System.EventHandler(this.checkedDevicesToolStripMenuItem_Click);
			// 
			// allDevicesToolStripMenuItem1
			// 
			this.allDevicesToolStripMenuItem1.Name = "allDevicesToolStripMenuItem1";
			this.allDevicesToolStripMenuItem1.Size = new System.Drawing.Size(163, 22);
			this.allDevicesToolStripMenuItem1.Text = "All Devices";
			this.allDevicesToolStripMenuItem1.Click += new System.EventHandler(this.allDevicesToolStripMenuItem1_Click);
			// 
			// saveFlashSetupAndRangeSelectionToolStripMenuItem
			// 
			this.saveFlashSetupAndRangeSelectionToolStripMenuItem.Name = "saveFlashSetupAndRangeSelectionToolStripMenuItem";
			this.saveFlashSetupAndRangeSelectionToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.saveFlashSetupAndRangeSelectionToolStripMenuItem.Text = "Save Flash Setup";
			this.saveFlashSetupAndRangeSelectionToolStripMenuItem.Click += new System.EventHandler(this.saveFlashSetupAndRangeSelectionToolStripMenuItem_Click);
			// 
			// restoreDefaultsToolStripMenuItem
			// 
			this.restoreDefaultsToolStripMenuItem.Name = "restoreDefaultsToolStripMenuItem";
			this.restoreDefaultsToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.restoreDefaultsToolStripMenuItem.Text = "Restore Defaults";
			this.restoreDefaultsToolStripMenuItem.Click += new System.EventHandler(this.restoreDefaultsToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// HelpToolStripMenuItem1
			// 
			this.HelpToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FlashHelpToolStripMenuItem});
			this.HelpToolStripMenuItem1.Name = "HelpToolStripMenuItem1";
			this.HelpToolStripMenuItem1.Size = new System.Drawing.Size(44, 20);
			this.HelpToolStripMenuItem1.Text = "Help";
			// 
			// FlashHelpToolStripMenuItem
			// 
			this.FlashHelpToolStripMenuItem.Name = "FlashHelpToolStripMenuItem";
			this.FlashHelpToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
			this.FlashHelpToolStripMenuItem.Text = "Flash Help";
			this.FlashHelpToolStripMenuItem.Click += new System.EventHandler(this.FlashHelpToolStripMenuItem_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(934, 613);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.splitContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Flash";
			this.DeviceTreeContextMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.FlashProfileDGV)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.FriendlyNameGB.ResumeLayout(false);
			this.FriendlyNameGB.PerformLayout();
			this.DefaultMessagePanel.ResumeLayout(false);
			this.CheckedDevicesGB.ResumeLayout(false);
			this.CheckedDevicesGB.PerformLayout();
			this.MainTabControl.ResumeLayout(false);
			this.FlashSetupTab.ResumeLayout(false);
			this.FlashDataCaptureOptionsGB.ResumeLayout(false);
			this.FlashDataCaptureOptionsGB.PerformLayout();
			this.FlashSetupIntTimeGB.ResumeLayout(false);
			this.FlashSetupIntTimeGB.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.FlashIntegrationTimeUD)).EndInit();
			this.FlashSetupIntUnitsPanel.ResumeLayout(false);
			this.FlashSetupIntUnitsPanel.PerformLayout();
			this.FlashSignalSensitivityGB.ResumeLayout(false);
			this.FlashSetupTriggerGB.ResumeLayout(false);
			this.FlashSetupTriggerGB.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.FlashTriggerTimeoutUD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FlashTriggerOutDelayUD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FlashTriggerLightLevelPrelayUD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FlashTriggerInPrelayUD)).EndInit();
			this.FlashCaptureTab.ResumeLayout(false);
			this.FlashCaptureTab.PerformLayout();
			this.CaptureCheckedDevicesGB.ResumeLayout(false);
			this.CaptureSelectedDeviceGB.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.FlashResultsDGV)).EndInit();
			this.FlashProfileTab.ResumeLayout(false);
			this.FlashProfileTab.PerformLayout();
			this.FlashProfileCheckedDevicesGB.ResumeLayout(false);
			this.FlashProfileSelectedDeviceGB.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.FlashProfileChart)).EndInit();
			this.RepeatingProfileSetupTab.ResumeLayout(false);
			this.RepeatingProfileSetupTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_capture_time_ms_ud)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_capture_count_ud)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_timeout_secs_ud)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_factor_ud)).EndInit();
			this.RepeatingProfileTab.ResumeLayout(false);
			this.RepeatingProfileTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.getpeak_dgv)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.getpeak_chart_1)).EndInit();
			this.SelectedDeviceGB.ResumeLayout(false);
			this.SelectedDeviceGB.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainFactorSelectUD)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ContextMenuStrip DeviceTreeContextMenu;
		private System.Windows.Forms.ToolStripMenuItem DeviceTreeTSMSetFriendlyName;
		private System.Windows.Forms.ToolStripMenuItem DeviceTreeTSMClearFriendlyName;
		private System.Windows.Forms.DataGridView FlashProfileDGV;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashProfileDGVTimeCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashProfileDGVDeviceCol1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.GroupBox FriendlyNameGB;
		private System.Windows.Forms.Button FriendlyNameCancelButton;
		private System.Windows.Forms.Button FriendlyNameStoreButton;
		private System.Windows.Forms.TextBox FriendlyNameTB;
		private System.Windows.Forms.TreeView DeviceTreeView;
		private System.Windows.Forms.Panel DefaultMessagePanel;
		private System.Windows.Forms.ProgressBar DefaultProgressBar;
		private System.Windows.Forms.Label DefaultLabel;
		private System.Windows.Forms.GroupBox CheckedDevicesGB;
		private System.Windows.Forms.CheckBox checked_devices_5V_bias_CB;
		private System.Windows.Forms.Button CheckedDevicesZeroButton;
		private System.Windows.Forms.ComboBox CheckedDevicesRangeSelectionCB;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabControl MainTabControl;
		private System.Windows.Forms.TabPage FlashSetupTab;
		private System.Windows.Forms.GroupBox FlashDataCaptureOptionsGB;
		private System.Windows.Forms.CheckBox FlashSaveOnlyAboveMinCB;
		private System.Windows.Forms.GroupBox FlashSetupIntTimeGB;
		private System.Windows.Forms.NumericUpDown FlashIntegrationTimeUD;
		private System.Windows.Forms.Panel FlashSetupIntUnitsPanel;
		private System.Windows.Forms.RadioButton FlashIntegrationTimeSecButton;
		private System.Windows.Forms.RadioButton FlashIntegrationTimeMSButton;
		private System.Windows.Forms.Label FlashSetupIntTimeLabel;
		private System.Windows.Forms.GroupBox FlashSignalSensitivityGB;
		private System.Windows.Forms.Button FlashSetupAutoSetButton;
		private System.Windows.Forms.GroupBox FlashSetupTriggerGB;
		private System.Windows.Forms.Label FlashTriggerTimeoutUnitsLabel;
		private System.Windows.Forms.NumericUpDown FlashTriggerTimeoutUD;
		private System.Windows.Forms.Label FlashTriggerTimeoutLabel;
		private System.Windows.Forms.ComboBox FlashTriggerOutDelayCB;
		private System.Windows.Forms.ComboBox FlashTriggerInPrelayCB;
		private System.Windows.Forms.Label FlashLightLevelPrelayUnitsLabel;
		private System.Windows.Forms.Label FlashTriggerInPrelayUnitsLabel;
		private System.Windows.Forms.Label FlashTriggerOutDelayUnitsLabel;
		private System.Windows.Forms.Label FlashTriggerInSignalLabel;
		private System.Windows.Forms.Label FlashTriggerOutSignalLabel;
		private System.Windows.Forms.Label FlashLightLevelPrelayLabel;
		private System.Windows.Forms.Label FlashTriggerInPrelayLabel;
		private System.Windows.Forms.Label FlashTriggerOutDelayLabel;
		private System.Windows.Forms.Label FlashTriggerLightLevelLabel;
		private System.Windows.Forms.TextBox FlashTriggerLightLevelTB;
		private System.Windows.Forms.NumericUpDown FlashTriggerOutDelayUD;
		private System.Windows.Forms.NumericUpDown FlashTriggerLightLevelPrelayUD;
		private System.Windows.Forms.NumericUpDown FlashTriggerInPrelayUD;
		private System.Windows.Forms.RadioButton FlashTriggerManualButton;
		private System.Windows.Forms.RadioButton FlashTriggerLightLevelButton;
		private System.Windows.Forms.RadioButton FlashTriggerOutButton;
		private System.Windows.Forms.RadioButton FlashTriggerInButton;
		private System.Windows.Forms.TabPage FlashCaptureTab;
		private System.Windows.Forms.CheckBox FlashCaptureAutoFilenameCB;
		private System.Windows.Forms.Button FlashCaptureSaveToFileButton;
		private System.Windows.Forms.GroupBox CaptureCheckedDevicesGB;
		private System.Windows.Forms.Button FlashCaptureAllRepeatedButton;
		private System.Windows.Forms.Button FlashCaptureAllButton;
		private System.Windows.Forms.GroupBox CaptureSelectedDeviceGB;
		private System.Windows.Forms.Button FlashCaptureRepeatedButton;
		private System.Windows.Forms.Button FlashCaptureButton;
		private System.Windows.Forms.DataGridView FlashResultsDGV;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashResultsMeterCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashResultsAverageCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashResultsPeakCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashResultsIntegralCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashResultsTimeOver10Col;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashResultsPeakPercCol;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashResultsRange;
		private System.Windows.Forms.DataGridViewTextBoxColumn FlashResultsSensitivity;
		private System.Windows.Forms.Label FlashCaptureErrorLabel;
		private System.Windows.Forms.TabPage FlashProfileTab;
		private System.Windows.Forms.Label FlashProfileDataTableNoteLabel;
		private System.Windows.Forms.CheckBox FlashProfileAutoFilenameCB;
		private System.Windows.Forms.Button FlashProfileSaveToFileButton;
		private System.Windows.Forms.Label FlashProfileInfoLabel;
		private System.Windows.Forms.Label FlashProfileErrorLabel;
		private System.Windows.Forms.GroupBox FlashProfileCheckedDevicesGB;
		private System.Windows.Forms.Button CapturePlusProfileCheckedButton;
		private System.Windows.Forms.GroupBox FlashProfileSelectedDeviceGB;
		private System.Windows.Forms.Button CapturePlusProfileSelectedButton;
		private System.Windows.Forms.DataVisualization.Charting.Chart FlashProfileChart;
		private System.Windows.Forms.TabPage RepeatingProfileSetupTab;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown getpeak_capture_time_ms_ud;
		private System.Windows.Forms.NumericUpDown getpeak_capture_count_ud;
		private System.Windows.Forms.NumericUpDown getpeak_timeout_secs_ud;
		private System.Windows.Forms.NumericUpDown getpeak_factor_ud;
		private System.Windows.Forms.ComboBox getpeak_type_cb;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabPage RepeatingProfileTab;
		private System.Windows.Forms.Button getpeak_low_light_button;
		private System.Windows.Forms.Button getpeak_med_light_button;
		private System.Windows.Forms.Button getpeak_high_light_button;
		private System.Windows.Forms.TextBox getpeaks_frequency_tb;
		private System.Windows.Forms.Label getpeaks_frequency_label;
		private System.Windows.Forms.TextBox getpeaks_num_peaks_tb;
		private System.Windows.Forms.Label getpeak_num_peaks_label;
		private System.Windows.Forms.TextBox getpeak_integral_tb;
		private System.Windows.Forms.Label getpeak_integral_label;
		private System.Windows.Forms.DataGridView getpeak_dgv;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckBox RepeatingProfileAutoFilenameCB;
		private System.Windows.Forms.Button RepeatingProfileSaveToFileButton;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button getpeak_selected_button;
		private System.Windows.Forms.Label getpeak_error_label;
		private System.Windows.Forms.DataVisualization.Charting.Chart getpeak_chart_1;
		private System.Windows.Forms.GroupBox SelectedDeviceGB;
		private System.Windows.Forms.CheckBox selected_device_5V_bias_CB;
		private System.Windows.Forms.ComboBox SelectedDeviceRangeSelectionCB;
		private System.Windows.Forms.NumericUpDown MainFactorSelectUD;
		private System.Windows.Forms.Label MainFactorSensitivityLabel;
		private System.Windows.Forms.Label MainFactorIDLabel;
		private System.Windows.Forms.Label MainFactorSelectLabel;
		private System.Windows.Forms.Button MainDataDisplayButton;
		private System.Windows.Forms.Button MainLessSigFigButton;
		private System.Windows.Forms.Button MainMoreSigFigButton;
		private System.Windows.Forms.Label MainRangeSelectionLabel;
		private System.Windows.Forms.Button MainZeroButton;
		private System.Windows.Forms.Label MainDataDisplayLabel;
		private System.Windows.Forms.TextBox MainDataDisplayTB;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearAllZeroLevelsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem selectedDeviceToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem checkedDevicesToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem allDevicesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem eraseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem selectedDeviceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem checkedDevicesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem allDevicesToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem saveFlashSetupAndRangeSelectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem restoreDefaultsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem HelpToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem FlashHelpToolStripMenuItem;
	}
}
