using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Which contents are open to the user: each opens when the current character reaches its
	/// level.
	/// </summary>
	public sealed class ContentsOpen
	{
		public enum avs
		{
			m3_quest,
			REFORGE_SELECTION,
			INTERNAL_BUILDING,
			RIVAL_BUCKETS,
			STAGE_PVP,
			EVENT_DROPGOLD,
			EVENT_POWER_OF_GALAXY,
			EVENT_ESCAPE,
			ALL_DUNGEON,
			LAND_SILENCE,
			LAND_SHADOW,
			LAND_SHADOW_PREVIEW,
			FORGE_DECOMPOSE,
		}

		private static ContentsOpen instance;
		private static readonly Dictionary<avs, int> open_levels = new Dictionary<avs, int> { { avs.m3_quest, 1 }, { avs.REFORGE_SELECTION, 10 }, { avs.INTERNAL_BUILDING, 5 }, { avs.RIVAL_BUCKETS, 5 }, { avs.STAGE_PVP, 8 }, { avs.EVENT_DROPGOLD, 3 }, { avs.EVENT_POWER_OF_GALAXY, 6 }, { avs.EVENT_ESCAPE, 9 }, { avs.ALL_DUNGEON, 4 }, { avs.LAND_SILENCE, 10 }, { avs.LAND_SHADOW, 15 }, { avs.LAND_SHADOW_PREVIEW, 12 } };

		public static ContentsOpen rtd()
		{
			if (instance == null)
			{
				instance = new ContentsOpen();
			}
			return instance;
		}

		// 열린 콘텐츠인가
		public bool rte(avs contents)
		{
			PlayerCharacter pc = GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			return pc != null && pc.qza() >= this.rtf(contents);
		}

		// 콘텐츠가 열리는 레벨 (분해는 상수 테이블의 content_open_level_decompose)
		public int rtf(avs contents)
		{
			if (contents == avs.FORGE_DECOMPOSE)
			{
				return GameConstants.rei().thr("content_open_level_decompose");
			}
			return open_levels[contents];
		}
	}
}
