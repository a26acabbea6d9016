/*
 * Links one job id to a pay rate and a security level id as a keyed entry of Employee.Jobs,
 * streamed after the base data as int, decimal, int in the same order in Read and Write.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract()]
	public class EmployeeJob : KeyedSettingsObject
	{
		private int _jobId;
		private decimal _payRate;
		private int _securityLevelId;

    [DataMember]
		public int JobId
		{
			get { return _jobId; }
			set { SetProperty(ref _jobId, value, nameof(JobId)); }
		}

    [DataMember]
		public decimal PayRate
		{
			get { return _payRate; }
			set { SetProperty(ref _payRate, value, nameof(PayRate)); }
		}

    [DataMember]
		public int SecurityLevelId
		{
			get { return _securityLevelId; }
			set { SetProperty(ref _securityLevelId, value, nameof(SecurityLevelId)); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// PayRate is a decimal, so amounts round-trip without binary floating-point rounding;
			// no range check is applied.
			_jobId				= reader.ReadInt32();
			_payRate			= reader.ReadDecimal();
			_securityLevelId	= reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(_jobId);
			writer.WriteDecimal(_payRate);
			writer.WriteInt32(_securityLevelId);
		}
	}
}
