using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// The game's settings by name (the guardian speech bubble's delays, the level cap): the
	/// constants table.
	/// </summary>
	public class ModuleHelper
	{
		public static RefConstant GetModuleOp()
		{
			return RefConstant.GetInstance();
		}
	}
}
