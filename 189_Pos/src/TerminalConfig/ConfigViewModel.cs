/*
 * Backs the terminal configuration screen. The constructor looks for a Register file, then a
 * Kitchen file, next to the executable and ends the process if neither exists. It then loads that
 * file into one settings object and copies its values into trimmed string properties for binding.
 * Each setter raises change notification and re-queries the Save command. Saving validates every
 * field, writes the values back into the same settings object and saves it.
 */
using Syrator; using Syrator.Collections.Generic; using Syrator.Foundation; using Pos.Kitchen; using Pos.Register; using Pos.Windows; using System; using System.Collections.Generic; using System.IO; using System.Linq; using System.Reflection; using System.Windows; using System.Windows.Input;
namespace TerminalConfig
{
	class ConfigViewModel : ViewModelBase
	{
		/// <summary>
		/// Typed as the shared base so that Register and Kitchen files follow the same load and
		/// save path; Save writes this same instance back.
		/// </summary>
		private PosClientSettings _settings;

		private string _backupEndPointHost;
		public string BackupEndPointHost
		{
			get
			{
				return _backupEndPointHost;
			}
			set
			{
				// The comparison uses the untrimmed value, so assigning " a " while "a" is stored
				// still re-stores "a" and raises notification again; a null assignment throws at
				// Trim.
				if (_backupEndPointHost != value)
				{
					_backupEndPointHost = value.Trim();
					NotifyOfPropertyChange(() => BackupEndPointHost);
					// The null check is needed because SearchConfig sets ConfigFileName from the
					// constructor before SaveCommand is created.
					if (SaveCommand != null)
					{
						(SaveCommand as Command).RaiseCanExecuteChanged();
					}
				}
			}
		}

		private string _backupEndPointPort;
		public string BackupEndPointPort
		{
			get
			{
				return _backupEndPointPort;
			}
			set
			{
				if (_backupEndPointPort != value)
				{
					_backupEndPointPort = value.Trim();
					NotifyOfPropertyChange(() => BackupEndPointPort);
					if (SaveCommand != null)
					{
						(SaveCommand as Command).RaiseCanExecuteChanged();
					}
				}
			}
		}

		private string _configFileName;
		public string ConfigFileName
		{
			get
			{
				return _configFileName;
			}
			set
			{
				if (_configFileName != value)
				{
					_configFileName = value.Trim();
					NotifyOfPropertyChange(() => ConfigFileName);
					if (SaveCommand != null)
					{
						(SaveCommand as Command).RaiseCanExecuteChanged();
					}
				}
			}
		}

		private string _endPointHost;
		public string EndPointHost
		{
			get
			{
				return _endPointHost;
			}
			set
			{
				if (_endPointHost != value)
				{
					_endPointHost = value.Trim();
					NotifyOfPropertyChange(() => EndPointHost);
					if (SaveCommand != null)
					{
						(SaveCommand as Command).RaiseCanExecuteChanged();
					}
				}
			}
		}


		private string _endPointPort;
		public string EndPointPort
		{
			get
			{
				return _endPointPort;
			}
			set
			{
				if (_endPointPort != value)
				{
					_endPointPort = value.Trim();
					NotifyOfPropertyChange(() => EndPointPort);
					if (SaveCommand != null)
					{
						(SaveCommand as Command).RaiseCanExecuteChanged();
					}
				}
			}
		}

		private string _locationID;
		public string LocationID
		{
			get
			{
				return _locationID;
			}
			set
			{
				if (_locationID != value)
				{
					_locationID = value.Trim();
					NotifyOfPropertyChange(() => LocationID);
					if (SaveCommand != null)
					{
						(SaveCommand as Command).RaiseCanExecuteChanged();
					}
				}
			}
		}

		private string _terminalNumber;
		public string TerminalNumber
		{
			get
			{
				return _terminalNumber;
			}
			set
			{
				if (_terminalNumber != value)
				{
					_terminalNumber = value.Trim();
					NotifyOfPropertyChange(() => TerminalNumber);
					if (SaveCommand != null)
					{
						(SaveCommand as Command).RaiseCanExecuteChanged();
					}
				}
			}
		}

