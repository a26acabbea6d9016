/*
 * Models a till: its cash drawer assignment, owner, bank and checkout figures, plus running totals
 * per tender and per petty account, paid ins and outs, and cash skims. The Add methods update
 * these totals and raise TillUpdated after each change, and CashDrawerState forwards that event to
 * its own listeners. Binary Read and Write store the scalars first, then the two dictionaries as
 * count-prefixed key and object pairs, then the remaining objects, all in one fixed order.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

using Pos.State.EventArguments;
using Pos.State.Labor;
using Pos.State.TillManagement;

namespace Pos.State
{
    /*----------------------*/
    /*---------- Till ------*/
    /*----------------------*/

    ///-------------------------------------------------------------------------------------------------
    /// <summary> A till. </summary>
    ///-------------------------------------------------------------------------------------------------

    public class Till : ISerialize
    {
        #region Properties

        public int Number { get; set; }

        public int CashDrawerId { get; set; }

        public int MostRecentCashDrawerId { get; set; }

        /// <summary> The cash tender identifier </summary>
        ///
        /// <value> The cash tender identifier. </value>
        public int CashTenderId { get; set; }

        public int OwnerEmployeeId { get; set; }

        public int NoSaleCount { get; set; }

        public decimal StartingBank { get; set; }

        public decimal DeclaredCash { get; set; }

        public decimal OverShort { get; set; }

        public bool CheckedOut { get; set; }

        public bool IsPublic { get; set; }

        public bool IsSelfBanking { get; set; }

        public int CheckoutRequestedByEmployeeId { get; set; }

        public DateTime AssignedTime { get; set; }

        public DateTime CheckoutTime { get; set; }

        public Dictionary<int, TenderTotals> TenderTotals { get; set; }

        public Dictionary<int, PettyAccountTotals> PettyAccounts { get; set; }

        public PaidInOuts PaidInOuts { get; set; }

        public CashSkims CashSkims { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Builds empty dictionaries and collections so the Add methods and CashInDrawer can use
        /// them straight away.
        /// </summary>
        public Till()
        {
            TenderTotals = new Dictionary<int, TenderTotals>();
            PettyAccounts = new Dictionary<int, PettyAccountTotals>();
            PaidInOuts = new PaidInOuts();
            CashSkims = new CashSkims();
        }

        /// <summary>
        /// Initializes a new instance of the Till class 
        /// </summary>
        /// <param name="isSelfBanking"> Whether the till is self banking. </param>
        public Till(bool isSelfBanking = false)
        {
            // A call to new Till() binds to the parameterless constructor, so this one runs only
            // when the flag is passed explicitly.
            IsSelfBanking = isSelfBanking;
            TenderTotals = new Dictionary<int, TenderTotals>();
            PettyAccounts = new Dictionary<int, PettyAccountTotals>();
            PaidInOuts = new PaidInOuts();
            CashSkims = new CashSkims();
        }

        /// <summary>
        /// Chains to the parameterless constructor for the collections, then sets the identifying
        /// fields.
        /// </summary>
        public Till(int tillNumber, int cashDrawerId, int cashTenderId, bool isSelfBanking)
            : this()
        {
            Number = tillNumber;
            CashDrawerId = cashDrawerId;
            CashTenderId = cashTenderId;
            IsSelfBanking = isSelfBanking;
        }
        #endregion

        #region Event Handlers
        public event EventHandler<TillUpdatedEventArgs> TillUpdated;
        #endregion
        /// <summary>
        /// A CashDrawerId of 0 means no drawer is assigned; MostRecentCashDrawerId is not
        /// consulted.
        /// </summary>
        public bool IsAssignedToCashDrawer { get { return CashDrawerId != 0; } }

        #region Methods

        /// <summary>
        /// For an existing tender, adds one to the count and the amount to the total; otherwise
        /// creates an entry with count 1. tenderType is used only on creation, so an existing entry
        /// keeps its first type. For example, adding 20 and then 30 for tender 3 leaves Count 2 and
        /// Total 50.
        /// </summary>
        public void AddTenderTotals(int tenderId, decimal amount, TenderType tenderType)
        {
            if (TenderTotals.ContainsKey(tenderId))
            {
                TenderTotals[tenderId].Count += 1;
                TenderTotals[tenderId].Total += amount;
            }
            else
            {
                TenderTotals tenderTotals = new TenderTotals(1, amount, tenderType);

                TenderTotals.Add(tenderId, tenderTotals);
            }

            // Raised after every change, with empty arguments for tenders and skims.
            TillUpdated?.Invoke(this, new TillUpdatedEventArgs());
        }

        /// <summary>
        /// Uses the same accumulate-or-create pattern as tenders, through TryGetValue. A new entry
        /// gets the given type and is then incremented like an existing one, and the event names
        /// the affected petty account.
        /// </summary>
        public void AddPettyAccountTotals(int pettyAccountId, decimal amount, PettyAccountType pettyAccountType)
        {
            PettyAccountTotals pettyAccountTotals;

            if (!PettyAccounts.TryGetValue(pettyAccountId, out pettyAccountTotals))
            {
                pettyAccountTotals = new PettyAccountTotals(pettyAccountType);

                PettyAccounts.Add(pettyAccountId, pettyAccountTotals);
            }

            pettyAccountTotals.Count += 1;
            pettyAccountTotals.Total += amount;

            TillUpdated?.Invoke(this, new TillUpdatedEventArgs { PettyAccountId = pettyAccountId });
        }

        public void AddCashSkim(CashSkim cashSkim)
        {
            CashSkims.Add(cashSkim);

            TillUpdated?.Invoke(this, new TillUpdatedEventArgs());
        }

        /// <summary>
        /// Uses the owner's shift SelfBanking, not the till's IsSelfBanking, so tillOwnerShift must
        /// not be null. The result is true only when no drawer is assigned and the shift is not
        /// self banking.
        /// </summary>
        public bool IsUnassignedFromCashDrawer(Shift tillOwnerShift)
        {
            return !IsAssignedToCashDrawer && !tillOwnerShift.SelfBanking;
        }

        /// <summary>
        /// Fields are read in Write's order. MostRecentCashDrawerId sits after PaidInOuts rather
        /// than with the other ints, so it must stay there in both methods. Collections are
        /// replaced wholesale, and no TillUpdated is raised.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Number = reader.ReadInt32();
            CashDrawerId = reader.ReadInt32();
            CashTenderId = reader.ReadInt32();
            OwnerEmployeeId = reader.ReadInt32();
            NoSaleCount = reader.ReadInt32();
            StartingBank = reader.ReadDecimal();
            DeclaredCash = reader.ReadDecimal();
            OverShort = reader.ReadDecimal();
            CheckedOut = reader.ReadBoolean();
            IsPublic = reader.ReadBoolean();
            IsSelfBanking = reader.ReadBoolean();
            CheckoutRequestedByEmployeeId = reader.ReadInt32();
            AssignedTime = reader.ReadDateTime();
            CheckoutTime = reader.ReadDateTime();

            // Read Tender Totals dictionary.

            int dictionaryCount;

            dictionaryCount = reader.ReadInt32();

            // The dictionary is pre-sized from the count prefix; a repeated key in the data would
            // make Add throw.
            TenderTotals = new Dictionary<int, TenderTotals>(dictionaryCount);

            for (int i = 0; i < dictionaryCount; i++)
            {
                int key;
                TenderTotals value;

                key = reader.ReadInt32();
                value = reader.ReadObject<TenderTotals>();

                TenderTotals.Add(key, value);
            }

            // Read Petty Accounts dictionary.

            dictionaryCount = reader.ReadInt32();

            PettyAccounts = new Dictionary<int, PettyAccountTotals>(dictionaryCount);

            for (int i = 0; i < dictionaryCount; i++)
            {
                int key;
                PettyAccountTotals value;

                key = reader.ReadInt32();
                value = reader.ReadObject<PettyAccountTotals>();

                PettyAccounts.Add(key, value);
            }

            PaidInOuts = reader.ReadObject<PaidInOuts>();

            MostRecentCashDrawerId = reader.ReadInt32();

            CashSkims = reader.ReadObject<CashSkims>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Number);
            writer.WriteInt32(CashDrawerId);
            writer.WriteInt32(CashTenderId);
            writer.WriteInt32(OwnerEmployeeId);
            writer.WriteInt32(NoSaleCount);
            writer.WriteDecimal(StartingBank);
            writer.WriteDecimal(DeclaredCash);
            writer.WriteDecimal(OverShort);
            writer.WriteBoolean(CheckedOut);
            writer.WriteBoolean(IsPublic);
            writer.WriteBoolean(IsSelfBanking);
            writer.WriteInt32(CheckoutRequestedByEmployeeId);
            writer.WriteDateTime(AssignedTime);
            writer.WriteDateTime(CheckoutTime);

            // Write Tender Totals dictionary.

            writer.WriteInt32(TenderTotals.Count);

            // Each entry is written as its Int32 key followed by the TenderTotals object, which is
            // the pair layout Read expects.
            foreach (KeyValuePair<int, TenderTotals> pair in TenderTotals)
            {
                int key = pair.Key;

                writer.WriteInt32(key);

                TenderTotals value = pair.Value;

                writer.WriteObject(value);
            }

            // Write Petty Accounts dictionary.

            writer.WriteInt32(PettyAccounts.Count);

            foreach (KeyValuePair<int, PettyAccountTotals> pair in PettyAccounts)
            {
                int key = pair.Key;

                writer.WriteInt32(key);

                PettyAccountTotals value = pair.Value;

                writer.WriteObject(value);
            }

            writer.WriteObject(PaidInOuts);
            writer.WriteInt32(MostRecentCashDrawerId);
            writer.WriteObject(CashSkims);
        }
        #endregion
    }
}
