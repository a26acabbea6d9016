using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts
{
	/// <summary>
	/// Which page of a list to return and how the list is sorted.
	/// </summary>
	[DataContract]
	public class PagingOptions : IPagingOptions
	{
		[DataMember] public int PageNumber { get; set; } = 1;
		[DataMember] public int PageSize { get; set; } = (int)PageSizeOptions.Ten;
		[DataMember] public string SortColumnName { get; set; }
		[DataMember] public SortOrder SortOrder { get; set; }

		public bool Validate(out string error)
		{
			if (PageNumber < 1)
			{
				error = "The page number must be 1 or more.";
				return false;
			}

			if (PageSize < 1)
			{
				error = "The page size must be 1 or more.";
				return false;
			}

			error = null;
			return true;
		}
	}
}
