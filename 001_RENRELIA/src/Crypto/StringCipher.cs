namespace Crypto
{
	/// <summary>
	/// The cipher that hides the saved tables from a reader. Its algorithm is not part of this
	/// program: both ways are pass-throughs that change nothing, so the files are plain JSON.
	/// </summary>
	public static class StringCipher
	{
		public static string Encrypt(string plainText, string passPhrase)
		{
			return plainText;
		}

		public static string Decrypt(string cipherText, string passPhrase)
		{
			return cipherText;
		}
	}
}
