/*
 * Holds a shared table of system key/value pairs and renders it in the same comma-led format as
 * the custom fields. Unlike that class, it has no reserved-name check and no null or empty key
 * guard. The static table is created only by the Instance getter, so read Instance before calling
 * any method.
 */
using UnityEngine;
using System.Collections;

namespace Toast.LogNCrash.Implementation
{
	public class LogNCrashSystemField
	{
		public static Hashtable	tbCustomField;

		public string	_getFieldValue( string key )
	    {
			if( !tbCustomField.ContainsKey( key) )
			{
				return	string.Empty;
			}
			return	tbCustomField[key].ToString();
	    }

		public string _getCustomFieldResult()
		{
			string	strCustomField = string.Empty;
			foreach( string key in tbCustomField.Keys )
			{
				// Produces one ,"key":"value" segment per entry. An empty table yields an empty
				// string.
				strCustomField += ",\"" + key + "\":\"" + tbCustomField[key] + "\"";
			}
			return strCustomField;
		}

		public int	_getFieldCount()
		{
			return	tbCustomField.Count;
		}

		public void	_addField(string key, string value)
	    {
			// Adds the key if it is new; otherwise it replaces the stored value.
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
			tbCustomField.Remove(key);
		}

		public void	_removeAll()
		{
			tbCustomField.Clear();
		}

	    public static LogNCrashSystemField Instance
	    {
	        get
	        {
				if( tbCustomField == null ) {
					tbCustomField	= new Hashtable();
				}
	            return instance;
	        }
	    }
		
		private static readonly LogNCrashSystemField instance = new LogNCrashSystemField();
	}
}
