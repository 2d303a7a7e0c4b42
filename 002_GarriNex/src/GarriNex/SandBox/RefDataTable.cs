namespace GarriNex.SandBox
{
	/// <summary>
	/// A data table. RefData runs the parse: StartParse, then MakeNewRecord once per row (the table
	/// files the record under the row key and RefData fills its fields), then PostLinkDatas and
	/// PostLinkDatas2 once every table is in.
	/// </summary>
	public abstract class RefDataTable
	{
		public RefDataTable()
		{
		}

		public abstract void StartParse();

		public abstract RefDataRecord MakeNewRecord(string key);

		/// <summary>
		/// Builds lookups over the parsed rows.
		/// </summary>
		public virtual void PostLinkDatas()
		{
		}

		/// <summary>
		/// Runs after every table's PostLinkDatas.
		/// </summary>
		public virtual void PostLinkDatas2()
		{
		}
	}
}
