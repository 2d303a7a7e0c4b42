/*
 * Maps integer kinds to entries of values held in TelteLor sec_ types. Each SecureValueEntry
 * carries two ints, a double and a string, which start at zero or empty. The table exposes its
 * dictionary directly as a public field.
 */
using A;
using System.Collections.Generic;

namespace A
{
    public sealed class SecureValueEntry
    {
        public TelteLor.sec_int int_value = (TelteLor.sec_int)0;
        public TelteLor.sec_int sub_int_value = (TelteLor.sec_int)0;
        public TelteLor.sec_double double_value = (TelteLor.sec_double)0d;
        public TelteLor.sec_string string_value = (TelteLor.sec_string)string.Empty;
    } // end of class SecureValueEntry

    public sealed class SecureValueTable : ModelData
    {
        /// <summary>
        /// The kind keys are grouped in tens. The extra kind sits one above the first, at 10 and
        /// 11.
        /// </summary>
        public const int KIND_FIRST = 10;
        public const int KIND_FIRST_EXTRA = 11;
        public const int KIND_SECOND = 20;
        public const int KIND_THIRD = 30;

        public Dictionary<int, SecureValueEntry> values = new Dictionary<int, SecureValueEntry>();
    } // end of class SecureValueTable

} // end of namespace A
