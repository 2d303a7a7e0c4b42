/*
 * Filters repeated error reports. IsDuplication returns true only the first time it sees a given
 * condition plus stack trace text, and false after that. tbHash maps a running integer to each
 * distinct text. tbHashCount maps that text to how many times it has been sent. Both tables are
 * created when first needed.
 */
using System; 
using UnityEngine; 
using System.Collections;

namespace Toast.LogNCrash.Implementation
{
	public sealed class LogNCrashExceptionHandler
	{
		public	Hashtable	tbHash;
		public 	Hashtable	tbHashCount;
		
		public	int	GetHashTableLength()
		{
			if( tbHash == null )
			{
				tbHash	= new Hashtable();
			}
			
			return	tbHash.Count;
		}
		public	int	GetHashCountTableLength()
		{
			if( tbHashCount == null )
			{
				tbHashCount	= new Hashtable();
			}
			
			return	tbHashCount.Count;
		}
		
		public	bool	IsDuplication( string condition, string stackTrace )
		{
			bool	isSend	= false;
			
			if( tbHash == null )
			{
				tbHash	= new Hashtable();
			}
			if( tbHashCount == null )
			{
				tbHashCount	= new Hashtable();
			}
			
			// New text is stored under key tbHash.Count (0, 1, 2, …) and starts with a count of 0.
			if( false == tbHash.ContainsValue( condition + stackTrace ) )
			{
				tbHash.Add( tbHash.Count, condition + stackTrace );
				tbHashCount.Add( condition + stackTrace, 0 );
			}
			
			string	key	= condition + stackTrace;
			int	count	= (int)tbHashCount[key];
			// The first call moves the count from 0 to 1 and returns true. Later calls find 1 and
			// return false, because no code here decreases the count.
			if( 1 > count )
			{
				count++;
				tbHashCount[key]	= count;
				isSend	= true;
			}
			else
			{
				isSend	= false;
			}
			
			return	isSend;
		}
		
	    public static LogNCrashExceptionHandler Instance
	    {
	        get
	        {
	            return instance;
	        }
	    }
		
		private static readonly LogNCrashExceptionHandler instance = new LogNCrashExceptionHandler();
	}
}
