using TelteLor.Scene;

namespace A
{
	/// <summary>
	/// Reports an extraction's progress into the second half (50 to 100) of a download's percent.
	/// </summary>
	public sealed class n
	{
		private DownloadFileResult dr;

		public n(DownloadFileResult dr)
		{
			this.dr = dr;
		}

		public void a(long done, long total)
		{
			if(total > 0)
				dr.percent = 50 + (int)(done * 50 / total);
		}
	}
}
