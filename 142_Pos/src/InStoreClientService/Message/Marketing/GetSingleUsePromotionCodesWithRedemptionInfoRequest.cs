/*
 * Requests a page of single-use promotion codes for a group, with optional paging, a sort column
 * and direction, and a filter clause. Paging values and strings use the null-aware reader and
 * writer calls. The SqlClient SortOrder enum travels as its Int32 value.
 */
using System;
using System.Data.SqlClient;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message.Marketing
{
    public class GetSingleUsePromotionCodesWithRedemptionInfoRequest : ISerialize
    {
        public Guid GroupId { get; set; }
        public int? PageSize { get; set; }
        public int? PageNumber { get; set; }
        public string SortColumnName { get; set; }
        public SortOrder SortOrder { get; set; }
        public string FilterClause { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GetSingleUsePromotionCodesWithRedemptionInfoRequest()
        {
            // Both other constructors chain here, so SortOrder starts as Unspecified until a later
            // assignment replaces it.
            SortOrder = SortOrder.Unspecified;
        }

        /// <summary>
        /// This overload leaves PageSize, PageNumber, SortColumnName and FilterClause null, and
        /// Write sends them through the null-aware calls.
        /// </summary>
        public GetSingleUsePromotionCodesWithRedemptionInfoRequest(Guid groupId) : this()
        {
            GroupId = groupId;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [JsonConstructor]
        public GetSingleUsePromotionCodesWithRedemptionInfoRequest(Guid groupId, int pageSize, int pageNumber, string sortColumnName, SortOrder sortOrder, string filterClause) : this()
        {
            GroupId = groupId;
            // The JSON constructor takes non-nullable ints, so a request built through it has both
            // paging values set; a missing JSON value becomes 0 rather than null.
            PageSize = pageSize;
            PageNumber = pageNumber;
            SortColumnName = sortColumnName;
            SortOrder = sortOrder;
            FilterClause = filterClause;
        }

        void ISerialize.Read(IReader reader)
        {
            GroupId = reader.ReadGuid();
            PageSize = reader.ReadInt32Null();
            PageNumber = reader.ReadInt32Null();
            SortColumnName = reader.ReadStringNull();
            // The cast accepts any integer, so a value with no matching enum member is kept as an
            // undefined SortOrder.
            SortOrder = (SortOrder) reader.ReadInt32();
            FilterClause = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(GroupId);
            writer.WriteInt32Null(PageSize);
            writer.WriteInt32Null(PageNumber);
            writer.WriteStringNull(SortColumnName);
            writer.WriteInt32((int)SortOrder);
            writer.WriteStringNull(FilterClause);
        }
    }
}
