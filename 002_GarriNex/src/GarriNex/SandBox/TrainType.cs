namespace GarriNex.SandBox
{
	/// <summary>
	/// The kind of a daily (train) quest, SubTrainQuest.train_type: where its "go" button leads.
	/// </summary>
	public enum TrainType
	{
		Mining = 10,
	}
}
