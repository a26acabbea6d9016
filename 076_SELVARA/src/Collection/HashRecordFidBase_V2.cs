/*
 * A field table whose layout is read from T1's member names, one name per slot of hsh, each parsed
 * by set_field_length.
 */
using System;
using System.Runtime;

using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;
using SELVARA.Console;

namespace SELVARA.Collection {
    [Obsolete("This version enhance to define more than one character fidbase value F")]
    public class HashRecordFidBase_V2<T1> : HashtableEnumBaseHex<T1> { // V1 used DATABASE special  delimiters.. GS Characters
        public HashRecordFidBase_V2()
            : base() {

        }
        public HashRecordFidBase_V2(int c_maxInternalFields, bool isFixed)
            : base(c_maxInternalFields, isFixed) {
            // Boxing i and unboxing it as T1 needs T1 to be an int-based enum; any other T1 makes
            // the cast throw InvalidCastException.
            for (int i = 0; i < hsh.Length; i++)
                set_field_length(i, ((T1)(object)i).ToString());
        }
    }

}
