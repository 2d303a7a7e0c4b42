/*
 * Decides whether a content is open by comparing the current character's level with that content's
 * opening level. Most levels come from a fixed table, but the decompose level comes from the game
 * constants. With no current character, nothing is open.
 */
using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Which contents are open to the user: each opens when the current character reaches its
	/// level.
	/// </summary>
	public sealed class ContentsOpen
	{
		public enum Contents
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
		/// <summary>
		/// FORGE_DECOMPOSE has no entry here, so GetOpenLevel must answer it before the table
		/// lookup, or the lookup would throw.
		/// </summary>
		private static readonly Dictionary<Contents, int> open_levels = new Dictionary<Contents, int> { { Contents.m3_quest, 1 }, { Contents.REFORGE_SELECTION, 10 }, { Contents.INTERNAL_BUILDING, 5 }, { Contents.RIVAL_BUCKETS, 5 }, { Contents.STAGE_PVP, 8 }, { Contents.EVENT_DROPGOLD, 3 }, { Contents.EVENT_POWER_OF_GALAXY, 6 }, { Contents.EVENT_ESCAPE, 9 }, { Contents.ALL_DUNGEON, 4 }, { Contents.LAND_SILENCE, 10 }, { Contents.LAND_SHADOW, 15 }, { Contents.LAND_SHADOW_PREVIEW, 12 } };

		public static ContentsOpen GetInstance()
		{
			if (instance == null)
			{
				instance = new ContentsOpen();
			}
			return instance;
		}

		// 열린 콘텐츠인가
		public bool IsOpen(Contents contents)
		{
			PlayerCharacter pc = GameServerClient.GetInstance().GetSession().GetCurrentCharacter();
			// A content is open when the level reaches or passes its threshold: with STAGE_PVP at
			// 8, a level 8 character has it open and a level 7 one does not.
			return pc != null && pc.GetLevel() >= this.GetOpenLevel(contents);
		}

		// 콘텐츠가 열리는 레벨 (분해는 상수 테이블의 content_open_level_decompose)
		public int GetOpenLevel(Contents contents)
		{
			if (contents == Contents.FORGE_DECOMPOSE)
			{
				return GameConstants.GetInstance().GetInt("content_open_level_decompose");
			}
			return open_levels[contents];
		}
	}
}
