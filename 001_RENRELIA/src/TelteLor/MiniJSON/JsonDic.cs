/*
 * Holds parsed JSON as a string-keyed dictionary with typed getters and stores it on disk as
 * encrypted JSON text. Scalar getters throw on a missing key in the editor but return a default in
 * builds. WriteToFile serializes with Json, encrypts with Crypto.StringCipher and writes the
 * result; ReadFromFile reverses those steps, logging failures instead of throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace TelteLor.MiniJSON
{
	public class JsonDic : Dictionary<string,object>
	{
		public JsonDic()
		{
			
		}
		
		
		public string GetString(string key)
		{
			object obj;
			if( TryGetValue(key, out obj) == false )
			{
				if(UnityEngine.Application.isEditor)
				{
					throw new Exception("there is no data in json - key : " + key);
				}
				return null;
			}
			
			return (string)obj;
		}
		
		
		public int GetInt(string key)
		{
			object obj;
			if( TryGetValue(key, out obj) == false )
			{
				if(UnityEngine.Application.isEditor)
				{
					throw new Exception("there is no data in json - key : " + key);
				}
				return 0;
			}
			
			// Numbers must be stored as boxed double, so the value is unboxed first and then
			// truncated: 3.9 becomes 3. Any other boxed type throws InvalidCastException.
			return (int)(double)obj;
		}
		
		
		public long GetLong(string key)
		{
			object obj;
			if( TryGetValue(key, out obj) == false )
			{
				if(UnityEngine.Application.isEditor)
				{
					throw new Exception("there is no data in json - key : " + key);
				}
				return 0;
			}
			
			return (long)(double)obj;
		}
		
		
		public double GetDouble(string key)
		{
			object obj;
			if( TryGetValue(key, out obj) == false )
			{
				if(UnityEngine.Application.isEditor)
				{
					throw new Exception("there is no data in json - key : " + key);
				}
				return 0;
			}
			return (double)obj;
		}
		
		
		public bool GetBool(string key)
		{
			object obj;
			if( TryGetValue(key, out obj) == false )
			{
				if(UnityEngine.Application.isEditor)
				{
					throw new Exception("there is no data in json - key : " + key);
				}
				return false;
			}
			return (bool)obj;
		}
		
		
		public JsonDic GetDic(string key)
		{
			object obj;
			if( TryGetValue(key, out obj) == false )
			{
				return null;
			}
			
			// A missing key and a value of another type both give null, in every build.
			return obj as JsonDic;
		}
		
		
		public List<object> GetArray(string key)
		{
			object obj;
			if( TryGetValue(key, out obj) == false )
			{
				return null;
			}
			
			return obj as List<object>;
		}
		
		
		public void CopyFrom(JsonDic from)
		{
			foreach( KeyValuePair<string, object> iter in from )
			{
				// Add throws on a key already present, so copying into a non-empty dictionary can
				// fail partway, with earlier keys already added.
				Add(iter.Key, iter.Value);
			}
		}


		public string ConvertToString()
		{
			return Json.Serialize(this);
		}


		public void WriteToFile(string path, string key)
		{
			string enStr = ConvertToString();
			string encipherment = Crypto.StringCipher.Encrypt(enStr, key);
			try
			{
				File.WriteAllText(path, encipherment);
				if(Debug.isDebugBuild) Debug.Log("write to file : " + path );
			}
			catch(Exception ex)
			{
				Debug.LogError("file write error : " + path );
				Debug.LogError(ex.Message);
			}
		}


		public static JsonDic ReadFromFile(string path, string key)
		{
			JsonDic data = null;
			
			try
			{
				string encipherment = File.ReadAllText(path);
				string enStr = Crypto.StringCipher.Decrypt(encipherment, key);
				// A missing file only logs a warning, while decryption, parsing or cast failures
				// are logged as errors; every failure returns null.
				data = (JsonDic)Json.Deserialize(enStr);
				
				if(Debug.isDebugBuild) Debug.Log("read from file : " + path);
			}
			catch(FileNotFoundException ex)
			{
				Debug.LogWarning(ex.Message );
			}
			catch( Exception ex)
			{
				Debug.LogError("file read error : " + path );
				Debug.LogError(ex.Message);
			}
			
			return data;
		}
	}
}
