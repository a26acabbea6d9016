using System.Linq;
using System.Runtime;

using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;
using SELVARA.Console;

namespace SELVARA.Collection {
    public class HashRecordFidClass_V4<T1> : HashRecordFidClass_V3<T1> {
        // inherits from above one ..
        public override void FipayDecode(int start_pos, string Fipay100String) {
            Clear();
            int ix = start_pos;
            for (int j = 0; j < this.fieldLengths.Length - 1; j++) { // assume last one is reserved

                DecodeOneField(j, Fipay100String, ref ix);
                ix = start_pos; // the start_pos need to be recod from the start pos..
            }
        }
    }
}