		public ICommand SaveCommand { get; private set; }
		public ICommand ExitCommand { get; private set; }

		public ConfigViewModel()
		{
			// Runs before the commands exist. If no file is found, a warning is shown and the
			// process exits with code -1.
			if (!SearchConfig())
			{
				string message = Properties.Resources.CONFIG_NOT_FOUND;
				MessageBox.Show(message, Properties.Resources.MESSAGE_BOX_TITLE_FILE_NOT_FOUND, MessageBoxButton.OK, MessageBoxImage.Warning);
				Environment.Exit(-1);
				return;
			}

			// The commands are created before LoadSettings, so the setters it calls refresh the
			// Save button's enabled state.
			SaveCommand = new Command(SaveCommandHandler, CanExecuteSaveCommandHandler);
			ExitCommand = new Command(ExitCommandHandler);

			LoadSettings();
		}

		private void LoadSettings()
		{
			// Matches the exact file name found by SearchConfig; any other name leaves _settings
			// unassigned.
			switch (ConfigFileName)
			{
				case "Register.cfg":
					_settings = Settings.Load<RegisterClientSettings>(ConfigFileName);
					break;
				case "Kitchen.cfg":
					_settings = Settings.Load<KitchenClientSettings>(ConfigFileName);
					break;
			}
			LocationID = _settings.LocationId.ToString();

			TerminalNumber = _settings.TerminalNumber.ToString();

			// The main endpoint is read as IPEndPointSettings for its host and port.
			EndPointHost = (_settings.Connection.EndPoint as IPEndPointSettings).Host;

			EndPointPort = (_settings.Connection.EndPoint as IPEndPointSettings).Port.ToString();

			// With no backup endpoint, both backup fields stay null, which validation and save
			// treat as empty.
			if (_settings.Connection.BackupEndPoint != null)
			{
				BackupEndPointHost = (_settings.Connection.BackupEndPoint as IPEndPointSettings).Host;
				BackupEndPointPort = (_settings.Connection.BackupEndPoint as IPEndPointSettings).Port.ToString();
			}
		}

		private void ExitCommandHandler(object o)
		{
			// Ends the process with code -1 without saving anything.
			Environment.Exit(-1);
		}

