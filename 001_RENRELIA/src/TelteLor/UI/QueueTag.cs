namespace TelteLor.UI
{
	/// <summary>
	/// Values are Unity render queue numbers; the chosen tag plus queue_offset becomes the final
	/// queue, e.g. Transparent with offset 10 gives 3010. None keeps the queue a material has.
	/// </summary>
	public enum QueueTag
	{
		None		= 0,
		Background	= 1000,
		Geometry	= 2000,
		Transparent	= 3000,
		Overay		= 4000,
	}
}
