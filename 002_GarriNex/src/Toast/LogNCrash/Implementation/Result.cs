/*
 * Carries an outcome made of a success flag, a numeric code and a message, exposed through
 * read-only properties over public fields. ToString joins them, so Result(true, 0, "OK") prints
 * isSuccessful=True, resultCode=0, resultString=OK.
 */
namespace Toast.LogNCrash.Implementation
{
	public class Result
	{  
		public bool	isSuccessful;
		public int	resultCode;
		public string	resultString;
		
		public Result(bool isSuccessful, int resultCode, string resultString)
		{
			this.isSuccessful	= isSuccessful;
			this.resultCode		= resultCode;
			this.resultString	= resultString;
		}
		
		public bool	IsSuccessful
		{
			get {
				return	this.isSuccessful;
			}
		}
		
		public int	ResultCode
		{
			get {
				return	this.resultCode;
			}
		}
		
		public string	ResultString
		{
			get {
				return	this.resultString;
			}
		}
		
		public override string	ToString()
		{
			return	"isSuccessful=" + isSuccessful +
				", resultCode=" + resultCode +
					", resultString=" + resultString;
		}
	}

}
