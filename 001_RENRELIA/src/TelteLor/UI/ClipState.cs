namespace TelteLor.UI
{
	/// <summary>
	/// Where a rectangle lies against a clipper. Entire is the default, so a letter no clipper
	/// has touched counts as wholly visible.
	/// </summary>
	public enum ClipState
	{
		Entire,
		Partial,
		Invisible,

		// The other names the callers give the same states.
		Full = Entire,
		Visible = Entire,
		Intact = Entire,
		Inside = Entire,
		End = Invisible,
	}
}
