/*
 * Provides a Unity test screen for the logging API. OnGUI draws buttons that initialize LogNCrash,
 * raise unhandled exceptions, add or remove a custom field, and send info messages. Other buttons
 * catch exceptions and report them at info, warn, error, fatal or debug level. Start and Update
 * are empty.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Toast.LogNCrash
{
	public class SampleScript : MonoBehaviour {

		// Use this for initialization
		void Start () {

		}
		
		/// <summary>
		/// Function1 calls down to Function4, so the divide-by-zero stack trace contains several
		/// frames.
		/// </summary>
		void Function1()
		{
			Function2();
		}
		
		void Function2()
		{
			Function3();
		}
		
		void Function3()
		{
			Function4();
		}
		
		void Function4()
		{
			int	b;
			int[]	arr = new int[1];
			b	= 0;
			// Integer division by zero throws DivideByZeroException, and this method does not
			// catch it.
			arr[0] /= b;
		}
		
		/// <summary>
		/// Sends 20 numbered info messages, yielding about one millisecond between each.
		/// </summary>
		IEnumerator PlayDeath() {
			for(int j= 0; j < 20; j++)
			{
				LogNCrash.SendInfo("LogNCrash SendMessage : " + j);
				yield	return	new WaitForSeconds(0.001f);
			}
		}
		
		// Update is called once per frame
		void Update () {
	
		
	
		}
		
		void OnGUI() {
			
			int	n;
			
			// n stays zero, so each "Handled" button's arr[0] /= n throws DivideByZeroException.
			// That exception is caught and passed to the matching level method.
			n = 0;
			
			// GUI.Button returns true only in the OnGUI pass that handles the click. The Rect
			// values are fixed screen positions in pixels.
			if ( GUI.Button(new Rect(15, 0, 200, 80), "Init" ) ) {
				LogNCrash.Initialize();
			}
			
			if ( GUI.Button(new Rect(15, 85, 200, 80), "DivideByZeroException" ) ) {
				Function1();
			}
			
			if ( GUI.Button(new Rect(15, 170, 200, 80), "NULLPointException" ) )
			{
				int[]	arr = null;
				// Writing through a null array reference throws NullReferenceException.
				arr[0]	= 1;
			}
			
			if ( GUI.Button(new Rect(250, 85, 200, 80), "AddCustomField" ) )
			{	
				LogNCrash.AddCustomField("AddCustomField", "Teltedex");	
			}
			
			if ( GUI.Button(new Rect(250, 170, 200, 80), "RemoveCustomField" ) )
			{	
				LogNCrash.RemoveCustomField("Your Game");	
			}
			
			if ( GUI.Button(new Rect(250, 0, 200, 80), "SendMessage" ) )
			{	
				LogNCrash.SendInfo("LogNCrash SendMessage");
			}
			
			if ( GUI.Button(new Rect(15, 260, 150, 40), "Handled Info" ) ) {
				try
				{
					int[]	arr	= new int[3];
					arr[0] /= n;
				}
				catch (Exception e)
				{
					LogNCrash.SendInfo("Handled Exception", e);
				}
			}
			
			if ( GUI.Button(new Rect(170, 260, 150, 40), "Handled warn" ) ) {
				try
				{
					int[]	arr	= new int[3];
					arr[0] /= n;
				}
				catch (Exception e)
				{
					LogNCrash.SendWarn("Handled Exception", e);
				}
			}
			
			if ( GUI.Button(new Rect(325, 260, 150, 40), "Handled error" ) ) {
				try
				{
					int[]	arr	= new int[3];
					arr[0] /= n;
				}
				catch (Exception e)
				{
					LogNCrash.SendError("Handled Exception", e);
				}
			}
			
			if ( GUI.Button(new Rect(65, 305, 150, 40), "Handled fatal" ) ) {
				try
				{
					int[]	arr	= new int[3];
					arr[0] /= n;
				}
				catch (Exception e)
				{
					LogNCrash.SendFatal("Handled Exception", e);
				}
			}
			
			if ( GUI.Button(new Rect(220, 305, 150, 40), "Handled debug" ) ) {
				try
				{
					int[]	arr	= new int[3];
					arr[0] /= n;
				}
				catch (Exception e)
				{
					LogNCrash.SendDebug("Handled Exception", e);
				}
			}
			
			if ( GUI.Button(new Rect(65, 350, 150, 40), "IndexOut" ) ) {
				int[]	arr	= new int[1];
				// Index 1 on a one-element array throws IndexOutOfRangeException.
				arr[1] = 5;
			}
			
			if ( GUI.Button(new Rect(220, 350, 150, 40), "FormatException" ) ) {
				// int.Parse throws FormatException for text that is not a number.
				int num = int.Parse("abc");
			}
		}
	
	}
}
