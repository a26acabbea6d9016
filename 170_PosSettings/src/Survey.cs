/*
 * Describes a customer survey: its texts, date and day limits, requirement flags, reward link and
 * ordered question list. Each field is exposed as a data-contract property whose setter goes
 * through SetProperty. Read and Write stream the fields one by one after the base class's own
 * fields. The stream holds no field names, so Read must take values in exactly the order Write
 * produced them. One mismatch would shift every later value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A customer survey and its questions.
	/// </summary>
	[DataContract]
	public class Survey : NamedSettingsObject
	{
		private string _completedText;
		/// <summary>
		/// Nullable, so an unset day count travels as null through the Int32Null read and write
		/// pair rather than as zero. It is stored apart from the enforce flag below.
		/// </summary>
		private int? _daysAfterOrderToComplete;
		/// <summary>
		/// Start and end dates are both nullable and kept apart from EnforceDateRange, so either
		/// bound can be absent whatever the flag holds.
		/// </summary>
		private DateTime? _endDate;
		private bool _enforceDateRange;
		private bool _enforceDaysAfterOrderToComplete;
		private string _instructionText;
		private bool _isActive;
		private bool _isCustomerRequired;
		private bool _isOrderRequired;
		private bool _isPagingEnabled;
		private string _publicKey;
		/// <summary>
		/// Starts as an empty list, so a newly built survey can take questions at once. Read does
		/// not fill this list; it swaps in the list object the reader returns.
		/// </summary>
		private List<SurveySurveyQuestion> _questions = new List<SurveySurveyQuestion>();
		private int? _rewardId;
		private DateTime? _startDate;
		private string _title;

		[DataMember]
		public string CompletedText
		{
			get { return _completedText; }
			set { SetProperty(ref _completedText, value); }
		}

		[DataMember]
		public int? DaysAfterOrderToComplete
		{
			get { return _daysAfterOrderToComplete; }
			set { SetProperty(ref _daysAfterOrderToComplete, value); }
		}

		[DataMember]
		public DateTime? EndDate
		{
			get { return _endDate; }
			set { SetProperty(ref _endDate, value); }
		}

		[DataMember]
		public bool EnforceDateRange
		{
			get { return _enforceDateRange; }
			set { SetProperty(ref _enforceDateRange, value); }
		}

		[DataMember]
		public bool EnforceDaysAfterOrderToComplete
		{
			get { return _enforceDaysAfterOrderToComplete; }
			set { SetProperty(ref _enforceDaysAfterOrderToComplete, value); }
		}

		[DataMember]
		public string InstructionText
		{
			get { return _instructionText; }
			set { SetProperty(ref _instructionText, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public bool IsCustomerRequired
		{
			get { return _isCustomerRequired; }
			set { SetProperty(ref _isCustomerRequired, value); }
		}

		[DataMember]
		public bool IsOrderRequired
		{
			get { return _isOrderRequired; }
			set { SetProperty(ref _isOrderRequired, value); }
		}

		[DataMember]
		public bool IsPagingEnabled
		{
			get { return _isPagingEnabled; }
			set { SetProperty(ref _isPagingEnabled, value); }
		}

		[DataMember]
		public string PublicKey
		{
			get { return _publicKey; }
			set { SetProperty(ref _publicKey, value); }
		}

		[DataMember]
		public List<SurveySurveyQuestion> Questions
		{
			get { return _questions; }
			set { SetProperty(ref _questions, value); }
		}

		[DataMember]
		public int? RewardId
		{
			get { return _rewardId; }
			set { SetProperty(ref _rewardId, value); }
		}

		[DataMember]
		public DateTime? StartDate
		{
			get { return _startDate; }
			set { SetProperty(ref _startDate, value); }
		}

		[DataMember]
		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Every text, nullable number and date here uses a Null reader, each matching the Null
			// writer at the same position in Write.
			_completedText = reader.ReadStringNull();
			_daysAfterOrderToComplete = reader.ReadInt32Null();
			_endDate = reader.ReadDateTimeNull();
			_enforceDateRange = reader.ReadBoolean();
			_enforceDaysAfterOrderToComplete = reader.ReadBoolean();
			_instructionText = reader.ReadStringNull();
			_isActive = reader.ReadBoolean();
			_isCustomerRequired = reader.ReadBoolean();
			_isOrderRequired = reader.ReadBoolean();
			_isPagingEnabled = reader.ReadBoolean();
			_publicKey = reader.ReadStringNull();
			// The question list sits between the public key and the reward id in both methods.
			// Moving it in only one of them would make the reader decode list data as later
			// fields.
			_questions = reader.ReadObjectList<SurveySurveyQuestion>();
			_rewardId = reader.ReadInt32Null();
			_startDate = reader.ReadDateTimeNull();
			_title = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_completedText);
			writer.WriteInt32Null(_daysAfterOrderToComplete);
			writer.WriteDateTimeNull(_endDate);
			writer.WriteBoolean(_enforceDateRange);
			writer.WriteBoolean(_enforceDaysAfterOrderToComplete);
			writer.WriteStringNull(_instructionText);
			writer.WriteBoolean(_isActive);
			writer.WriteBoolean(_isCustomerRequired);
			writer.WriteBoolean(_isOrderRequired);
			writer.WriteBoolean(_isPagingEnabled);
			writer.WriteStringNull(_publicKey);
			writer.WriteObjectList(_questions);
			writer.WriteInt32Null(_rewardId);
			writer.WriteDateTimeNull(_startDate);
			writer.WriteStringNull(_title);
		}
	}
}
