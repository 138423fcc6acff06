/*
 * Builds the settings window in code: a grid of attached loggers, inputs for the GPRS account,
 * roaming, band and optional custom FTP details, and Load, Save and Send buttons. ReadSettings and
 * ShowSettings copy values between the inputs and InternationalisationCore.Settings, so the core
 * sees only what the inputs held at the last ReadSettings. The core's events are posted to the
 * window thread, where they refresh the grid, status text, diagnostics and progress bar. Closing
 * the window stops the core and saves the stored settings.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Valmebex.GPRSInternationalisation.Properties;
using Valmebex.Logger.DeltaSeries;

namespace Valmebex.GPRSInternationalisation
{
	/// <summary>
	/// The main window: the attached loggers, the GPRS settings to send to them, and the sending
	/// itself. The core raises its events on worker threads, so every handler is run on the
	/// window's thread.
	/// </summary>
	public class MainForm : Form
	{
		private readonly InternationalisationCore m_Core;

		/// <summary>
		/// Only ShowLoggers adds rows, and it tags each row with its DeltaLogger. Users cannot add
		/// or delete rows.
		/// </summary>
		private readonly DataGridView m_LoggerGrid = new DataGridView { Name = "loggerGrid", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
		private readonly TextBox m_Gateway = new TextBox();
		private readonly TextBox m_User = new TextBox();
		private readonly TextBox m_Password = new TextBox { UseSystemPasswordChar = true };
		private readonly CheckBox m_PhoneAsCredentials = new CheckBox { Text = "Use the SIM's phone number as credentials", AutoSize = true };
		private readonly CheckBox m_RoamingSim = new CheckBox { Text = "Roaming SIM", AutoSize = true };
		private readonly CheckBox m_ChangeFrequency = new CheckBox { Text = "Change frequency", AutoSize = true };
		private readonly ComboBox m_Band = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Title" };
		private readonly CheckBox m_ChangeFtpDetails = new CheckBox { Text = "Change FTP details", AutoSize = true };
		private readonly TextBox m_FtpServer = new TextBox();
		private readonly TextBox m_FtpUser = new TextBox();
		private readonly TextBox m_FtpPassword = new TextBox { UseSystemPasswordChar = true };
		private readonly CheckBox m_FtpPassive = new CheckBox { Name = "ftpPassive", Text = "Passive", AutoSize = true };
		private readonly CheckBox m_CustomFtpServer = new CheckBox { Text = "Use a custom server", AutoSize = true };
		private readonly TextBox m_Diagnostics = new TextBox { Name = "diagnostics", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
		private readonly ToolStripStatusLabel m_Status = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
		private readonly ToolStripProgressBar m_Progress = new ToolStripProgressBar { Visible = false, Step = 1 };

		public MainForm()
		{
			// Loads the stored settings before Settings.Current is read further down.
			Settings.Load();
			Text = "GPRS Setup Utility";
			// Developer mode adds the 160-pixel diagnostics panel, which is why the height grows
			// from 560 to 720.
			ClientSize = new Size(640, ModeSwitches.IsDeveloperMode ? 720 : 560);

			m_LoggerGrid.Columns.Add("Serial", "Serial number");
			m_LoggerGrid.Columns.Add("Type", "Type");
			m_LoggerGrid.Columns.Add("Phone", "Phone number");
			// Only the phone number column stays editable. LoggerGrid_CellEndEdit writes its edits
			// to the logger's host block.
			m_LoggerGrid.Columns[0].ReadOnly = m_LoggerGrid.Columns[1].ReadOnly = true;
			m_LoggerGrid.CellEndEdit += LoggerGrid_CellEndEdit;
			m_Band.Items.AddRange(FrequencyBand.GetBandList().ToArray());
			// Selecting the first band keeps SelectedItem set for the cast in ReadSettings. This
			// needs at least one band, because index 0 on an empty list throws.
			m_Band.SelectedIndex = 0;

			TableLayoutPanel settings = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
			settings.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			settings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			AddRow(settings, "Gateway (APN)", m_Gateway);
			AddRow(settings, "User", m_User);
			AddRow(settings, "Password", m_Password);
			AddRow(settings, null, m_PhoneAsCredentials);
			AddRow(settings, null, m_RoamingSim);
			AddRow(settings, null, m_ChangeFtpDetails);
			// The check box goes in the label column, so enabling a band change and choosing the
			// band share one row.
			AddRow(settings, m_ChangeFrequency, m_Band);
			if (ModeSwitches.IsCustomFtpMode)
			{
				AddRow(settings, null, m_CustomFtpServer);
				AddRow(settings, "FTP server", m_FtpServer);
				AddRow(settings, "FTP user", m_FtpUser);
				AddRow(settings, "FTP password", m_FtpPassword);
				AddRow(settings, null, m_FtpPassive);
			}
			// AddRow always adds two controls per row. For example, the 14 base controls give 7
			// rows, and the 24 controls in custom FTP mode give 12.
			settings.RowCount = settings.Controls.Count / 2;

			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(MakeButton("Send", SendButton_Click));
			buttons.Controls.Add(MakeButton("Save...", SaveButton_Click));
			buttons.Controls.Add(MakeButton("Load...", LoadButton_Click));

			StatusStrip statusStrip = new StatusStrip();
			statusStrip.Items.AddRange(new ToolStripItem[] { m_Status, m_Progress });

			SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			split.Panel1.Controls.Add(m_LoggerGrid);
			split.Panel2.Controls.Add(settings);
			// WinForms docks the last-added controls first. So the status strip takes the bottom
			// edge, the buttons sit above it, the diagnostics panel sits above those, and the
			// split fills what is left.
			Controls.Add(split);
			if (ModeSwitches.IsDeveloperMode)
				Controls.Add(new Panel { Dock = DockStyle.Bottom, Height = 160, Controls = { m_Diagnostics } });
			Controls.Add(buttons);
			Controls.Add(statusStrip);
			split.SplitterDistance = 130;

			// The core must exist before ShowSettings reads its settings. The stored private APN
			// values seed it.
			m_Core = new InternationalisationCore();
			m_Core.Settings.Gateway = Settings.Current.PrivateAPNGateway;
			m_Core.Settings.User = Settings.Current.PrivateAPNUsername;
			m_Core.Settings.Password = Settings.Current.PrivateAPNPassword;
			ShowSettings();

			m_Core.ConnectedLoggerNumberChanged += (sender, e) => OnWindowThread(ShowLoggers);
			m_Core.EnableLoggerList += args => OnWindowThread(() => { m_LoggerGrid.Enabled = args.Enable; ShowLoggers(); });
			m_Core.StatusMessage += (sender, args) => OnWindowThread(() => m_Status.Text = args.ErrorMessage);
			m_Core.ShowMessage += (sender, args) => OnWindowThread(() => MessageBox.Show(this, args.ErrorMessage, Text));
			m_Core.DiagnosticMessage += (sender, args) => OnWindowThread(() => m_Diagnostics.AppendText(args.ErrorMessage));
			// Each update advances the bar by its Step of 1, toward the maximum set in
			// SendButton_Click.
			m_Core.ProgressBarUpdate += (sender, e) => OnWindowThread(() => m_Progress.PerformStep());
			m_Core.ProgressBarClose += (sender, args) => OnWindowThread(() =>
			{
				m_Progress.Visible = false;
				m_Status.Text = Resources.srReady;
				MessageBox.Show(this, args.ErrorMessage, Text);
			});
			FormClosed += (sender, e) =>
			{
				m_Core.Stop();
				Settings.Save();
			};
		}

		private static void AddRow(TableLayoutPanel table, object label, Control input)
		{
			// A Control passed as the label is placed as it is. A string becomes a left-anchored
			// Label, and null gives an empty one, so every row still fills two cells.
			Control labelControl = label as Control ?? new Label { Text = (string)label ?? string.Empty, AutoSize = true, Anchor = AnchorStyles.Left };
			input.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			table.Controls.Add(labelControl);
			table.Controls.Add(input);
		}

		private static Button MakeButton(string text, EventHandler click)
		{
			Button button = new Button { Text = text, AutoSize = true };
			button.Click += click;
			return button;
		}

		private void OnWindowThread(Action action)
		{
			// Calls that arrive before the handle exists or after disposal are dropped, because
			// BeginInvoke needs a live handle. The action runs later, so the worker thread that
			// raised the event does not wait.
			if (IsHandleCreated && !IsDisposed)
				BeginInvoke(action);
		}

		private void ShowLoggers()
		{
			// A refresh is skipped while a phone number is being edited, because clearing the rows
			// would lose the edit. The grid then keeps its old rows until the next event.
			if (m_LoggerGrid.IsCurrentCellInEditMode)
				return;
			m_LoggerGrid.Rows.Clear();
			foreach (DeltaLogger logger in m_Core.DeltaManager.AttachedLoggers)
			{
				int row = m_LoggerGrid.Rows.Add(logger.Config.SerialNumber, logger.Config.LoggerInformation.Name, logger.Config.HostBlock.PhoneNumber.Value);
				m_LoggerGrid.Rows[row].Tag = logger;
			}
			// Roaming can be chosen only while the core's LoggersSupportRoaming is true. Otherwise
			// the box is also unchecked, so ReadSettings passes false.
			m_RoamingSim.Enabled = m_Core.LoggersSupportRoaming;
			if (!m_RoamingSim.Enabled)
				m_RoamingSim.Checked = false;
		}

		private void LoggerGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DeltaLogger logger = (DeltaLogger)m_LoggerGrid.Rows[e.RowIndex].Tag;
			// Convert.ToString turns a cleared cell's null into an empty string.
			logger.Config.HostBlock.PhoneNumber.Value = Convert.ToString(m_LoggerGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
		}

		/// <summary> Puts what the window shows into the core's settings. </summary>
		private void ReadSettings()
		{
			GPRSSettings settings = m_Core.Settings;
			settings.Gateway = m_Gateway.Text;
			settings.User = m_User.Text;
			settings.Password = m_Password.Text;
			settings.SetPhoneAsCredentials = m_PhoneAsCredentials.Checked;
			settings.IsRoamingSim = m_RoamingSim.Checked;
			settings.ChangeFrequency = m_ChangeFrequency.Checked;
			// The cast holds because the combo box is filled only from GetBandList.
			settings.Band = (FrequencyBand)m_Band.SelectedItem;
			settings.ChangeFtpDetails = m_ChangeFtpDetails.Checked;
			// Outside custom FTP mode the FTP inputs are never shown, so the core's custom server
			// flag and FTP details are left as they were.
			if (ModeSwitches.IsCustomFtpMode)
			{
				settings.IsCustomFtpServer = m_CustomFtpServer.Checked;
				settings.FTPDetails = new FTPSettings { ServerAddress = m_FtpServer.Text, Username = m_FtpUser.Text, Password = m_FtpPassword.Text, PassiveFlag = m_FtpPassive.Checked };
			}
		}

		/// <summary> Shows the core's settings in the window. </summary>
		private void ShowSettings()
		{
			GPRSSettings settings = m_Core.Settings;
			m_Gateway.Text = settings.Gateway;
			m_User.Text = settings.User;
			m_Password.Text = settings.Password;
			m_PhoneAsCredentials.Checked = settings.SetPhoneAsCredentials;
			m_RoamingSim.Checked = settings.IsRoamingSim;
			m_ChangeFrequency.Checked = settings.ChangeFrequency;
			// A null band is replaced by a new FrequencyBand. Which entry ends up selected then
			// depends on how that instance compares with the listed bands.
			m_Band.SelectedItem = settings.Band ?? new FrequencyBand();
			m_ChangeFtpDetails.Checked = settings.ChangeFtpDetails;
			m_CustomFtpServer.Checked = settings.IsCustomFtpServer;
			if (settings.FTPDetails != null)
			{
				m_FtpServer.Text = settings.FTPDetails.ServerAddress;
				m_FtpUser.Text = settings.FTPDetails.Username;
				m_FtpPassword.Text = settings.FTPDetails.Password;
				m_FtpPassive.Checked = settings.FTPDetails.PassiveFlag;
			}
		}

		private void SendButton_Click(object sender, EventArgs e)
		{
			// This check comes before the inputs are read, so the core's settings stay untouched
			// when no logger is enabled.
			if (!m_Core.EnabledAttachedLoggers.Any())
			{
				MessageBox.Show(this, Resources.srNoLoggerConnected, Text);
				return;
			}
			ReadSettings();
			if (!m_Core.CheckValues())
			{
				MessageBox.Show(this, Resources.srFTPDetailsIncomplete, Resources.srWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			m_Status.Text = Resources.srSending;
			// Two steps per enabled logger plus one: three loggers, for example, give a maximum of
			// 7.
			m_Progress.Maximum = m_Core.EnabledAttachedLoggers.Count() * 2 + 1;
			m_Progress.Value = 0;
			m_Progress.Visible = true;
			// The sending runs in the core. ProgressBarClose later hides the bar, resets the
			// status and shows the result message.
			m_Core.SendingSettings();
		}

		private void LoadButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog { Filter = Resources.srSettingsFiles })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// The inputs are refreshed from the core only after the file has been loaded
					// into it.
					m_Core.LoadSettings(dialog.FileName);
					ShowSettings();
				}
			}
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			// The inputs are copied into the core before the dialog opens, so the core keeps them
			// even if the dialog is cancelled.
			ReadSettings();
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = Resources.srSettingsFiles })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					m_Core.SaveSettings(dialog.FileName);
			}
		}
	}
}
