namespace TelteLor
{
	/// <summary>
	/// A secure value: the records and the login tables keep their values in these. It is set by
	/// an explicit cast from the plain value and read back as that value.
	/// </summary>
	public struct sec_short
	{
		short value;

		public static explicit operator sec_short(short v)
		{
			sec_short s;
			s.value = v;
			return s;
		}

		public static implicit operator short(sec_short s)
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
