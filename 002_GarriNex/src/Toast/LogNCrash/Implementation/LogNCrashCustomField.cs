/*
 * Keeps one shared table of caller-supplied key/value pairs and turns it into a comma-led text
 * fragment for appending to a log record. The Instance getter creates the table if it does not
 * exist yet. Among the other members, only _getFieldValue does the same, so read Instance before
 * calling the rest. Keys that match a reserved system name are refused and logged instead of
 * stored.
 */
using UnityEngine;
using System.Collections;

namespace Toast.LogNCrash.Implementation
{
	public class LogNCrashCustomField
	{
		private static Hashtable	tbCustomField;
		
		/// <summary>
		/// Reserved names that _addField and _removeField refuse. The match is exact and
		/// case-sensitive, so "body" is blocked but "Body" is accepted.
		/// </summary>
		string[]	strSystemKeyword = {"body",
			"host",
			"projectName",
			"projectVersion",
			"Platform",
			"DeviceModel",
			"NetworkType",
			"NeloSDK",
			"logLevel",
			"ExceptionType",
			"Location", 
			"DmpData",
			"SessionID",
			"CountryCode",
			"Locale"};
		
	    public static LogNCrashCustomField Instance
	    {
	        get
	        {
				// This is where the table is created on first use. The count, add, remove and
				// result methods use the table directly and do not check for null.
				if( tbCustomField == null ) {
					tbCustomField	= new Hashtable();
				}
	            return instance;
	        }
	    }

		public string _getCustomFieldResult()
		{
			string	strCustomField = string.Empty;
			foreach( string key in tbCustomField.Keys )
			{
				// Each pair adds its own leading comma, so {level:"3"} gives ,"level":"3" and can
				// follow existing fields. An empty table gives an empty string, and Hashtable
				// order is not fixed.
				strCustomField += ",\"" + key + "\":\"" + tbCustomField[key] + "\"";
			}
			return strCustomField;
		}

		public int	_getFieldCount()
		{
			return	tbCustomField.Count;
		}

		public string	_getFieldValue( string key )
	    {
			
			if( tbCustomField == null ) {
				tbCustomField	= new Hashtable();
			}
			
			if( !tbCustomField.ContainsKey( key) )
			{
				return	string.Empty;
			}
			return	tbCustomField[key].ToString();
	    }

		public void	_addField(string key, string value)
	    {
			if( key == null )
				return;
			if( key == string.Empty )
				return;
			
			for( int i=0; i < strSystemKeyword.Length; i++ ) {
				if( key.Equals(strSystemKeyword[i]) ) {
					UnityEngine.Debug.Log("Invalid key : '" + key + "'. already used in LogNCrash.");
					return;
				}
			}
			
			// If the key exists, its value is overwritten; otherwise a new entry is added.
			if( !tbCustomField.ContainsKey(key) )
			{
				tbCustomField.Add(key, value);
			}
			else
			{
				tbCustomField[key]	= value;
			}
	    }

		public void	_removeField( string key )
		{
			
			for( int i=0; i < strSystemKeyword.Length; i++ ) {
				if( key == strSystemKeyword[i] ) {
					UnityEngine.Debug.Log("Invalid key : '" + key + "'. already used in LogNCrash.");
					return;
				}
			}
			tbCustomField.Remove(key);
		}

		public void	_removeAll()
		{
			tbCustomField.Clear();
		}
		
		private static readonly LogNCrashCustomField instance = new LogNCrashCustomField();
	}
}
