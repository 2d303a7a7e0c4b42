namespace TelteLor
{
	/// <summary>
	/// A secure value: the records and the login tables keep their values in these. It is set by
	/// an explicit cast from the plain value and read back as that value.
	/// </summary>
	public struct sec_byte
	{
		byte value;

		public static explicit operator sec_byte(byte v)
		{
			sec_byte s;
			s.value = v;
			return s;
		}

		public static implicit operator byte(sec_byte s)
		{
			return s.value;
		}

		public byte getByte()
		{
			return value;
		}

		public override string ToString()
		{
			return value.ToString();
		}

		public string ToString(string format)
		{
			return value.ToString(format);
		}
	}
}
