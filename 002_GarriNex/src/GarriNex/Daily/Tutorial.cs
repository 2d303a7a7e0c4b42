using A;

namespace GarriNex.Daily
{
	/// <summary>
	/// The tutorial's progress as the forge asks it: a step is open once its contents are open to
	/// the user (A.ContentsOpen, by the character's level).
	/// </summary>
	public class Tutorial
	{
		public static class Step
		{
			public const ContentsOpen.Contents forge_reforge = ContentsOpen.Contents.REFORGE_SELECTION;
			public const ContentsOpen.Contents forge_decompose = ContentsOpen.Contents.FORGE_DECOMPOSE;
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

		public bool IsOpened(ContentsOpen.Contents step)
		{
			return ContentsOpen.GetInstance().IsOpen(step);
		}
	}
}
