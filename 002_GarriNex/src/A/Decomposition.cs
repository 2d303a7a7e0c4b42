using TelteLor.MiniJSON;

namespace A
{
	/// <summary>
	/// A character's decomposition at the blacksmith, as the server's "_decompose" gives it: the
	/// item being broken down, when it started and for how many minutes, and the result it gives.
	/// Empty (IsDecomposing() false) while nothing is being broken down.
	/// </summary>
	public sealed class Decomposition
	{
		private GameItem item;
		private string start_time;
		private double minutes;
		private int result_item_ref_id;
		private int result_count;

		public void Parse(JsonDic decompose)
		{
			this.item = null;
			if (decompose == null)
			{
				return;
			}
			this.item = new GameItem(decompose.GetDic("item"));
			this.start_time = decompose.GetString("start_time");
			this.minutes = decompose.GetDouble("minutes");
			this.result_item_ref_id = decompose.GetInt("result_item_ref_id");
			this.result_count = decompose.GetInt("result_count");
		}

		// 분해 중
		public bool IsDecomposing()
		{
			return this.item != null;
		}

		public GameItem GetItem()
		{
			return this.item;
		}

		public string GetStartTime()
		{
			return this.start_time;
		}

		public double GetMinutes()
		{
			return this.minutes;
		}

		// 결과 아이템
		public int GetResultItemRefId()
		{
			return this.result_item_ref_id;
		}

		public int GetResultCount()
		{
			return this.result_count;
		}
	}
}
