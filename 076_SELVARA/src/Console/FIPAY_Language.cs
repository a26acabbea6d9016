/*
 * Lists languages as consecutive ints: English 0, French 1, None 2, Max 3.
 */
using System;

namespace SELVARA.Console
{
    public enum FIPAY_Language : int
    {
        English,
        French,
        None,
        Max
    }
}
