namespace TelteLor.UI
{
	/// <summary>
	/// Where a rectangle lies against a clipper.
	/// </summary>
	public enum ClipState
	{
		Invisible,
		Partial,
		Entire,

		// The other names the callers give the same states.
		Full = Entire,
		Visible = Entire,
		Intact = Entire,
		Inside = Entire,
		End = Invisible,
	}
}
