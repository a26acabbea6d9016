/*
 * Describes paged results and the options that request them. IPagingOptions carries the page
 * number, page size and SqlClient sort order, and Validate reports any problem through its out
 * string. IPagedList returns one page as Items, along with the page and sort used and the overall
 * totals.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ChangesetService.Contracts
{
	[JsonObject()]
	public interface IPagedList<T> : IList<T>
	{
		[DataMember()]
		[JsonProperty]
		ReadOnlyCollection<T> Items { get; set; }

		[DataMember()]
		[JsonProperty]
		int CurrentPageNumber { get; set; }

		[DataMember()]
		[JsonProperty]
		string CurrentSortColumnName { get; set; }

		[DataMember()]
		[JsonProperty]
		SortOrder CurrentSortOrder { get; set; }

		[DataMember()]
		[JsonProperty]
		int TotalPageCount { get; set; }

		[DataMember()]
		[JsonProperty]
		int TotalItemCount { get; set; }
	}

	public interface IPagingOptions
	{
		[DataMember()]
		int PageNumber { get; set; }
		[DataMember()]
		int PageSize { get; set; }
		[DataMember()]
		string SortColumnName { get; set; }
		[DataMember()]
		SortOrder SortOrder { get; set; }

		bool Validate(out string error);
	}

	/// <summary>
	/// Each explicit value equals the page size it names, so a member casts straight to its size.
	/// </summary>
	public enum PageSizeOptions
	{
		Ten = 10,
		Twenty = 20,
		Fifty = 50,
		Hundred = 100
	}
}
