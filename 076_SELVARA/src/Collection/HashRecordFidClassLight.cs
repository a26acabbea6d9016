/*
 * Gives a record slots named after the members of enum T and a lookup from member name to
 * position, built once per enum type. The names come from Enum.GetNames and are cached in static
 * tables that are filled under a lock. Because these are static fields of a generic class, each T
 * has its own tables.
 */
using System;

namespace SELVARA.Collection
{
    public class HashRecordFidClassLight<T> : HashtableEnumBase<T>
    {
        static HashtableIgnoreCaseClass<string[]> prevEnum = new HashtableIgnoreCaseClass<string[]>();
        static HashtableIgnoreCaseClass<int> prevEnumEnum = new HashtableIgnoreCaseClass<int>();

        string base_type_marker = "";

        public HashRecordFidClassLight()
            : base((int)Enum.Parse(typeof(T), "Max"), true)
        {
            string enum_type = typeof(T).ToString();
            // The type-name prefix keeps the keys of different enums apart in prevEnumEnum.
            base_type_marker = typeof(T).ToString() + "-";
            string[] enum_lst;
            lock (prevEnum)
            {
                if (prevEnum.Contains(enum_type))
                    enum_lst = prevEnum[enum_type];
                else
                {
                    enum_lst = Enum.GetNames(typeof(T));
                    prevEnum[enum_type] = enum_lst;
                    for (int ix = 0; ix < enum_lst.Length; ix++)
                        prevEnumEnum[base_type_marker + enum_lst[ix]] = ix;
                }
            }
            this.enumAvail_name = enum_lst;

        }

        /// <summary>
        /// Returns the label's position in T's Enum.GetNames order, which is ascending member
        /// value, or -1 when the label is not a member name.
        /// </summary>
        public override int find_enum_index(string enumLabel)
        {
            if (HashRecordFidClassLight<T>.prevEnumEnum.Contains(base_type_marker + enumLabel))
                return HashRecordFidClassLight<T>.prevEnumEnum[base_type_marker + enumLabel];
            return (-1);
        }
    }
}
