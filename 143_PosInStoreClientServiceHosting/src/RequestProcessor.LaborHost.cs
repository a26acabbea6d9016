namespace Pos.InStoreClientService.Hosting
{
    using System;
    using System.Linq;
    using InStoreFrontendService.TerminalClient;
    using Microsoft.Extensions.Logging;
    using Pos.Exceptions;
    using Pos.InStoreClientService.Exceptions;
    using Pos.InStoreClientService.Message;
    using Pos.State;
    using Pos.State.Data;
    using Pos.State.Events;
    using Pos.State.Exceptions;
    using Pos.State.Labor;
    using Pos.State.Persistence;
    using Pos.State.Processing;
    using Pos.State.Validation.Operations;
    using GetImageReply = Pos.InStoreClientServiceProxy.GetImageReply;
    using GetLaborScheduleReply = Pos.InStoreClientServiceProxy.GetLaborScheduleReply;
    using GetSoundReply = Pos.InStoreClientServiceProxy.GetSoundReply;

    /// <summary>
    /// The labor requests (shifts, breaks, logins) and the host's own part: the journal, the state's
    /// signature and the labor schedules kept in the hosting register's PosRegister.db, the files
    /// of the file cache, the in-store topology the terminals report, and what the data center
    /// keeps, asked of the in-store frontend service (the host's store data set holds them all).
    /// </summary>
    public partial class RequestProcessor
    {
        private readonly InStoreTopology.InStoreTopology _inStoreTopology = new InStoreTopology.InStoreTopology();

        private PosHostDataSet StoreHost => _state.Host as PosHostDataSet;

        /// <summary>
        /// The data center's in-store frontend service; offline when the host has none.
        /// </summary>
        private ITerminalInStoreFrontendService FrontendService => StoreHost?.FrontendService?.Invoke() ?? throw new OfflineUnavailableException();

        private Pos.Register.Data.IJournalRepository Journal => StoreHost?.JournalRepository ?? throw PosHostDataSet.NoStoreDatabase(nameof(Journal));

        public void AddAudits(AddAuditsRequest request) => FrontendService.AddAudits(request);

        /// <summary>
        /// Processes an add shift request: the shift's employee and job must exist, its times and
        /// breaks must fit, and a clocked-in shift can't be added while its employee is clocked in.
        /// </summary>
        public void AddShift(AddShiftRequest request)
        {
            Shift shift = request.Shift;

            lock (_state.LockObject)
            {
                _state.GetEmployee(shift.EmployeeId);
                EmployeeState employeeState = _state.GetEmployeeState(shift.EmployeeId);
                var employeeInformation = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(shift.EmployeeId, shift.JobId, _settings);
                employeeInformation.GetJob();
                employeeInformation.GetEmployeeJob();
                if (shift.IsClockedIn && employeeState.IsClockedIn)
                {
                    throw new AlreadyClockedInException();
                }

                ShiftHelper.Validate(shift, employeeState.Shifts);
                employeeInformation.EmployeeInformation.Shift = shift;

                var addShiftEvent = new AddShiftEvent(request.ReasonId, employeeInformation.EmployeeInformation);
                SetEventContext(addShiftEvent, request);
                _state.ReportEvent(addShiftEvent, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Activates a load-balance override of a kitchen queue.
        /// </summary>
        public void ChangeLoadBalanceOverride(ChangeLoadBalanceOverrideRequest request)
        {
            lock (_state.LockObject)
            {
                var kitchenQueue = _settings.KitchenQueues.GetById(request.KitchenQueueId) ?? throw new InvalidKitchenQueueException();
                if (kitchenQueue.LoadBalanceOverrides?.Any(i => i.Id == request.LoadBalanceOverrideId) != true)
                {
                    throw new InvalidLoadBalanceOverrideException();
                }

                var evt = new ChangeLoadBalanceOverrideEvent(request.KitchenQueueId, request.LoadBalanceOverrideId, request.HasEndTime);
                SetEventContext(evt, request);
                _state.ReportEvent(evt, JournalEntryStatus.POSTED);
            }
        }

        public GetChangesetReply GetChangeset(GetChangesetRequest request) => FrontendService.GetChangeset(request);

        /// <summary>
        /// The employee's paid minutes of the accounting week holding the date, from the shift
        /// history and the state's shifts, split by the location's overtime rules as the timecard
        /// is: factor 1.0 regular, 1.5 overtime, 2.0 extended.
        /// </summary>
        public GetEmployeeHoursForWeekReply GetEmployeeHoursForWeek(GetEmployeeHoursForWeekRequest request)
        {
            int employeeId = request.TargetEmployeeId;
            var week = PayrollHelper.GetContainingWeek(request.BusinessWeek, _settings.Options.Accounting.FirstDayOfWeek);

            var shifts = new Shifts();
            foreach (var shift in _state.Host.GetShifts(request.LocationId, employeeId, week, false).Values)
            {
                shifts[shift.Id] = shift;
            }

            lock (_state.LockObject)
            {
                _state.GetEmployee(employeeId);
                foreach (var shift in _state.GetEmployeeState(employeeId).Shifts.Values.Where(i => !i.Deleted && week.Contains(i.BusinessDate)))
                {
                    shifts[shift.Id] = shift.Clone();
                }
            }

            PayrollHelper.AllocateLabor(_settings.Options, shifts);
            int Minutes(decimal factor) => shifts.Values.Sum(i => i.MinutesWorked.MinutesByFactor.TryGetValue(factor, out int minutes) ? minutes : 0);
            return new GetEmployeeHoursForWeekReply(Minutes(1.0m), Minutes(1.5m), Minutes(2.0m));
        }

        /// <summary>
        /// The file of the file cache; no data for an id it does not hold.
        /// </summary>
        public GetFileReply GetFile(GetFileRequest request) => new GetFileReply(FileCache.GetFile(request.Id));

        public GetGroupDomainByLocationReply GetGroupDomainByLocation(GetGroupDomainByLocationRequest request) => FrontendService.GetGroupDomainByLocation(request);

        public GetGroupLocationsReply GetGroupLocationsForLocation(GetGroupLocationsRequest request) => FrontendService.GetGroupLocationsForLocation(request);

        public GetImageReply GetImage(GetImageRequest request) => new GetImageReply(FrontendService.GetImage(request));

        /// <summary>
        /// The journal entries of the business date, by source from each sequence asked on (all
        /// of the date when none is asked).
        /// </summary>
        public JournalEntryList GetJournalEntries(GetJournalEntriesRequest request)
        {
            var entries = new JournalEntryList();
            if (request.Sequences == null || request.Sequences.Count == 0)
            {
                entries.AddRange(Journal.GetJournal(request.BusinessDate));
                return entries;
            }

            foreach (StateSourceSequenceCount sequence in request.Sequences)
            {
                entries.AddRange(Journal.GetJournal(request.BusinessDate, sequence.Source, sequence.Sequence, sequence.Count));
            }

            return entries;
        }

        public StateSourceSequences GetJournalEntrySequences(GetJournalEntrySequencesRequest request) => Journal.GetJournalEntrySequences(request.BusinessDate);

        /// <summary>
        /// The labor schedule of the business date: the data center's (its frontend service's), kept
        /// in the store when it has none of the date or an older one; the kept one while the frontend
        /// service cannot be reached or gives none; none when none is kept.
        /// </summary>
        public GetLaborScheduleReply GetLaborSchedule(GetLaborScheduleRequest request)
        {
            var repository = StoreHost?.LaborScheduleRepository ?? throw PosHostDataSet.NoStoreDatabase(nameof(GetLaborSchedule));
            try
            {
                var current = FrontendService.GetLaborScheduleWithModifiedTime(request);
                if (current?.Schedule != null)
                {
                    var kept = repository.GetLaborScheduleInfo(request.BusinessDate);
                    if (kept == null)
                    {
                        repository.InsertLaborSchedule(request.BusinessDate, current.Schedule, current.ModifiedTime);
                    }
                    else if (current.ModifiedTime > kept.ModifiedTime)
                    {
                        repository.UpdateLaborSchedule(request.BusinessDate, current.Schedule, current.ModifiedTime);
                    }
                }
            }
            catch (Exception e)
            {
                _logger?.LogWarning(e, "The labor schedule of {BusinessDate:d} could not be read from the in-store frontend service; the kept one is served.", request.BusinessDate);
            }

            return new GetLaborScheduleReply(repository.GetLaborSchedule(request.BusinessDate));
        }

        public GetMessagingConfigurationReply GetMessagingConfiguration(GetMessagingConfigurationRequest request) => FrontendService.GetMessagingConfiguration(request);

        public GetPendingPublishPackagesReply GetPendingPublishPackages(GetPendingPublishPackagesRequest request) => FrontendService.GetPendingPublishPackages(request);

        public GetSoundReply GetSound(GetSoundRequest request) => new GetSoundReply(FrontendService.GetSound(request));

        /// <summary>
        /// The signature of the journal's business date asked for; of its latest when none is asked.
        /// </summary>
        public StateSignature GetStateSignature(GetStateSignatureRequest request) =>
            Journal.GetStateSignature(request.BusinessDate == DateTime.MinValue ? (DateTime?)null : request.BusinessDate);

        public GetValidateNodeSettingsContextReply GetValidateNodeSettingsContext(GetValidateNodeSettingsContextRequest request) => FrontendService.GetValidateNodeSettingsContext(request);

        /// <summary>
        /// A file a terminal sent is received (FileCache.FileReceived).
        /// </summary>
        public void ReceiveFile(ReceiveFileRequest request) => FileCache.ReceiveFile(request.FileId);

        public void ReportMaintenanceServiceError(ReportMaintenanceServiceErrorRequest request) => FrontendService.ReportMaintenanceServiceError(request);

        public void ReportStateError(ReportStateErrorRequest request) => FrontendService.ReportStateError(request);

        /// <summary>
        /// Sets an employee's card, PIN or fingerprint login (175's SetLoginValidator); a PIN, sent
        /// encrypted, is kept hashed with a new salt, as the state processor requires it.
        /// </summary>
        public void SetLogin(SetLoginRequest request)
        {
            lock (_state.LockObject)
            {
                new SetLoginValidator(request.TerminalId, request.EmployeeId, request.TargetEmployeeId, request.Type, request.Data, _settings, _state).Execute();

                byte[] data = request.Data;
                byte[] salt = null;
                if (request.Type == LoginType.Pin && _state.CurrentStateVersion >= 21.0m)
                {
                    salt = Encryptor.GenerateSalt();
                    data = Encryptor.Hash(Encryptor.Decrypt(request.Data), salt);
                }

                var evt = new SetLoginEvent(request.TargetEmployeeId, request.Type, data, salt, request.ConsentDate);
                SetEventContext(evt, request);
                _state.ReportEvent(evt, JournalEntryStatus.POSTED);
            }
        }

        /// <summary>
        /// Starts a break of the employee's current shift: the employee must be clocked in, logged
        /// in at a register and not on a break already.
        /// </summary>
        public void StartBreak(StartBreakRequest request)
        {
            int employeeId = request.TargetEmployeeId;

            lock (_state.LockObject)
            {
                _state.GetEmployee(employeeId);
                EmployeeState employeeState = _state.GetEmployeeState(employeeId);
                if (!employeeState.IsClockedIn)
                {
                    throw new NotClockedInException();
                }

                if (GetLoggedInTerminalId(employeeId) == 0)
                {
                    throw new EmployeeNotLoggedInException();
                }

                if (employeeState.IsOnBreak)
                {
                    throw new EmployeeOnBreakException();
                }

                var startBreakEvent = new StartBreakEvent(ShiftHelper.GetNextBreakNumber(employeeState.Shifts.CurrentShift.Breaks), request.TypeId, request.Paid, employeeId);
                SetEventContext(startBreakEvent, request);
                _state.ReportEvent(startBreakEvent, JournalEntryStatus.POSTED);
            }
        }

        public SubmitLocationPublishPackageResponseReply SubmitLocationPublishPackageResponse(SubmitLocationPublishPackageResponseRequest request) =>
            FrontendService.SubmitLocationPublishPackageResponse(request);

        public SubmitLocationValidatePackageResponseReply SubmitLocationValidatePackageResponse(SubmitLocationValidatePackageResponseRequest request) =>
            FrontendService.SubmitLocationValidatePackageResponse(request);

        public Pos.Synchronization.SynchronizationGroups SynchronizeData(SynchronizeDataRequest request) => FrontendService.SynchronizeData(request);

        /// <summary>
        /// Takes the terminals the master reports into the store's topology (a terminal it
        /// reports replaces the one of its id) and returns the whole topology.
        /// </summary>
        public InStoreTopology.InStoreTopology SynchronizeInStoreTopology(SynchronizeInStoreTopologyRequest request)
        {
            lock (_inStoreTopology)
            {
                foreach (var terminal in request.InStoreTopology?.GetTerminals() ?? new System.Collections.Generic.List<InStoreTopology.Terminal>())
                {
                    _inStoreTopology.GetTerminals().Where(i => i.Id == terminal.Id).ToList().ForEach(_inStoreTopology.RemoveTerminal);
                    _inStoreTopology.AddTerminal(terminal);
                }

                return _inStoreTopology;
            }
        }

        public void SynchronizeState(SynchronizeStateRequest request) => FrontendService.SynchronizeState(request);

        /// <summary>
        /// Hands the end of day's data to the data center (master terminals only).
        /// </summary>
        public void UpdateForEndOfDay(UpdateForEndOfDayRequest request) => FrontendService.UpdateForEndOfDay(request);

        /// <summary>
        /// Processes an update shift request: the shift must be one of the employee's, overlap none
        /// of their others (in the state or the shift history), and a shift clocked out by the
        /// update is not of an employee logged in anywhere.
        /// </summary>
        public void UpdateShift(UpdateShiftRequest request)
        {
            Shift shift = request.Shift;
            Shift existingShift;
            Shift overlappingShift;

            lock (_state.LockObject)
            {
                existingShift = _state.GetEmployeeShift(shift.EmployeeId, shift.Id);
                var otherShifts = new Shifts();
                _state.GetEmployeeState(shift.EmployeeId).Shifts.Values.Where(i => i.Id != shift.Id).ToList().ForEach(otherShifts.Add);
                overlappingShift = otherShifts.GetOverlappingShift(shift) ?? new EmployeeHelper(_state, _settings).GetShiftOverlappingWithEmployeeShifts(shift);
            }

            if (overlappingShift != null)
            {
                throw new ShiftOverlapsWithEmployeeShiftsException(overlappingShift);
            }

            if (existingShift.IsClockedIn && !shift.IsClockedIn)
            {
                EnsureEmployeeNotLoggedIn(request.LocationId, shift.EmployeeId);
            }

            lock (_state.LockObject)
            {
                var employeeInformation = EmployeeInformationProviderFactory.CreateEmployeeInformationProvider(shift.EmployeeId, shift.JobId, _settings);
                employeeInformation.GetEmployeeJob();
                employeeInformation.EmployeeInformation.Shift = shift;

                var updateShiftEvent = new UpdateShiftEvent(request.ReasonId, employeeInformation.EmployeeInformation);
                SetEventContext(updateShiftEvent, request);
                _state.ReportEvent(updateShiftEvent, JournalEntryStatus.POSTED);
            }
        }

        public void UpdateTerminalEndpointConnectivityStatus(UpdateTerminalEndpointConnectivityStatusRequest request) =>
            FrontendService.UpdateTerminalEndpointConnectivityStatus(request);

        /// <summary>
        /// An employee's fingerprint enrolled at a terminal (with the consent date given for it),
        /// kept by the host's fingerprint service.
        /// </summary>
        public void SetEmployeeCredential(SetEmployeeCredentialRequest request)
        {
            var fingerprints = StoreHost?.FingerprintService ?? throw PosHostDataSet.NoStoreDatabase(nameof(SetEmployeeCredential));
            var employee = request.Employee;
            fingerprints.OnFingerprintEnrolled(employee.Id, employee.FingerprintData?.Data, employee.FingerprintData?.ConsentDate, DateTime.Now);
        }

        public void SaveFingerprintConsent(SaveFingerprintConsentRequest request) =>
            _state.Host.SaveFingerprintConsent(request.LocationId, request.TargetEmployeeId, request.FingerprintConsentDate);
    }
}
