namespace TelteLor
{
	/// <summary>
	/// A secure value: the records and the login tables keep their values in these. It is set by
	/// an explicit cast from the plain value and read back as that value.
	/// </summary>
	public struct sec_long
	{
		long value;

		public static explicit operator sec_long(long v)
		{
			sec_long s;
			s.value = v;
			return s;
		}

		public static implicit operator long(sec_long s)
		{
			return s.value;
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
