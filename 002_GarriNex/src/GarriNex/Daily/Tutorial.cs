using A;

namespace GarriNex.Daily
{
	/// <summary>
	/// The tutorial's progress as the forge asks it: a step is open once its contents are open to
	/// the user (A.avr, by the character's level).
	/// </summary>
	public class Tutorial
	{
		public static class Step
		{
			public const avr.avs forge_reforge = avr.avs.REFORGE_SELECTION;
			public const avr.avs forge_decompose = avr.avs.FORGE_DECOMPOSE;
		}

		static Tutorial _instance;
		public static Tutorial instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Tutorial();
				}
				return _instance;
			}
		}

		public bool IsOpened(avr.avs step)
		{
			return avr.rtd().rte(step);
		}
	}
}