		private void SaveCommandHandler(object o)
		{
			try
			{
				if (!ValidateSettings())
				{
					return;
				}

				// The Guid is replaced only when the text differs from the stored Guid's string
				// form. Uppercase input differs from the lowercase form and is re-parsed into an
				// equal Guid.
				if (_settings.LocationId.ToString() != LocationID)
				{
					_settings.LocationId = new Guid(LocationID);
				}
				// Validation checks for Int32, but this converts to Int16, so a value such as
				// 40000 passes validation, throws OverflowException here and is reported by the
				// catch below.
				_settings.TerminalNumber = Convert.ToInt16(TerminalNumber);

				var endPoint = (IPEndPointSettings)_settings.Connection.EndPoint;
				endPoint.Host = EndPointHost;
				endPoint.Port = Convert.ToInt32(EndPointPort);

				// An empty override collection is set to null before saving.
				if (endPoint.CertificateOverrides.IsNullOrEmpty())
				{
					endPoint.CertificateOverrides = null;
				}

				// An empty backup host removes the backup endpoint; validation has already
				// rejected a host given without a port and a port given without a host.
				if (String.IsNullOrEmpty(BackupEndPointHost))
				{
					_settings.Connection.BackupEndPoint = null;
				}
				else
				{
					// Creates a backup endpoint only when none exists, so an existing one keeps
					// its other properties.
					if (_settings.Connection.BackupEndPoint == null)
					{
						_settings.Connection.BackupEndPoint = new IPEndPointSettings();
					}
					(_settings.Connection.BackupEndPoint as IPEndPointSettings).Host = BackupEndPointHost;
					(_settings.Connection.BackupEndPoint as IPEndPointSettings).Port = Convert.ToInt32(BackupEndPointPort);
				}

				_settings.Save();

				string message = Properties.Resources.SETTINGS_SAVED_SUCCESSFULLY;
				MessageBox.Show(message, Properties.Resources.MESSAGE_BOX_SAVE_SETTINGS, MessageBoxButton.OK, MessageBoxImage.Information);
			}
			catch (Exception ex)
			{
				// Any failure from parsing, conversion or Save is shown with the full exception
				// text, and the settings are not saved.
				MessageBox.Show(ex.ToString(), Properties.Resources.MESSAGE_BOX_SAVE_SETTINGS, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private bool CanExecuteSaveCommandHandler(object o)
		{
			// Only checks that the four required fields are non-empty; format checks wait for
			// ValidateSettings when Save runs.
			if (String.IsNullOrEmpty(LocationID)
				|| String.IsNullOrEmpty(TerminalNumber)
				|| String.IsNullOrEmpty(EndPointHost)
				|| String.IsNullOrEmpty(EndPointPort))
			{
				return false;
			}

			return true;
		}

		private bool SearchConfig()
		{
			string exeLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

			// Search Register
			string location = Settings.GetFileName(exeLocation, "Register");
			try
			{
				// Register is checked first, so it wins when both files exist. Only the file name
				// is kept.
				if (File.Exists(location))
				{
					ConfigFileName = Path.GetFileName(location);
					return true;
				}

				// Search Kitchen
				location = Settings.GetFileName(exeLocation, "Kitchen");
				if (File.Exists(location))
				{
					ConfigFileName = Path.GetFileName(location);
					return true;
				}
				ConfigFileName = string.Empty;
				return false;
			}
			catch
			{
				// Any exception during the search counts as no file found.
				return false;
			}
		}

		private bool ValidateSettings()
		{
			// Collects every failed check rather than stopping at the first one. For example,
			// LocationID "abc" with EndPointPort "x" yields two lines in a single message box.
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			bool isValid = true;

			Guid guidResult;
			if (!Guid.TryParse(LocationID, out guidResult))
			{
				stringBuilder.Append(Properties.Resources.LOCATION_ID_SHOULD_BE_GUID);
				stringBuilder.AppendLine();
				isValid = false;
			}

			int intResult; ;
			if (!Int32.TryParse(TerminalNumber, out intResult))
			{
				stringBuilder.Append(Properties.Resources.TERMINAL_NUMBER_SHOULD_BE_INTEGER);
				stringBuilder.AppendLine();
				isValid = false;
			}

			if (!Int32.TryParse(EndPointPort, out intResult))
			{
				stringBuilder.Append(Properties.Resources.END_POINT_PORT_SHOULD_BE_INTEGER);
				stringBuilder.AppendLine();
				isValid = false;
			}

			bool isBackupEndPointHost = !String.IsNullOrEmpty(BackupEndPointHost);
			bool isBackupEndPointPort = !String.IsNullOrEmpty(BackupEndPointPort);

			// Fails when exactly one of backup host and port is filled; both empty is valid and
			// means no backup.
			if ((isBackupEndPointHost && !isBackupEndPointPort) || (!isBackupEndPointHost && isBackupEndPointPort))
			{
				stringBuilder.Append(Properties.Resources.HOST_AND_PORT_ARE_REQUIRED);
				stringBuilder.AppendLine();
				isValid = false;
			}

			// The backup port is parsed only when it was entered, so an empty port is not reported
			// twice.
			if (isBackupEndPointPort && !Int32.TryParse(BackupEndPointPort, out intResult))
			{
				stringBuilder.Append(Properties.Resources.BACKUP_END_POINT_PORT_SHOULD_BE_INTEGER);
				stringBuilder.AppendLine();
				isValid = false;
			}

			if (!isValid)
			{
				MessageBox.Show(stringBuilder.ToString(), Properties.Resources.MESSAGE_BOX_TITLE_VALIDATION_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
			return true;
		}
	}
}
