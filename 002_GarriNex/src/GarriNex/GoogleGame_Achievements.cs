/*
 * Sends the player's progress to Google Game Services achievements. Process_Achievements checks
 * whether the user counts as signed in and, if so, starts the _Process_Achievements coroutine on
 * AppControl.instance. The coroutine reads the highest stage reached and per-step conquer
 * progress, then sets the step count of each achievement ID one after another. No state is kept
 * between runs, so each run sends every value again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

//==============================================================================
//!	Class.
// Google Game Services : Achievements
//==============================================================================
namespace GarriNex
{
	public static class GoogleGame_Achievements
	{
		#region Miembros de datos privados
		/// <summary>
		/// All eleven IDs below get the same step count, the highest stage number, and are sent in
		/// the order listed here.
		/// </summary>
		private const string ID_GARRINEX_10 			= "CgkI1o3rvNIWEAIQGQ";
		private const string ID_GARRINEX_15 			= "CgkI1o3rvNIWEAIQGg";
		private const string ID_GARRINEX_20 			= "CgkI1o3rvNIWEAIQGw";
		private const string ID_GARRINEX_25 			= "CgkI1o3rvNIWEAIQHA";
		private const string ID_GARRINEX_30 			= "CgkI1o3rvNIWEAIQHQ";
		private const string ID_GARRINEX_35 			= "CgkI1o3rvNIWEAIQBg";
		private const string ID_GARRINEX_40 			= "CgkI1o3rvNIWEAIQBw";
		private const string ID_GARRINEX_45 			= "CgkI1o3rvNIWEAIQCA";
		private const string ID_GARRINEX_50 			= "CgkI1o3rvNIWEAIQCQ";
		private const string ID_GARRINEX_55 			= "CgkI1o3rvNIWEAIQCg";
		private const string ID_GARRINEX_60 			= "CgkI1o3rvNIWEAIQCw";
		
		/// <summary>
		/// Each CONQUER_1_n ID is paired with GetConquerStep(100100, n), and the CONQUER_2_n IDs
		/// below use 100200 the same way, so a new ID needs its matching call added to the
		/// coroutine.
		/// </summary>
		private const string ID_CONQUER_1_1			= "CgkI1o3rvNIWEAIQDA";
		private const string ID_CONQUER_1_2			= "CgkI1o3rvNIWEAIQDQ";
		private const string ID_CONQUER_1_3			= "CgkI1o3rvNIWEAIQDg";
		private const string ID_CONQUER_1_4			= "CgkI1o3rvNIWEAIQDw";
		private const string ID_CONQUER_1_5			= "CgkI1o3rvNIWEAIQEA";
		private const string ID_CONQUER_1_6			= "CgkI1o3rvNIWEAIQEQ";
		
		private const string ID_CONQUER_2_1			= "CgkI1o3rvNIWEAIQEg";
		private const string ID_CONQUER_2_2			= "CgkI1o3rvNIWEAIQEw";
		private const string ID_CONQUER_2_3			= "CgkI1o3rvNIWEAIQFA";
		private const string ID_CONQUER_2_4			= "CgkI1o3rvNIWEAIQFQ";
		private const string ID_CONQUER_2_5			= "CgkI1o3rvNIWEAIQFg";
		private const string ID_CONQUER_2_6			= "CgkI1o3rvNIWEAIQFw";
		#endregion
		
		#region Miembros de función
		/// <summary>
		/// Entry point for the upload; when the sign-in check fails it only logs a message and
		/// returns, so nothing is sent.
		/// </summary>
		public static void Process_Achievements()
		{
			//--------------------------------------------------
			// Check Sign-In
			//--------------------------------------------------
			bool	googleGameServicesLogin;
			
			// A GOOGLE login type is taken as signed in without asking AppControl; any other login
			// type falls back to IsPlatformLoginSuccess.
			if (RENRELIACore.GetInstance().GetLoginType() == RENRELIACore.RENRELIALoginType.GOOGLE)
			{
				googleGameServicesLogin = true;
			}
			else
			{
				googleGameServicesLogin = AppControl.instance.IsPlatformLoginSuccess();
			}
			
			if (googleGameServicesLogin == false)
			{
				UnityEngine.Debug.Log("Process_Achievements : not login in google game services");
				return;
			}
			
			// A static class cannot start a coroutine, so AppControl.instance hosts it; the upload
			// goes on across frames after this method returns.
			AppControl.instance.StartCoroutine(_Process_Achievements());
		}

		/// <summary>
		/// Public, so it can also be started directly, in which case no sign-in check runs. It
		/// waits 0.1 seconds after each of its 23 calls, so a full run takes about 2.3 seconds.
		/// </summary>
		public static IEnumerator _Process_Achievements()
		{
			
			//--------------------------------------------------
			// GARRINEX
			//--------------------------------------------------
			int nMaxStageNo = GameLogic.UserInfoManager.GetInstance().GetUserInfo().GetStageInfo().GetMaxStageNo();

			// nMaxStageNo is read once before the first yield, so a stage cleared while the
			// coroutine runs is only sent on the next run.
			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_10, nMaxStageNo);
			// Every achievement call is followed by this same wait, so the calls go out strictly
			// one at a time.
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_15, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_20, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);

			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_25, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_30, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);

			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_35, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_40, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);

			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_45, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_50, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);

			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_55, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_GARRINEX_60, nMaxStageNo);
			yield return new WaitForSeconds(0.1f);

			//--------------------------------------------------
			// CONQUER GARRINEX
			//--------------------------------------------------
			GameLogic.ConquerManager	P;

			// ConquerManager.Instance is fetched after the eleven stage waits, about 1.1 seconds
			// into the run, and each GetConquerStep is evaluated just before its own call, so
			// these values are read later than the stage number.
			P = GameLogic.ConquerManager.Instance;
			
			// For example, this sends GetConquerStep(100100, 1) as the steps for CONQUER_1_1;
			// steps 1 to 6 follow for 100100, then 1 to 6 for 100200.
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_1_1, P.GetConquerStep(100100, 1));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_1_2, P.GetConquerStep(100100, 2));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_1_3, P.GetConquerStep(100100, 3));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_1_4, P.GetConquerStep(100100, 4));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_1_5, P.GetConquerStep(100100, 5));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_1_6, P.GetConquerStep(100100, 6));
			yield return new WaitForSeconds(0.1f);

			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_2_1, P.GetConquerStep(100200, 1));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_2_2, P.GetConquerStep(100200, 2));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_2_3, P.GetConquerStep(100200, 3));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_2_4, P.GetConquerStep(100200, 4));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_2_5, P.GetConquerStep(100200, 5));
			yield return new WaitForSeconds(0.1f);
			
			GoogleGameServices.Achievement_SetSteps(ID_CONQUER_2_6, P.GetConquerStep(100200, 6));
			// This last wait only lengthens the run before the coroutine ends; nothing is sent
			// after it.
			yield return new WaitForSeconds(0.1f);
		}
		#endregion
	}
}//end GarriNex
