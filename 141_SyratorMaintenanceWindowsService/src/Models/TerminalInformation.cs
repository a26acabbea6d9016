using System;
using Syrator.Maintenance.WindowsService.Constants;

namespace Syrator.Maintenance.WindowsService.Models
{
    /// <summary>
    /// Represents a Terminal Information model.
    /// </summary>
    public class TerminalInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TerminalInformation"/> class.
        /// </summary>
        public TerminalInformation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TerminalInformation"/> class.
        /// </summary>
        /// <param name="terminalId">Terminal Id.</param>
        /// <param name="terminalNumber">Terminal Number.</param>
        /// <param name="terminalDescription">The terminal description.</param>
        /// <param name="locationId">Terminal's location.</param>
        /// <param name="version">Version of the specified terminal software type.</param>
        /// <param name="terminalLogFileFolder">The terminal log file folder.</param>
        /// <param name="terminalName">The terminal name.</param>
        /// <param name="bmsPerformSelfUpgrade">Determine whether BMS should be the one to update itself.</param>
        public TerminalInformation(int terminalId, int terminalNumber, string terminalDescription, Guid locationId, string version, string terminalLogFileFolder, string terminalName, bool bmsPerformSelfUpgrade)
        {
            this.BmsPerformSelfUpgrade = bmsPerformSelfUpgrade;
            this.TerminalId = terminalId;
            this.TerminalNumber = terminalNumber;
            this.TerminalName = terminalName;
            // Must come after the other assignments only for readability; an unrecognised
            // description falls back to Register.
            this.SetTerminalType(terminalDescription);
            this.LocationGuid = locationId;
            this.Version = version;
            this.TerminalLogFileFolder = terminalLogFileFolder;
        }

        /// <summary>
        /// Gets if BMS is responsible for the upgrade of the registers.
        /// </summary>
        public bool BmsPerformSelfUpgrade { get; }

        /// <summary>
        /// Gets the terminal's location.
        /// </summary>
        public Guid LocationGuid { get; }

        /// <summary>
        /// Gets the terminal ID.
        /// </summary>
        public int TerminalId { get; }

        /// <summary>
        /// Gets the terminal's log file folder.
        /// </summary>
        public string TerminalLogFileFolder { get; }

        /// <summary>
        /// Gets the terminal number.
        /// </summary>
        public int TerminalNumber { get; }

        /// <summary>
        /// Gets the type of the terminal software.
        /// </summary>
        /// <value>
        /// The type of the terminal software.
        /// </value>
        public TerminalSoftwareType TerminalType { get; private set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        public string Version { get; }

        /// <summary>
        /// Gets the name of the terminal.
        /// </summary>
        public string TerminalName { get; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            var other = (TerminalInformation)obj;
            // TerminalId is not part of equality, so a change of id alone does not count as
            // changed terminal information.
            return this.LocationGuid == other.LocationGuid
                && this.TerminalNumber == other.TerminalNumber
                && this.TerminalType == other.TerminalType
                && this.Version == other.Version
                && this.TerminalName == other.TerminalName
                && this.TerminalLogFileFolder == other.TerminalLogFileFolder
                && this.BmsPerformSelfUpgrade == other.BmsPerformSelfUpgrade;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A null Version or TerminalLogFileFolder contributes zero here; TerminalName and
            // BmsPerformSelfUpgrade are left out of the hash but do not break the Equals contract.
            return this.LocationGuid.GetHashCode()
                ^ this.TerminalNumber.GetHashCode()
                ^ this.TerminalType.GetHashCode()
                ^ (this.Version?.GetHashCode() ?? 0)
                ^ (this.TerminalLogFileFolder?.GetHashCode() ?? 0);
        }

        private void SetTerminalType(string terminalDescription)
        {
            this.TerminalType = TerminalSoftwareType.Register;
            // Enum.TryParse is case-sensitive here and also accepts numeric strings. For example,
            // "5" parses even when no member has that value.
            if (Enum.TryParse(terminalDescription, out TerminalSoftwareType terminalType))
            {
                this.TerminalType = terminalType;
            }
        }
    }
}
