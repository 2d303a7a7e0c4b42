namespace TelteLor
{
	/// <summary>
	/// A secure value: the records and the login tables keep their values in these. It is set by
	/// an explicit cast from the plain value and read back as that value.
	/// </summary>
	public struct sec_string
	{
		string value;

		public static explicit operator sec_string(string v)
		{
			sec_string s;
			s.value = v;
			return s;
		}

		public static implicit operator string(sec_string s)
		{
			return s.value;
		}

		public bool IsEmpty()
		{
			return string.IsNullOrEmpty(value);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
