/*
 * Abstract base for UI controls. Its static helpers push an input layer or an enabled flag to
 * every BaseControl under a transform, inactive children included, so a whole panel can be
 * switched in one call.
 */
using UnityEngine;
using TelteLor.UI;

namespace TelteLor.UI
{
	// UI Control base class
	public abstract class BaseControl : MonoBehaviour 
	{
		public static void SetInputLayer(Transform t, int layer)
		{
			BaseControl[] bclist = t.GetComponentsInChildren<BaseControl>(true);
         	foreach (BaseControl bc in bclist){
				bc.SetInputLayer(layer);
			}
		}

		public static void EnableControl(Transform t, bool enable)
		{
			BaseControl[] bclist = t.GetComponentsInChildren<BaseControl>(true);
         	foreach (BaseControl bc in bclist){
				bc.EnableControl(enable);
			}
		}

		public abstract void SetInputLayer(int layer);

		public abstract void EnableControl(bool b);

	}
}
