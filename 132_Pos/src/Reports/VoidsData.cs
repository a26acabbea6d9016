using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    ///  Contains all the data needed for reporting on voids
    /// </summary>
    public class VoidsData : ReportData
    {
        /// <summary>
        /// Gets and sets the voids
        /// </summary>
        public Dictionary<int, EmployeeVoids> Voids { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public VoidsData( ) : base()
        {
            Voids = new Dictionary<int, EmployeeVoids>();
        }

        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read( IReader reader )
        {
            // The base fields come first in the stream, so base.Read must run before the count is
            // read.
            base.Read( reader );

            // This count sizes the dictionary and sets how many employee id and voids pairs
            // follow. A negative value makes the constructor throw.
            int voidsCnt = reader.ReadInt32();
            Voids = new Dictionary<int, EmployeeVoids>( voidsCnt );
            for( int i = 0; i < voidsCnt; ++i )
            {
                var employeeId = reader.ReadInt32();
                var detail = reader.ReadObject<EmployeeVoids>();
                // Add throws if an employee id appears twice in the stream.
                Voids.Add( employeeId, detail );
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write( IWriter writer )
        {
            base.Write( writer );

            // Voids must not be null here. The setter accepts null even though the constructor
            // fills it.
            writer.WriteInt32( Voids.Count );
            foreach( var kvp in Voids )
            {
                int employeeId = kvp.Key;
                writer.WriteInt32( employeeId );

                EmployeeVoids detail = kvp.Value;
                writer.WriteObject( detail );
            }
        }
    }
}
