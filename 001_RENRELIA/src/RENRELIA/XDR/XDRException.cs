/*
 * Exception with a text message, thrown when Load reads an unexpected message ID.
 */
namespace RENRELIA.XDR
{
	public class XDRException : System.Exception
	{
		public XDRException( string msg )
			: base( msg )
		{
		}
	}
}
