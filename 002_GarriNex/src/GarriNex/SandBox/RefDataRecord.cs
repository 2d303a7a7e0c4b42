namespace GarriNex.SandBox
{
	/// <summary>
	/// One row of a data table. Each table's record class declares its columns as public fields,
	/// which RefData fills by column name.
	/// </summary>
	public class RefDataRecord
	{
	}
}
