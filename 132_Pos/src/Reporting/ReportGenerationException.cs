/*
 * Exception for report generation failures, with the three usual constructors: empty, message
 * only, and message plus causing exception.
 */
using System;

namespace Pos.Reporting
{
    public class ReportGenerationException : Exception
    {
        public ReportGenerationException()
        {

        }

        public ReportGenerationException( string message )
            : base( message )
        {

        }

        public ReportGenerationException( string message, Exception innerException )
            : base( message, innerException )
        {

        }
    }
}
