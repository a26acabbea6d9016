/*
 * Fetches customer, employee, settings, media, journal and other records from the remote POS
 * service, and answers a few questions from the local data set. Almost every remote lookup follows
 * one pattern: build a typed request, pass it to MakeRequest with a lambda that calls the matching
 * PosService method using a 60000 ms timeout, and usually wrap that in ExceptionProtect. When the
 * protected call does not complete, the reply variable keeps its null starting value and the
 * method falls back to null, zero, an empty collection or a default value. The journal, state
 * signature and messaging configuration calls skip ExceptionProtect, so their failures reach the
 * caller. GetCustomerById, GetImage and GetSound let the caller choose between the two behaviours.
 * Till, terminal, modifier and party checks read only local state and make no service call.
 */
namespace Pos.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.Foundation;
    using Syrator.Credit;
    using Pos.Clients;
    using Pos.Global.Settings;
    using Pos.Groups;
    using Pos.Historical;
    using Pos.InStoreClientService.Data;
    using Pos.InStoreClientService.Message;
    using Pos.InStoreClientServiceProxy;
    using Pos.Labor;
    using Pos.Loyalty;
    using Pos.Ordering;
    using Pos.Reports;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Data;
    using Pos.State.Persistence;
    using Pos.State.Processing;
    using Pos.Synchronization.Fingerprint;
    using Pos.Windows.Connectivity;
    using Pos.Windows.Interfaces;
    using Pos.State.Ordering;

    /// <summary>
    /// This class is used to retrieve data from the InStoreServices application in the cloud. This data is merged into the local state.
    /// </summary>
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        /// <summary>
        /// Returns its result through the out parameter. When there is no reply, orders gets a new
        /// empty HistoricalOrders instead of null, so callers can enumerate it without a null
        /// check. GetHistoricalOrders returns null in the same situation.
        /// </summary>
        public void GetCustomerActivity(Guid customerId, out HistoricalOrders orders)
        {
            // The customer id is followed by three positional flags, and only the first is set.
            // They travel with the request unchanged and are not read anywhere here.
            var request = new GetCustomerActivityRequest(customerId, true, false, false);
            GetCustomerActivityReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetCustomerActivityRequest, GetCustomerActivityReply>(r =>
                    {
                        // Every service call in this file passes the same 60000 ms (one minute)
                        // timeout to PosService.
                        return PosService.GetCustomerActivity(r, 60000); // 1 min
                    }, request);
            });

            // A null reply means the protected request did not assign a value, because the lambda
            // never returned.
            if (reply == null)
            {
                orders = new HistoricalOrders();
            }
            else
            {
                orders = reply.Orders;
            }
        }

        /// <summary>
        /// Account-number, email and id lookups all send a GetCustomerRequest and the same
        /// GetCustomer call. Only the search type and key differ.
        /// </summary>
        public Customer GetCustomerByAccountNumber(string accountNumber)
        {
            var request = new GetCustomerRequest(
                CustomerSearchType.AccountNumber,
                accountNumber);
            GetCustomerReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetCustomerRequest, GetCustomerReply>(r =>
                {
                    return PosService.GetCustomer(r, 60000); // 1 min
                }, request);
            });

            // A failed call and a reply with no customer both return null, so callers cannot tell
            // them apart.
            return (reply == null) ? null : reply.Customer;
        }

        /// <summary>
        /// The email variant of the customer lookup. Its timeout and null handling match the
        /// account-number lookup above.
        /// </summary>
        public Customer GetCustomerByEmailAddress(string emailAddress)
        {
            var request = new GetCustomerRequest(
                CustomerSearchType.EmailAddress,
                emailAddress);
            GetCustomerReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetCustomerRequest, GetCustomerReply>(r =>
                {
                    return PosService.GetCustomer(r, 60000); // 1 min
                }, request);
            });

            return (reply == null) ? null : reply.Customer;
        }

        /// <summary>
        /// Retrieve the state for a customer based on id
        /// </summary>
        /// <param name="customerId">id of the customer entry</param>
        /// <param name="wrapServerExceptions">if false caller will need to do exception handling</param>
        /// <returns>Customer object</returns>
        public Customer GetCustomerById(Guid customerId, bool wrapServerExceptions = true)
        {
            // This is the only lookup in the file that checks the connection first. When offline
            // it returns null without building a request, so even with wrapServerExceptions false
            // no exception is raised for a missing connection.
            if (!this.Connection.IsConnected)
            {
                return null;
            }

            var request = new GetCustomerRequest(customerId);
            GetCustomerReply reply = null;

            // When wrapServerExceptions is false, the request runs outside ExceptionProtect and
            // any exception from MakeRequest or the service propagates to the caller.
            if(wrapServerExceptions)
            {
                this.ExceptionProtect(() =>
                {
                    reply = MakeRequest<GetCustomerRequest, GetCustomerReply>(r =>
                    {
                        return PosService.GetCustomer(r, 60000); // 1 min
                    }, request);
                });
            }
            else
            {
                reply = MakeRequest<GetCustomerRequest, GetCustomerReply>(r =>
                {
                    return PosService.GetCustomer(r, 60000); // 1 min
                }, request);
            }


            return (reply == null) ? null : reply.Customer;
        }

        /// <summary>
        /// The summary is requested for a customer, loyalty card and order together. It returns
        /// null when no reply arrives.
        /// </summary>
        public LoyaltyActivitySummary GetCustomerLoyaltyActivitySummary(Guid customerId, int loyaltyCardId, long orderId)
        {
            var request = new GetCustomerLoyaltyActivitySummaryRequest(customerId, loyaltyCardId, orderId);
            GetCustomerLoyaltyActivitySummaryReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetCustomerLoyaltyActivitySummaryRequest, GetCustomerLoyaltyActivitySummaryReply>(r =>
                {
                    return PosService.GetCustomerLoyaltyActivitySummary(r, 60000); // 1 min
                }, request);
            });

            return (reply == null) ? null : reply.LoyaltyActivitySummary;
        }

        /// <summary>
        /// Get all the dataSet for this class.
        /// </summary>
        /// <returns>this</returns>
        public DataSet GetDataSet()
        {
            // Returns the instance itself. DataSet and RootObjectProvider below expose the same
            // object, so all three give the same reference.
            return this;
        }

        /// <summary>
        /// An expression-bodied alias for GetDataSet; no copy is made.
        /// </summary>
        public DataSet DataSet => this;

        /// <summary>
        /// The state and settings the screens read (this client's own data set).
        /// </summary>
        public DataSet RootObjectProvider => this;

        /// <summary>
        /// Asks for deposits over a one-day range whose start and end are both the current
        /// BusinessDate. Deposits from other days are never requested through this method.
        /// </summary>
        public Deposits GetDeposits()
        {
            var request = new GetDepositsRequest(new DateRange(this.BusinessDate, this.BusinessDate));
            GetDepositsReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetDepositsRequest, GetDepositsReply>(r =>
                {
                    return PosService.GetDeposits(r, 60000); // 1 min
                }, request);
            });

            return (reply == null) ? null : reply.Deposits;
        }

        /// <summary>
        /// Returns null when the request does not complete, which callers see the same way as an
        /// employee with no stored fingerprint.
        /// </summary>
        public FingerprintData GetEmployeeFingerprint(int employeeId)
        {
            var request = new GetEmployeeFingerprintRequest(employeeId);
            GetEmployeeFingerprintReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetEmployeeFingerprintRequest, GetEmployeeFingerprintReply>(r =>
                {
                    return PosService.GetEmployeeFingerprint(r, 60000); // 1 min
                }, request);
            });

            return (reply == null) ? null : reply.FingerprintData;
        }

        /// <summary>
        /// All three counts come back through out parameters. When there is no reply, each is set
        /// to 0, so a failed call gives 0/0/0, the same as an employee with no recorded time that
        /// week.
        /// </summary>
        public void GetEmployeeHoursForWeek(int employeeId, DateTime businessWeekDate, out int regularMinutes, out int overtimeMinutes, out int extendedMinutes)
        {
            var request = new GetEmployeeHoursForWeekRequest(employeeId, businessWeekDate);
            GetEmployeeHoursForWeekReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetEmployeeHoursForWeekRequest, GetEmployeeHoursForWeekReply>(r =>
                {
                    return PosService.GetEmployeeHoursForWeek(r, 60000); // 1 min
                }, request);
            });

            // Each out value is checked against the reply separately, but every one uses the same
            // null test, so either all three come from the reply or all three are zero.
            regularMinutes = (reply == null) ? 0 : reply.RegularMinutes;
            overtimeMinutes = (reply == null) ? 0 : reply.OvertimeMinutes;
            extendedMinutes = (reply == null) ? 0 : reply.ExtendedMinutes;
        }

        /// <summary>
        /// Works only on local data. It picks the tills listed in the employee's TillNumbers whose
        /// CashDrawerId is 0. For example, with TillNumbers {1, 3}, till 1 at drawer 0 and till 3
        /// at drawer 7, only till 1 is returned.
        /// </summary>
        public IEnumerable<Till> GetEmployeeUnassignedTills(EmployeeState employeeState)
        {
            var tillNumbers = employeeState.TillNumbers;
            // A null or empty till list returns an empty sequence straight away, so the filter
            // below never dereferences a null list.
            if (tillNumbers == null || tillNumbers.Count == 0)
            {
                return Enumerable.Empty<Till>();
            }

            // Where is deferred, so the filter runs only when the caller enumerates it. It reads
            // employeeState.TillNumbers and the Tills dictionary as they are at that moment, not
            // as they were when this method returned.
            return this.Tills.Values.Where(t => employeeState.TillNumbers.Contains(t.Number) && t.CashDrawerId == 0);
        }

        /// <summary>
        /// Returns the flag dictionary from the reply, or null when the call did not complete.
        /// Callers must handle null separately from an empty dictionary.
        /// </summary>
        public Dictionary<string, FeatureFlag> GetFeatureFlags(Guid locationId)
        {
            var request = new GetFeatureFlagsRequest(locationId);
            GetFeatureFlagsReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetFeatureFlagsRequest, GetFeatureFlagsReply>(r =>
                {
                    return PosService.GetFeatureFlags(r, 60000); // 1 min
                }, request);
            });

            return (reply == null) ? null : reply.FeatureFlags;
        }

        /// <summary>
        /// Gets a file from the cloud service.
        /// </summary>
        /// <param name="fileId">The file id.</param>
        /// <returns>Array of bytes containing the requested file</returns>
        public byte[] GetFile(Guid fileId)
        {
            // Returns the raw bytes of the file, or null when no reply was received.
            var request = new GetFileRequest(fileId);
            GetFileReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetFileRequest, GetFileReply>(r =>
                {
                    return PosService.GetFile(r, 60000); // 1 min
                }, request);
            });

            return reply == null ? null : reply.Data;
        }

        /// <summary>
        /// Returns the whole reply object rather than one field, so callers read the token parts
        /// themselves. It is null when the protected call did not complete.
        /// </summary>
        public GetFrontendServiceSecurityTokenReply GetFrontendServiceSecurityToken()
        {
            GetFrontendServiceSecurityTokenReply reply = null;
            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetFrontendServiceSecurityTokenRequest, GetFrontendServiceSecurityTokenReply>(
                    r => PosService.GetFrontendServiceSecurityToken(r, 60000), new GetFrontendServiceSecurityTokenRequest());
            });
            return reply;
        }

        /// <summary>
        /// Gets the future date orders.
        /// </summary>
        /// <param name="dateRange">The date range.</param>
        /// <param name="statuses">The list of statuses.</param>
        /// <returns>The future date orders</returns>
        public Pos.State.Orders GetFutureDateOrders(DateRange dateRange, List<FutureDateOrderStatus> statuses)
        {
            // MakeRequest here produces Orders directly rather than a reply wrapper, so the result
            // is the service's return value, or null when the protected call failed.
            var request = new GetFutureDateOrdersRequest(dateRange, statuses);
            Pos.State.Orders orders = null;

            this.ExceptionProtect(() =>
            {
                orders = this.MakeRequest<GetFutureDateOrdersRequest, Pos.State.Orders>(
                    r => this.PosService.GetFutureDateOrders(r, 60000), request); // 1 min
            });

            return orders;
        }

        /// <summary>
        /// Retrieves the GlobalSettings for a given version
        /// </summary>
        /// <param name="version">The global settings version</param>
        /// <returns>GlobalSettings for the given version</returns>
        public GlobalSettings GetGlobalSettings(int version)
        {
            // The settings object comes straight back from MakeRequest. It stays null if the
            // request did not complete.
            var request = new GetGlobalSettingsRequest(version);
            GlobalSettings globalSettings = null;

            this.ExceptionProtect(() =>
            {
                globalSettings = MakeRequest<GetGlobalSettingsRequest, GlobalSettings>(r =>
                {
                    return PosService.GetGlobalSettings(r, 60000); // 1 min
                }, request);
            });

            return globalSettings;
        }

        /// <summary>
        /// Retrieves the group settings for a given version; null when the request did not complete.
        /// </summary>
        public Pos.InStoreClientService.Data.GroupSettings GetGroupSettings(int version)
        {
            // The fully qualified type keeps this GroupSettings apart from any other type of the
            // same name brought in by the namespaces above.
            Pos.InStoreClientService.Data.GroupSettings groupSettings = null;
            this.ExceptionProtect(() =>
            {
                groupSettings = MakeRequest<GetGroupSettingsRequest, Pos.InStoreClientService.Data.GroupSettings>(
                    r => PosService.GetGroupSettings(r, 60000), new GetGroupSettingsRequest(version)); // 1 min
            });

            return groupSettings;
        }

        /// <summary>
        /// Gets the group domain from the cloud.
        /// </summary>
        /// <param name="domainTerminalId">The domain terminal id.</param>
        /// <returns>The requested group domain.</returns>
        public GroupDomain GetGroupDomainByLocation(int domainTerminalId)
        {
            // The request is built inline from domainTerminalId, and the reply's GroupDomain is
            // returned, or null with no reply.
            GetGroupDomainByLocationReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetGroupDomainByLocationRequest, GetGroupDomainByLocationReply>(r =>
                {
                    return PosService.GetGroupDomainByLocation(r, 60000); // 1 min
                }, new GetGroupDomainByLocationRequest(domainTerminalId));
            });

            return (reply == null) ? null : reply.GroupDomain;
        }

        /// <summary>
        /// Gets the group locations from the cloud.
        /// </summary>
        /// <returns>A list of group locations.</returns>
        public IList<LocationLookup> GetGroupLocations()
        {
            // The lookup is keyed on this client's own LocationId, so it returns the locations
            // grouped with the current store.
            var request = new Pos.InStoreClientService.Message.GetGroupLocationsRequest(LocationId);
            GetGroupLocationsReply reply = null;
            this.ExceptionProtect(() =>
            {
                reply = this.MakeRequest<Pos.InStoreClientService.Message.GetGroupLocationsRequest, GetGroupLocationsReply>(r => this.PosService.GetGroupLocationsForLocation(r, 60000), request); // 1 min
            });

            // The result is always a non-null list. It is empty when the call failed or returned
            // no locations, so callers do not need a null check.
            IList<LocationLookup> locations = new List<LocationLookup>();

            if ((reply != null) && (reply.Locations.Count > 0))
            {
                // Each service location is converted to a LocationLookup by LookupMap.Map, keeping
                // the reply's order.
                reply.Locations.ForEach(l => locations.Add(LookupMap.Map(l)));
            }

            return locations;
        }

        /// <summary>
        /// Gets the historical orders.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="sort">The sort.</param>
        /// <param name="maxCount">The max count.</param>
        /// <returns>The list of historical orders.</returns>
        public HistoricalOrders GetHistoricalOrders(Guid customerId, OrderSort sort, byte maxCount)
        {
            // maxCount is a byte, so at most 255 orders can be requested in one call.
            var request = new GetHistoricalOrdersRequest(customerId, sort, maxCount);
            GetHistoricalOrdersReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetHistoricalOrdersRequest, GetHistoricalOrdersReply>(r =>
                {
                    return PosService.GetHistoricalOrders(r, 60000); // 1 min
                }, request);
            });

            return (reply == null) ? null : reply.Orders;
        }

        /// <summary>
        /// Looks up a house account by its number. It returns null when the call did not complete
        /// or the reply had no account.
        /// </summary>
        public HouseAccount GetHouseAccountByNumber(string accountNumber)
        {
            var request = new GetHouseAccountByNumberRequest(accountNumber);
            GetHouseAccountByNumberReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetHouseAccountByNumberRequest, GetHouseAccountByNumberReply>(r =>
                {
                    return PosService.GetHouseAccountByNumber(r, 60000); // 1 min
                }, request);
            });

            return (reply == null) ? null : reply.Account;
        }

        /// <summary>
        /// Gets an image from the cloud service.
        /// </summary>
        /// <param name="id">The image id.</param>
        /// <param name="version">The version.</param>
        /// <param name="handleExceptions">Flag whether to handle exceptions in this method or not.</param>
        /// <returns>The requested image.</returns>
        public Image GetImage(int id, int version, bool handleExceptions)
        {
            // With handleExceptions true the call is protected and failures leave image null. With
            // false, exceptions from the service reach the caller, which lets a caller retry or
            // report the failure.
            var request = new GetImageRequest(id, version);
            Image image = null;

            if (handleExceptions)
            {
                this.ExceptionProtect(() =>
                {
                    image = MakeRequest<GetImageRequest, Image>(r =>
                    {
                        return this.PosService.GetImage(r, 60000); // 1 min
                    }, request);
                });
            }
            else
            {
                image = MakeRequest<GetImageRequest, Image>(r =>
                {
                    return this.PosService.GetImage(r, 60000); // 1 min
                }, request);
            }

            return image;
        }

        /// <summary>
        /// Not wrapped in ExceptionProtect, so any service or transport failure propagates. The
        /// sequence counts are passed to the service unchanged together with the business date.
        /// </summary>
        public JournalEntryList GetJournalEntries(DateTime businessDate, StateSourceSequenceCounts sequences)
        {
            GetJournalEntriesRequest request = new GetJournalEntriesRequest(businessDate, sequences);

            return this.MakeRequest<GetJournalEntriesRequest, JournalEntryList>(r => this.PosService.GetJournalEntries(r, 60000), request);
        }

        /// <summary>
        /// Also unprotected. The caller receives either the service's StateSourceSequences or the
        /// exception.
        /// </summary>
        public StateSourceSequences GetJournalEntrySequences(DateTime businessDate)
        {
            var request = new GetJournalEntrySequencesRequest(businessDate);

            return this.MakeRequest<GetJournalEntrySequencesRequest, StateSourceSequences>(r => this.PosService.GetJournalEntrySequences(r, 60000), request);
        }

        public LaborScheduleDay GetLaborSchedule(DateTime businessDate)
        {
            var request = new GetLaborScheduleRequest(businessDate);
            LaborScheduleDay schedule = null;
            this.ExceptionProtect(() =>
            {
                schedule = MakeRequest<GetLaborScheduleRequest, LaborScheduleDay>(r =>
                {
                    return PosService.GetLaborSchedule(r, 60000); // 1 min
                }, request);
            });

            return schedule;
        }

        /// <summary>
        /// Gets the loyalty awards.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="includeRedeemedRewards">Include redeemed rewards.</param>
        /// <returns>The loyalty awards.</returns>
        public LoyaltyAwards GetLoyaltyAwards(Guid customerId, bool includeRedeemedRewards)
        {
            var request = new GetLoyaltyAwardsRequest(customerId, includeRedeemedRewards);
            GetLoyaltyAwardsReply reply = null;
            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetLoyaltyAwardsRequest, GetLoyaltyAwardsReply>(r =>
                {
                    return this.PosService.GetLoyaltyAwards(r, 60000); // 1 min
                }, request);
            });

            return (reply == null) ? null : reply.Awards;
        }

        /// <summary>
        /// Returns the service reply directly with no exception handling, so configuration failures
        /// are visible to the caller.
        /// </summary>
        public GetMessagingConfigurationReply GetMessagingConfiguration()
        {
            var request = new GetMessagingConfigurationRequest();

            return MakeRequest<GetMessagingConfigurationRequest, GetMessagingConfigurationReply>(i =>
                PosService.GetMessagingConfiguration(i, 60000), request);
        }

        /// <summary>
        /// Counts the modifiers for one group on a working order item. It adds
        /// CalculateModifiersCount for the group to the number of the menu item's included
        /// modifiers in that group that are marked included, not added automatically, and not
        /// already present as normal modifiers. For example, a normal count of 2 plus three
        /// included entries, one auto-added and one already a normal modifier, gives 2 + 1 = 3.
        /// </summary>
        public int GetModifierCountForAllModifierTypes(ModifierGroup group, OrderItemBase workingOrderItem)
        {
            var normalCount = CalculateModifiersCount(workingOrderItem, group.Id);
            // Collects the ids of the order item's Normal-code modifiers in this group. An
            // included modifier whose item id appears here is left out of includedCount below.
            var modifierIdsWithNoCode = GetItemModifiersByCodeGroup(workingOrderItem.Modifiers, ModCodeType.Normal, group.Id).Select(m => m.Id).ToList();
            // The included-modifier definitions come from the menu item in the local Items
            // collection, not from the order item.
            var item = Items.GetById(workingOrderItem.ItemId);
            var includedCount = item.IncludedModifiers.Where(i => i.ModifierGroupId == group.Id && i.IsIncluded && !i.AutomaticallyAdd && !modifierIdsWithNoCode.Contains(i.ItemId)).Count();

            return normalCount + includedCount;
        }

        /// <summary>
        /// Uses this terminal's id, so transaction numbers from this overload are always tied to
        /// CurrentTerminalId.
        /// </summary>
        public short GetNextMerchantAccountTransactionNumber(MerchantAccountType merchantAccountType)
        {
            return this.GetNextMerchantAccountTransactionNumber(merchantAccountType, this.CurrentTerminalId);
        }

        /// <summary>
        /// Gets the pay period date range for a given business date
        /// </summary>
        /// <param name="businessDate">A date within the range.</param>
        /// <returns>The date range.</returns>
        public DateRange GetPayPeriodDateRange(DateTime businessDate)
        {
            // Computed locally from the business date and the current Options by PayPeriodHelper,
            // with no service call.
            return PayPeriodHelper.GetPeriod(businessDate, this.Options);
        }

        /// <summary>
        /// Fetches changeset packages still waiting to be published for the business date. The
        /// request carries the caller's common context.
        /// </summary>
        public IEnumerable<ChangesetService.Contracts.ChangesetPackage.ChangesetPackage> GetPendingPublishPackages(DateTime businessDate, ChangesetService.Contracts.ChangesetPackage.ICommonContext commonContext)
        {
            GetPendingPublishPackagesReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetPendingPublishPackagesRequest, GetPendingPublishPackagesReply>(r =>
                {
                    return PosService.GetPendingPublishPackages(r, 60000); // 1 min
                }, new GetPendingPublishPackagesRequest(businessDate, commonContext));
            });

            // Falls back to an empty list when there is no reply or the reply holds no packages,
            // so the result is never null.
            return reply?.ChangesetPackages ?? new List<ChangesetService.Contracts.ChangesetPackage.ChangesetPackage>();
        }

        public SingleUsePromotionId GetSingleUsePromotionByCode(string code, SingleUsePromotionProcessor processor)
        {
            // The code and its processor form the lookup key. When no reply arrives, the method
            // returns default(SingleUsePromotionId) rather than throwing.
            var request = new GetSingleUsePromotionByCodeRequest(code, processor);
            GetSingleUsePromotionByCodeReply reply = null;

            this.ExceptionProtect(() =>
            {
                reply = this.MakeRequest<GetSingleUsePromotionByCodeRequest, GetSingleUsePromotionByCodeReply>(
                    r => this.PosService.GetSingleUsePromotionByCode(r, 60000), request); // 1 min
            });

            return (reply == null) ? default(SingleUsePromotionId) : reply.SingleUsePromotion;
        }

        /// <summary>
        /// Follows the same pattern as GetImage. With handleExceptions false, failures propagate;
        /// otherwise a failed call returns null.
        /// </summary>
        public Sound GetSound(int id, bool handleExceptions)
        {
            var request = new GetSoundRequest(id);
            Sound sound = null;

            if (handleExceptions)
            {
                this.ExceptionProtect(() =>
                {
                    sound = MakeRequest<GetSoundRequest, Sound>(r =>
                    {
                        return PosService.GetSound(r, 60000); // 1 min
                    }, request);
                });
            }
            else
            {
                sound = MakeRequest<GetSoundRequest, Sound>(r =>
                {
                    return PosService.GetSound(r, 60000); // 1 min
                }, request);
            }

            return sound;
        }

        /// <summary>
        /// Gets the state signature from the Cloud data.
        /// </summary>
        public StateSignature GetStateSignature()
        {
            // Neither signature overload uses ExceptionProtect, so failures reach the caller. This
            // one sends a request with no business date; the next one sends a specific date.
            var request = new GetStateSignatureRequest();
            return MakeRequest<GetStateSignatureRequest, StateSignature>(r => PosService.GetStateSignature(r, 60000), request);
        }

        /// <summary>
        /// Gets the state signature for the cloud state on a given business date.
        /// </summary>
        /// <param name="businessDate">The business date.</param>
        /// <returns>The state signature for the requested business date.</returns>
        public StateSignature GetStateSignature(DateTime businessDate)
        {
            var request = new GetStateSignatureRequest(businessDate);
            return MakeRequest<GetStateSignatureRequest, StateSignature>(r => PosService.GetStateSignature(r, 60000), request);
        }

        /// <summary>
        /// Returns the local Terminals collection itself, not a copy or a service result.
        /// </summary>
        public Terminals GetTerminals()
        {
            return Terminals;
        }

        /// <summary>
        /// Returns the whole reply, or null when the protected call did not complete.
        /// </summary>
        public GetValidateNodeSettingsContextReply GetValidateNodeSettingsContext()
        {
            GetValidateNodeSettingsContextReply reply = null;
            this.ExceptionProtect(() =>
            {
                reply = MakeRequest<GetValidateNodeSettingsContextRequest, GetValidateNodeSettingsContextReply>(
                    r => PosService.GetValidateNodeSettingsContext(r, 60000), new GetValidateNodeSettingsContextRequest());
            });
            return reply;
        }

        /// <summary>
        /// Send a hangup command to the phone control
        /// </summary>
        /// <param name="lineNumber">The line number the party is on.</param>
        public void HangupCall(int lineNumber)
        {
            // Uses the MakeRequest overload for calls with no reply. The caller gets no result, so
            // a failed hangup inside ExceptionProtect gives it no signal.
            var request = new HangupCallRequest(lineNumber);
            this.ExceptionProtect(() =>
            {
                MakeRequest<HangupCallRequest>(r =>
                    {
                        PosService.HangupCall(r, 60000); // 1 min
                    }, request);
            });
        }

        /// <summary>
        /// Determines whether the transfer was cancelled by checking the cloud data.
        /// </summary>
        /// <param name="fromEmployeeIdByPartyId">The employee ids keyed on party id.</param>
        /// <param name="partyId">The party id.</param>
        /// <returns>True if the cloud data indicates the transfer status has been cancelled; otherwise, false.</returns>
        private bool HasTransferringPartyBeenCancelled(Dictionary<long, int> fromEmployeeIdByPartyId, long partyId)
        {
            // Returns true only when all of these hold: the party id is in the dictionary, the
            // party's owner equals the recorded from-employee, and both ToEmployeeId and
            // FromEmployeeId are 0. For example, with {42 → 7}, party 42 owned by 7 with both ids
            // at 0 gives true, while an owner of 9 or a ToEmployeeId of 5 gives false.
            var party = this.Parties.GetById(partyId);
            int fromTransferEmployeeId;
            // TryGetValue comes first, so a party id missing from the dictionary returns false
            // before the party fields are compared.
            if (fromEmployeeIdByPartyId.TryGetValue(partyId, out fromTransferEmployeeId) &&
                party.OwnerEmployeeId == fromTransferEmployeeId &&
                party.ToEmployeeId == 0 &&
                party.FromEmployeeId == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Send a hold command to the phone control
        /// </summary>
        /// <param name="lineNumber">The line number the party is on.</param>
        public void HoldCall(int lineNumber)
        {
            // The hold counterpart to HangupCall. It sends only the line number, returns nothing,
            // and uses the same protected call with the same timeout.
            var request = new HoldCallRequest(lineNumber);
            this.ExceptionProtect(() =>
            {
                this.MakeRequest<HoldCallRequest>(r =>
                    {
                        this.PosService.HoldCall(r, 60000); // 1 min
                    }, request);
            });
        }
    }
}
