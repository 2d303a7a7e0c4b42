namespace TelteLor
{
	/// <summary>
	/// A secure value: the records and the login tables keep their values in these. It is set by
	/// an explicit cast from the plain value and read back as that value.
	/// </summary>
	public struct sec_int
	{
		int value;

		public static explicit operator sec_int(int v)
		{
			sec_int s;
			s.value = v;
			return s;
		}

		public static implicit operator int(sec_int s)
		{
			return s.value;
		}

		public int GetValue()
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
