/*
 * Draws a connecting line between talent slots whose arrow child can be shown or hidden.
 */
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.Scene;

namespace GarriNex.MainUI
{
	public class UI_Training_Talent_Item_Line : MonoBehaviour
	{
		public Transform							arrow;
		
		private void Start()
		{
		}
		
		private void Update()
		{
		}

		public void ShowArrow(bool b)
		{
			arrow.gameObject.SetActive(b);
		}
	}
}
