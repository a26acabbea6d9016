/*
 * Holds a location's response: the request context plus a map from package id to
 * PackageStatusDetails. It serializes both as a context object, then a count, then id and details
 * pairs. Requests create it through CreateResponse, and the typed publish and validate responses
 * derive from it.
 */
using Syrator.Foundation;
using Syrator.Messaging;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace ChangesetService.Contracts.ChangesetPackage
{
	[Serializable]
	[DataContract]
	public class LocationResponseBase : ILocationResponseCommon, ISerialize
	{
		[DataMember]
		public ICommonContext Context { get; set; }

		/// <summary>
		/// Only the copy constructor and Read set this map; the other constructors leave it null
		/// until a caller assigns it.
		/// </summary>
		[DataMember]
		public Dictionary<Guid, PackageStatusDetails> Status { get; set; }

		public LocationResponseBase()
		{
			Context = null;
		}

		public static string GetChangesetServiceInboundResponseQueueName(string systemId)
		{
			// Example: systemId "solmeren" gives the queue name
			// "solmeren_changesetServiceScheduledPublishResponse_worker".
			return $"{systemId}_changesetServiceScheduledPublishResponse_worker";
		}

		public LocationResponseBase(ICommonContext commonContext)
		{
			Context = commonContext;
		}
		/// <summary>
		/// Shares the other response's context and status dictionary by reference instead of
		/// copying them.
		/// </summary>
		public LocationResponseBase(ILocationResponseCommon common)
		{
			Context = common.Context;
			Status = common.Status;
		}

		void ISerialize.Read(IReader reader)
		{
			// Always reads the context as a CommonContext, the layout Write gives it.
			Context = reader.ReadObject<CommonContext>();

			// The count written by Write sizes the dictionary; each pair is then read as a GUID
			// key followed by its details object.
			var status = reader.ReadInt32();
			Status = new Dictionary<Guid, PackageStatusDetails>(status);

			// A repeated package id in the stream makes Dictionary.Add throw.
			for (var i = 0; i < status; ++i)
			{
				var guid = reader.ReadGuid();
				var statusDetails = reader.ReadObject<PackageStatusDetails>();

				Status.Add(guid, statusDetails);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Another ICommonContext (a request, when the response comes from its CreateResponse)
			// is copied into a CommonContext, so the layout is the one Read expects.
			writer.WriteObject(Context as CommonContext ?? new CommonContext
			{
				Timestamp = Context.Timestamp,
				CorrelationId = Context.CorrelationId,
				Operation = Context.Operation,
				ContextGroupId = Context.ContextGroupId,
				ContextLocationId = Context.ContextLocationId,
				ContextIsRetry = Context.ContextIsRetry,
				ContextQueryScope = Context.ContextQueryScope,
				ContextPackageSearchLimitedToDate = Context.ContextPackageSearchLimitedToDate,
				ContextPackageSearchLimitedToPackageId = Context.ContextPackageSearchLimitedToPackageId
			});

			// Writes the entry count before the pairs so that Read knows how many to take.
			writer.WriteInt32(Status.Count);

			foreach (var entry in Status)
			{
				writer.WriteGuid(entry.Key);
				writer.WriteObject(entry.Value);
			}
		}

		/// <summary>
		/// Builds a readable dump: a header, the context's own text and a blank line, then for each
		/// package its id and status followed by its details text.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("Location Response:");
			sb.AppendLine(Context.ToString());
			sb.AppendLine();

			foreach (var entry in Status)
			{
				sb.AppendLine($"Package ({entry.Key}) Status: {entry.Value.Status.ToString()}");
				sb.Append(entry.Value.ToString());
			}

			return sb.ToString();
		}
	}
}
