/*
 * Packs values into one flat string with a "$" delimiter and reads them back in the same order.
 * Each setter appends to a string passed by ref. Each getter parses the leading field of a ref
 * string and removes it, so fields must be read in the order they were written. Numbers and
 * booleans are written as their text followed by "$". Strings get a length field first, so their
 * content may itself hold the delimiter. MakeMessage picks a setter for each argument by its
 * runtime type and returns the joined result.
 */
using System;
using System.Collections.Generic;

namespace EVDANO.Renrelia
{
    public class NativePluginUtil
    {
        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public static string GetSystemString(string data)
        {
            return data;
        }
		
        public class StringBuilder
        {
            private const string DELIMETER = "$";
			private const string STRING_TRUE = "true";
			private const string STRING_FALSE = "false";
			
			// Getter
			public static int GetIntValue(ref string source)
			{
				// Parses the text before the first delimiter, then strips that text and the
				// delimiter from the source. For "5$2$ab$" it returns 5 and leaves "2$ab$". With
				// no delimiter it returns -1 and leaves the source untouched.
				int lenIndex = source.IndexOf(DELIMETER);
				
				if (lenIndex == -1)
				{
					return -1;
				}
				
				int value = Int32.Parse(source.Substring(0, lenIndex));
				
				source = source.Remove(0, lenIndex + 1);
				
				return value;
			}
			
			/// <summary>
			/// Same scheme as GetIntValue, returning -1L when no delimiter remains.
			/// </summary>
			public static long GetLongValue(ref string source)
			{
				int lenIndex = source.IndexOf(DELIMETER);
				
				if (lenIndex == -1)
				{
					return -1L;
				}
				
				long value = Int64.Parse(source.Substring(0, lenIndex));
				
				source = source.Remove(0, lenIndex + 1);
				
				return value;
			}
			
			/// <summary>
			/// Same scheme as GetIntValue, parsing with double.Parse and returning -1 when no
			/// delimiter remains.
			/// </summary>
			public static double GetDoubleValue(ref string source)
			{
				int lenIndex = source.IndexOf(DELIMETER);
				
				if (lenIndex == -1)
				{
					return -1d;
				}
				
				double value = double.Parse(source.Substring(0, lenIndex));
				
				source = source.Remove(0, lenIndex + 1);
				
				return value;
			}
			
			public static bool GetBoolValue(ref string source)
			{
				int lenIndex = source.IndexOf(DELIMETER);
				
				if (lenIndex == -1)
				{
					return false;
				}
				
				// Only the exact lowercase text true gives true. Any other field, including True,
				// gives false.
				bool value = source.Substring(0, lenIndex) == STRING_TRUE ? true : false;
				source = source.Remove(0, lenIndex + 1);
				
				return value;
			}
			
			public static string GetStringValue(ref string source)
			{
				int lenIndex = source.IndexOf(DELIMETER);
				
				if (lenIndex == -1)
				{
					return null;
				}
				
				// The first field is a character count rather than content. For "2$ab$true$" the
				// count is 2, the value is "ab", and "true$" is left. A "$" inside the value is
				// kept as content, because the count, not a search, sets where the value ends.
				int stringLen = Int32.Parse(source.Substring(0, lenIndex));
				
				source = source.Remove(0, lenIndex + 1);

				string value = source.Substring(0, stringLen);
								
				// The extra 1 removes the delimiter that AddStringValue writes after the content.
				source = source.Remove(0, stringLen + 1);
				
				return value;
			}


			// setter
			public static void AddIntValue(ref string source, int value)
			{
				// Appends the value's default text form and a delimiter, so 5 appended to "" gives
				// "5$".
				source = source + value + DELIMETER;
			}
			
			public static void AddLongValue(ref string source, long value)
			{
				source = source + value + DELIMETER;
			}
			
			public static void AddDoubleValue(ref string source, double value)
			{
				source = source + value + DELIMETER;
			}
			
			public static void AddBoolValue(ref string source, bool value)
			{
				if (value == true)
				{
					source = source + STRING_TRUE + DELIMETER;
				}
				else
				{
					source = source + STRING_FALSE + DELIMETER;
				}
			}
			
			public static void AddStringValue(ref string source, string value)
			{
				// The length comes first so that GetStringValue knows how many characters to take,
				// whatever they contain.
				source = source + value.Length + DELIMETER;
				
				source = source + value + DELIMETER;
			}
			
			public static void AddValue<T>(ref string source, T value)
			{
				// Chooses the encoding by the type argument T, not by the runtime value. For any
				// type other than bool, int, double, long or string, nothing is appended.
				Type type = typeof(T);
				if (type == typeof(bool))
				{
					// Casting through object is needed because C# will not convert a generic T
					// straight to bool. The unboxing cannot fail here, since T was just checked to
					// be bool.
					if ((bool)(object)value == true)
					{
						source = source + STRING_TRUE + DELIMETER;
					}
					else
					{
						source = source + STRING_FALSE + DELIMETER;
					}
				}
				else if (type == typeof(int) || type == typeof(double) || type == typeof(long))
				{
					source = source + value + DELIMETER;
				}
				else if (type == typeof(string))
				{
					source = source + ((string)(object)value).Length + DELIMETER + value + DELIMETER;
				}
			}
			
			// 지원되는 Dictionary 타입 : Dictionary<String, String>
			public static void AddDictionary<TKey, TValue>(ref string source, Dictionary<TKey, TValue> dic)
			{
				// Writes the entry count, then each key and value in turn, so {"k":"v"} becomes
				// "1$1$k$1$v$".
				source = source + dic.Count + DELIMETER;
				
				foreach(KeyValuePair<TKey, TValue> pair in dic) {
					AddValue<TKey>(ref source, pair.Key);
					AddValue<TValue>(ref source, pair.Value);
				}
			}
			
			// 지원되는 List 타입 : List<String>
			public static void AddList<T>(ref string source, List<T> list)
			{
				// Writes the element count, then each element, so a List<int> holding 3 and 4
				// becomes "2$3$4$".
				source = source + list.Count + DELIMETER;
				
				foreach(T i in list) {
					AddValue<T>(ref source, i);
				}
			}
			
			
			/// <summary>
			/// Starts from an empty string and appends the arguments in order. For example,
			/// MakeMessage(5, "ab", true) returns "5$2$ab$true$". A null argument, or one of a type
			/// not listed below, adds nothing.
			/// </summary>
			public static string MakeMessage(params object[] args)
			{
				string result = string.Empty;
				foreach (object arg in args)
				{
					if (arg is int)
					{
						AddIntValue(ref result, (int) arg);
					}
					else if (arg is long)
					{
						AddLongValue(ref result, (long) arg);
					}
					else if (arg is double)
					{
						AddDoubleValue(ref result, (double) arg);
					}
					else if (arg is bool)
					{
						AddBoolValue(ref result, (bool) arg);
					}
				    else if (arg is string)
					{
						AddStringValue(ref result, (string) arg);
					}
		            else if (arg is Dictionary<string, string>)
					{
						AddDictionary<string, string>(ref result, (Dictionary<string, string>) arg);
					}
		            else if (arg is List<string>)
					{
						AddList<string>(ref result, (List<string>) arg);
					}
		            else if (arg is List<long>)
					{
						AddList<long>(ref result, (List<long>) arg);
					}
		            else if (arg is List<int>)
					{
						AddList<int>(ref result, (List<int>) arg);
					}
				}
				
				return result;
			}
        }

    }
}
