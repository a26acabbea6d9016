/*
 * Adds a list of item group ids to the base criteria. In binary form it is stored as a single
 * object following the base fields. In XML it is stored as a GroupIds element containing one
 * GroupId per id. Each Read starts with the base class, so its fields line up with what the
 * matching Write produced.
 */
using System;
using SqlParameter = System.Data.SqlClient.SqlParameter;
using SqlParameterCollection = System.Data.SqlClient.SqlParameterCollection;
using StringBuilder = System.Text.StringBuilder;
using Syrator;
using Syrator.Data;
using Syrator.Foundation;

namespace Pos
{
	// Note: Generated code. 

	/// <summary>
	/// The Item Group Comparison By Location
	/// </summary>
	[Serializable]
	public class ItemGroupComparisonByLocationCriteria : ReportCriteriaBase
	{
		public IdList GroupIds { get; set; }

		public ItemGroupComparisonByLocationCriteria() 
		{
			this.GroupIds = new IdList();
		}

		/// <summary>
		/// The given list is assigned as it is; a null argument leaves GroupIds null.
		/// </summary>
		public ItemGroupComparisonByLocationCriteria(IdList groupIds)
		{
			this.GroupIds = groupIds;
		}
	
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			this.GroupIds = reader.ReadObject<IdList>();
		}
	
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteObject(this.GroupIds);
		}
	
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			
			// An absent GroupIds element keeps whatever list the instance already held.
			this.GroupIds = reader.ReadInt32List<IdList>("GroupIds", "GroupId", this.GroupIds);
		}
	
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32List("GroupIds", "GroupId", this.GroupIds);
		}
	}
}
