/*
 * Reference table of season rank rewards keyed by row key string. PostLinkDatas2 splits the
 * records by rank_type into two maps sorted by rank_min: one for rank numbers and one for top
 * percentages. Get tries the rank ranges first and falls back to the percentage rows.
 * _MakeRankString builds the localized label for one row.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.SandBox
{
	public class RefNewPvpSeasonRankReward : RefDataTable
	{
		public Dictionary<string, RefNewPvpSeasonRankReward_Record> _table_data = new Dictionary<string, RefNewPvpSeasonRankReward_Record>();

		/// rank_type 에서 사용되는 타입
		/// 등수 보상을 나타옴
		public const int RANK_TYPE_NUMBER = 1;
		/// 등수에 따른 상위 비율 보상을 나타냄
		public const int RANK_TYPE_PERCENTAGE = 2;

		/// <summary>
		/// Sorted ascending by rank_min. Add throws if two rank-number rows share a rank_min.
		/// </summary>
		private SortedDictionary<double, RefNewPvpSeasonRankReward_Record> rank_data = new SortedDictionary<double, RefNewPvpSeasonRankReward_Record>();
		/// <summary>
		/// Sorted ascending by rank_min; duplicate rank_min values among percentage rows also
		/// throw.
		/// </summary>
		private SortedDictionary<double, RefNewPvpSeasonRankReward_Record> top_rate_data = new SortedDictionary<double, RefNewPvpSeasonRankReward_Record>();

		public RefNewPvpSeasonRankReward()
		{
		}

		public override void StartParse()
		{
			_table_data.Clear();
		}
		public override RefDataRecord MakeNewRecord(string key)
		{
			RefNewPvpSeasonRankReward_Record record = new RefNewPvpSeasonRankReward_Record();
			_table_data.Add(key, record);
			return record;
		}

		/// <summary>
		/// Returns every row in dictionary enumeration order, including rows of any rank_type.
		/// </summary>
		public RefNewPvpSeasonRankReward_Record[] GetList()
		{
			List<RefNewPvpSeasonRankReward_Record> ret_v = new List<RefNewPvpSeasonRankReward_Record>();
			foreach (KeyValuePair<string, RefNewPvpSeasonRankReward_Record> pair in _table_data)
			{
				ret_v.Add(pair.Value);
			}

			return ret_v.ToArray();
		}

		/// <summary>
		/// Takes the first rank-number row whose [rank_min, rank_max] holds _rank: rank 4 with rows
		/// 1–3 and 4–10 picks 4–10. If none matches, it keeps the last percentage row whose
		/// rank_min is at most _top_rate, ignoring rank_max. With rows at 0, 1 and 5 and a rate of
		/// 3, the row at 1 wins; a rate below every rank_min gives null.
		/// </summary>
		public RefNewPvpSeasonRankReward_Record Get(int _rank, double _top_rate)
		{
			RefNewPvpSeasonRankReward_Record ret_rec = null;

			/// 우선 순위 순으로 조회
			foreach( RefNewPvpSeasonRankReward_Record curr in rank_data.Values)
			{
				if( curr.rank_min <= _rank && _rank<=curr.rank_max )
				{
					ret_rec = curr;
					break;
				}
			}
			// 순위로 등록된 레코드가 있으면 처리 종료
			if (ret_rec != null)
				return ret_rec;

			// 없으면 상위 비율 테이블 조회
			foreach( RefNewPvpSeasonRankReward_Record curr in top_rate_data.Values )
			{
				// The break relies on the ascending rank_min order of the sorted map.
				if( _top_rate < curr.rank_min ) 
					break;
				ret_rec = curr;
			}

			return ret_rec;
		}

		public static RefNewPvpSeasonRankReward GetInstance()
		{
			return (RefNewPvpSeasonRankReward)RefData.GetInstance().GetRefTableData("ref_new_pvp_season_rank_reward");
		}

		public override void PostLinkDatas2()
		{
			// 재갱신
			rank_data.Clear();
			// Both maps are emptied so a reload starts from the current _table_data only.
			top_rate_data.Clear();

			foreach( KeyValuePair<string, RefNewPvpSeasonRankReward_Record> curr in _table_data )
			{
				if( curr.Value.rank_type == RefNewPvpSeasonRankReward.RANK_TYPE_NUMBER)
				{
					// Rows with any other rank_type go into neither map, so Get never returns
					// them.
					rank_data.Add( curr.Value.rank_min, curr.Value );
				}
				else if( curr.Value.rank_type == RefNewPvpSeasonRankReward.RANK_TYPE_PERCENTAGE)
				{
						top_rate_data.Add( curr.Value.rank_min, curr.Value );
				}

			}
		}

		public class RefNewPvpSeasonRankReward_Record : RefDataRecord
		{
			public int rank_type;  //순위타입 1: 등수 2: 백분위
			public double rank_min;   //랭킹 시작 1 or 1% 0.1%
			public double rank_max;   //랭킹 끝 3 or 5% 0.9%
			public int reward_index;  //보상 index
			public int reward_type;
			public int reward_ref_id;        // ref_id
			public int reward_value;

			// UI용 등수 표기 생성.
			public string _MakeRankString()
			{
				// Double equality decides single rank versus range: min 2 and max 2 gives the
				// RANK_1 text with 2.
				if (rank_type == RefNewPvpSeasonRankReward.RANK_TYPE_NUMBER)
				{
					// 등수
					if (rank_min == rank_max)
						return MultiLangTable.GetString("PVP3_ARENA_REWARD_RANK_1", rank_min);

					return MultiLangTable.GetString("PVP3_ARENA_REWARD_RANK_2", rank_min, rank_max);
				}

				// A rank_min of 0 also uses the single-value text, showing rank_max: min 0 and max
				// 5 gives RATE_1 with 5.
				if (rank_type == RefNewPvpSeasonRankReward.RANK_TYPE_PERCENTAGE)
				{
					// 상위 {0}%
					if (rank_min == rank_max || rank_min == 0)
						return MultiLangTable.GetString("PVP3_ARENA_REWARD_RATE_1", rank_max);
					// 순위 {0}% ~{1}%
					return MultiLangTable.GetString("PVP3_ARENA_REWARD_RATE_2", rank_min, rank_max);
				}

				// 옮지 않은 값. 
				return "unknown rank type : " + rank_type;
			}
		}
	}
}
