/*
 * A plain list of shift edit records, also excluded from XML serialization.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
	[Serializable, XmlSerializeIgnore]
	public class ShiftEdits : List<ShiftEdit>
	{

	}
}
