/*
 * A PosException carrying the Shift it overlapped, serialized as a nested object.
 */
using Syrator.Foundation;
using Pos.Exceptions;
using Pos.State.Labor;

namespace Pos.InStoreClientService.Exceptions
{
    public class ShiftOverlapsWithEmployeeShiftsException : PosException, ISerialize
    {
        public Shift OverlappingShift { get; private set; }

        /// <summary>
        /// OverlappingShift stays null here. Write passes it to WriteObject, not to the
        /// WriteObjectNull variant used elsewhere in this code.
        /// </summary>
        public ShiftOverlapsWithEmployeeShiftsException()
        {
        }

        public ShiftOverlapsWithEmployeeShiftsException(Shift overlappingShift)
        {
            OverlappingShift = overlappingShift;
        }

        void ISerialize.Read(IReader reader)
        {
            OverlappingShift = reader.ReadObject<Shift>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(OverlappingShift);
        }
    }
}
