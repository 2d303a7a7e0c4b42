/*
 * Writes and reads a flat text record of numbers, booleans and strings, each ended by '$'. The Add
 * methods append to a string the caller holds. The Get methods read from its front and, through
 * the ref parameter, cut off what they consumed, so fields must be read back in the order they
 * were written. Strings carry a length prefix, written as length, '$', text, '$', so their text
 * may itself contain '$'.
 */
using EVDANO.Renrelia;
using UnityEngine;

namespace EVDANO.Renrelia
{
    public class Util
    {
        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public static string GetSystemString(string data)
        {
            return data;
        }

        /// <summary>
        /// Keeps no state of its own; every method works on the caller's string through ref.
        /// </summary>
        public class StringBuilder
        {
            const string DELIMETER = "$";
            const string STRING_TRUE = "true";
            const string STRING_FALSE = "false";

            /// <summary>
            /// The bool-returning readers report whether a '$' was found and leave both source and
            /// the result untouched when it was not. Example: source "12$true$" sets resInt to 12
            /// and leaves "true$".
            /// </summary>
            public static bool GetIntValue(ref string source, ref int resInt)
            {
                // Get value from source till DELIMITER
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return false;
                }

                string value = source.Substring(0, index1);
                // int.Parse throws on empty, non-numeric or out-of-range text, so "$" or "ab$"
                // raise an exception instead of returning false.
                resInt = int.Parse(value);
                source = source.Remove(0, index1 + 1);
                return true;
            }

            public static bool GetLongValue(ref string source, ref long resLong)
            {
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return false;
                }

                string value = source.Substring(0, index1);
                resLong = long.Parse(value);
                source = source.Remove(0, index1 + 1);
                return true;
            }

            public static bool GetDoubleValue(ref string source, ref double resDouble)
            {
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return false;
                }

                string value = source.Substring(0, index1);
                resDouble = double.Parse(value);
                source = source.Remove(0, index1 + 1);
                return true;
            }

            public static bool GetBoolValue(ref string source, ref bool resBool)
            {
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return false;
                }

                string value = source.Substring(0, index1);
                // Only the exact text "true" reads as true; "True", "1" or anything else reads as
                // false.
                resBool = (value == STRING_TRUE);
                source = source.Remove(0, index1 + 1);
                return true;
            }

            /// <summary>
            /// Example: "5$hello$7$" first reads the length 5 and leaves "hello$7$", then takes
            /// five characters, "hello", and leaves "7$".
            /// </summary>
            public static bool GetStringValue(ref string source, ref string resString)
            {
                // Get Length of string
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return false;
                }

                string value1 = source.Substring(0, index1);
                int strLength = int.Parse(value1);
                source = source.Remove(0, index1 + 1);

                // Get string
                resString = source.Substring(0, strLength);
                // The +1 drops the '$' written after the text; that character is not checked.
                source = source.Remove(0, strLength + 1);
                return true;
            }

            /// <summary>
            /// A missing '$' returns -1 and leaves source unchanged; a stored -1 returns the same
            /// value.
            /// </summary>
            public static int GetIntValue(ref string source)
            {
                // Get value from source till DELIMITER
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return -1;
                }

                string value = source.Substring(0, index1);
                int resInt = int.Parse(value);
                source = source.Remove(0, index1 + 1);
                return resInt;
            }

            public static long GetLongValue(ref string source)
            {
                // Get value from source till DELIMITER
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return -1;
                }

                string value = source.Substring(0, index1);
                long resLong = long.Parse(value);
                source = source.Remove(0, index1 + 1);
                return resLong;
            }

            public static double GetDoubleValue(ref string source)
            {
                // Get value from source till DELIMITER
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return -1;
                }

                string value = source.Substring(0, index1);
                double resDouble = double.Parse(value);
                source = source.Remove(0, index1 + 1);
                return resDouble;
            }

            /// <summary>
            /// A missing '$' and a stored "false" both return false.
            /// </summary>
            public static bool GetBoolValue(ref string source)
            {
                // Get value from source till DELIMITER
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return false;
                }

                string value = source.Substring(0, index1);
                bool resBool = (value == STRING_TRUE);
                source = source.Remove(0, index1 + 1);
                return resBool;
            }

            /// <summary>
            /// A missing '$' returns null and leaves source unchanged.
            /// </summary>
            public static string GetStringValue(ref string source)
            {
                // Get Length of string
                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return null;
                }

                string value1 = source.Substring(0, index1);
                int strLength = int.Parse(value1);
                source = source.Remove(0, index1 + 1);

                // Get string
                string resString = source.Substring(0, strLength);
                source = source.Remove(0, strLength + 1);
                return resString;
            }

            public static void AddIntValue(ref string source, int value)
            {
                // The number's text followed by '$': with source "" and value 7, source becomes
                // "7$".
                source += value + DELIMETER;
            }

            public static void AddLongValue(ref string source, long value)
            {
                source += value + DELIMETER;
            }

            public static void AddDoubleValue(ref string source, double value)
            {
                // The double is formatted with the current culture, and GetDoubleValue parses with
                // the current culture too.
                source += value + DELIMETER;
            }

            public static void AddBoolValue(ref string source, bool value)
            {
                // GetBoolValue reads "true" back as true and every other text as false.
                if (value)
                {
                    source += STRING_TRUE + DELIMETER;
                }
                else
                {
                    source += STRING_FALSE + DELIMETER;
                }
            }

            public static void AddStringValue(ref string source, string value)
            {
                // The length goes first so the reader can take the text by count: "hi" becomes
                // "2$hi$". A null value throws at value.Length.
                source += value.Length + DELIMETER;
                source += value + DELIMETER;
            }
        }
    }
}
