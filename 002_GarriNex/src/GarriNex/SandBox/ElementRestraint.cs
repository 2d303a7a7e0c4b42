namespace GarriNex.SandBox
{
	/// <summary>
	/// How one element stands against another: 1 it restrains it, -1 it is restrained, 0 neither
	/// (the same element or none).
	/// </summary>
	public static class ElementRestraint
	{
		public static int Get(Element attacker, Element target)
		{
			if (attacker == Element.None || target == Element.None || attacker == target)
			{
				return 0;
			}
			if (Next(attacker) == target)
			{
				return 1;
			}
			return -1;
		}

		static Element Next(Element e)
		{
			switch (e)
			{
				case Element.Star: return Element.Moon;
				case Element.Moon: return Element.Sun;
				default: return Element.Star;
			}
		}
	}
}
