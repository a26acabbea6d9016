using System;
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
   /// <summary>
   /// Event raised when a settings changeset is published, optionally as part of a package that
   /// carries further changeset ids.
   /// </summary>
   public class ChangesetPublishedEvent : EventBase
   {
      private Pos.Settings.Changes.Changeset _changeset;
      public Pos.Settings.Changes.Changeset Changeset { get { return _changeset; } }

      private Guid? _changesetPackageId;
      public Guid? ChangesetPackageId { get { return _changesetPackageId; } }

      private List<int> _changesetPackageChangesetIds;
      public List<int> ChangesetPackageChangesetIds { get { return _changesetPackageChangesetIds; } }

      /// <summary>
      /// The constructor
      /// </summary>
      public ChangesetPublishedEvent() : base( Event.ChangesetPublished, true )
      {
         // Starts with an empty list so the binary and XML writers can read Count without a null
         // check.
         _changesetPackageChangesetIds = new List<int>();
      }

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="changeset">Changeset what was publised</param>
      public ChangesetPublishedEvent( Pos.Settings.Changes.Changeset changeset ) : this()
      {
         _changeset = changeset;
         _changesetPackageId = null;
         _changesetPackageChangesetIds = new List<int>();
      }

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="changeset">Changeset what was publised</param>
      /// <param name="changesetPackageId">The id of the changeset package</param>
      /// <param name="changesetPackageChangesetIds">additional changesets that were included in the publish transaction</param>
      public ChangesetPublishedEvent( Pos.Settings.Changes.Changeset changeset, Guid changesetPackageId, List<int> changesetPackageChangesetIds )  : this()
      {
         _changeset = changeset;
         _changesetPackageId = changesetPackageId;
         // A null list becomes empty, so the binary writer can always read Count.
         _changesetPackageChangesetIds = changesetPackageChangesetIds ?? new List<int>();
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IReader reader )
      {
         base.Read( reader );

         _changeset = reader.ReadObject<Pos.Settings.Changes.Changeset>();
         _changesetPackageId = reader.ReadGuidNull();

         // A count of zero or less reads no ids and keeps the list the constructor made, which is
         // empty on a fresh instance.
         var additionalChangesetIdsCount = reader.ReadInt32();
         if ( additionalChangesetIdsCount > 0 )
         {
            _changesetPackageChangesetIds = new List<int>();

            for ( var i = 0; i < additionalChangesetIdsCount; i++ )
            {
               var changesetId = reader.ReadInt32();
               _changesetPackageChangesetIds.Add( changesetId );
            }
         }
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IWriter writer )
      {
         base.Write( writer );

         writer.WriteObject( _changeset ); // Changeset
         // Field order here must match Read exactly, since the binary form has no names:
         // changeset, nullable package id, count, then ids.
         writer.WriteGuidNull( _changesetPackageId );

         // Additional changes that need to be included with the publish
         writer.WriteInt32( _changesetPackageChangesetIds.Count );
         if ( _changesetPackageChangesetIds.Count > 0 )
         {
            foreach ( var item in _changesetPackageChangesetIds )
            {
               writer.WriteInt32( item );
            }
         }
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IXmlReader reader )
      {
         base.Read( reader );

         _changeset = reader.ReadObject<Pos.Settings.Changes.Changeset>( "Changeset", _changeset );
         _changesetPackageId = reader.ReadGuid( "ChangesetPackageId", Guid.Empty );
         // XML has no null Guid, so Guid.Empty on the wire stands for "no package" and becomes
         // null here; a real all-zero id would be lost this way.
         _changesetPackageId = ( _changesetPackageId.HasValue && _changesetPackageId.Value != Guid.Empty )
            ? _changesetPackageId : null;

         _changesetPackageChangesetIds = reader.ReadInt32List( "ChangesetPackageChangesetIds", "ChangesetId",
            new List<int>() );
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IXmlWriter writer )
      {
         base.Write( writer );

         writer.WriteObject( "Changeset", _changeset );
         // A null package id is written as Guid.Empty, which the XML Read turns back into null.
         writer.WriteGuid( "ChangesetPackageId", _changesetPackageId.HasValue ? _changesetPackageId.Value : Guid.Empty );
         writer.WriteInt32List( "ChangesetPackageChangesetIds", "ChangesetId", _changesetPackageChangesetIds );
      }
   }
}
