/*
 * Wraps one native score object, picked by the number given to the constructor. It reads the
 * score, grade, grade change, member number and extra data by calling static methods of the Java
 * class "RenreliaUnityRanking" through a manager kept for the instance's lifetime. Each getter
 * asks the Java side again instead of keeping a value. Dispose releases both the native object and
 * the manager.
 */
using System;
using EVDANO.Renrelia;

public class RENRELIAScore : IDisposable
{
	private int scoreNum;

	private RENRELIAAndroidManager androidClass;

	public RENRELIAScore (int scoreNum)
	{
		this.scoreNum = scoreNum;
		androidClass = new RENRELIAAndroidManager ("RenreliaUnityRanking");
	}

	// method
	public void Dispose ()
	{
		// The native object is released before the Java class wrapper, matching the order used in
		// RENRELIARanking.Dispose.
		NativePluginManager.ReleaseObject (scoreNum);
		androidClass.Dispose ();
	}

	public double GetScore ()
	{
		return renreliaGetRankingScore (scoreNum);
	}

	public int GetGrade ()
	{
		return renreliaGetRankingGrade (scoreNum);
	}

	public int GetChangeGrade ()
	{
		return renreliaGetChangeRankingGrade (scoreNum);
	}

	public long GetMemberNo ()
	{
		return renreliaGetRankingMemberNo (scoreNum);
	}

	[Obsolete("GetExtraData() is deprecated.")]
	public string GetExtraData ()
	{
		return Util.GetSystemString (renreliaGetRankingExtraData (scoreNum));
	}

	private double renreliaGetRankingScore (int scoreNum)
	{
		// The score is read as a double, the same type ReportRankingScore sends.
		return androidClass.CallStatic<double> ("renreliaGetRankingScore", scoreNum);
	}

	private int renreliaGetRankingGrade (int scoreNum)
	{
		return androidClass.CallStatic<int> ("renreliaGetRankingGrade", scoreNum);
	}

	private int renreliaGetChangeRankingGrade (int scoreNum)
	{
		return androidClass.CallStatic<int> ("renreliaGetChangeRankingGrade", scoreNum);
	}

	private long renreliaGetRankingMemberNo (int scoreNum)
	{
		return androidClass.CallStatic<long> ("renreliaGetRankingMemberNo", scoreNum);
	}

	private string renreliaGetRankingExtraData (int scoreNum)
	{
		return androidClass.CallStatic<string> ("renreliaGetRankingExtraData", scoreNum);
	}
}
