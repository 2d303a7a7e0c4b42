using TelteLor.UI;

namespace GarriNex.Field
{
	/// <summary>
	/// The board that covers the skill icons while no skill can be picked: it fades out when the
	/// pick begins and in when it ends.
	/// </summary>
	public class UI_SelectSkill_SkillBoard : AlphaFader
	{
	}
}
