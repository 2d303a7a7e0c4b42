using TelteLor.MiniJSON;

namespace GarriNex
{
	/// <summary>
	/// A request of HanoiPhase.SendReq: the request's name and what it sends.
	/// </summary>
	public abstract class GA_Request
	{
		public abstract string ReqName { get; }

		public virtual JsonDic MakeSend()
		{
			return new JsonDic();
		}
	}
}
