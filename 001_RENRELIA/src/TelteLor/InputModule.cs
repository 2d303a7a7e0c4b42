/*
 * Wraps Unity's mouse, touch, raycast and accelerometer input behind static helpers that share
 * process-wide state. Touch queries read mouse button 0 on the desktop editors and the macOS
 * player, and Input.touches on Android and iOS. They test positions against top-left-origin bounds
 * and return TouchData objects or null. Raycast helpers turn top-left positions back into camera
 * rays and pass each hit through IsFiltered, so enable_collision and col_filters gate every
 * collider result. Shake detection keeps a low-pass baseline in static fields, so
 * ResetCheckShakeEvent should come before a run of once-per-frame CheckShakeEvent calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TelteLor
{
	public class InputModule
	{
		/// <summary>
		/// Counter moved only by LayerUp and LayerDown; LayerDown keeps it at zero or above.
		/// </summary>
		public static int layer = 0;
		/// <summary>
		/// Allow-list for IsFiltered: when non-null, only colliders in it pass, so an empty array
		/// rejects every collider.
		/// </summary>
		public static Collider[] col_filters = null;
		/// <summary>
		/// When false, IsFiltered rejects every collider, so every raycast helper reports no hit.
		/// </summary>
		public static bool enable_collision = true;
		/// <summary>
		/// Receives the hit of HitCollider(Collider, Vector2). It is shared by all callers and
		/// overwritten by each call that reaches the raycast.
		/// </summary>
		static RaycastHit hit = new RaycastHit();
		static Vector3 acceleration;
		static Vector3 deltaAcceleration;
		static float accelerometerUpdateInterval = 1.0f / 30.0f;
		static float lowPassKernelWidthInSeconds = 1.0f;
		static float shakeDetectionThreshold = 4.0f;
		/// <summary>
		/// Per-call blend weight of the shake baseline: (1/30)/1 ≈ 0.033. This assumes roughly 30
		/// calls per second, and calling at another rate changes the effective smoothing window.
		/// </summary>
		static float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		static Vector3 lowPassValue = Vector3.zero;

		public static void LayerUp()
		{
			layer ++;
		}

		public static void LayerDown()
		{
			layer --;
			if(layer < 0) layer = 0;
		}

		/// <summary>
		/// Returns true when a collider must be ignored. That is always the case when collisions
		/// are disabled, never when no filter list is set, and otherwise whenever the collider is
		/// absent from col_filters.
		/// </summary>
		public static bool IsFiltered(Collider col)
		{
			if(!enable_collision)
				return true;
			if(col_filters == null)
				return false;
			foreach(Collider c in col_filters)
			{
				if(c == col)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Flips y between Unity's bottom-left input origin and a top-left origin. With
		/// Screen.height 1080, y 100 becomes 980, and applying it twice restores the input.
		/// </summary>
		public static Vector2 InputToScreen(Vector2 i)
		{
			return new Vector2(i.x, Screen.height - i.y);
		}

		/// <summary>
		/// bounds and the returned TouchData use top-left-origin coordinates. Platforms other than
		/// those listed always get null.
		/// </summary>
		public static TouchData TouchNow(Rect bounds)
		{
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer)
			{
				if(Input.GetMouseButton(0))
				{
					if(bounds.Contains(InputModule.InputToScreen(Input.mousePosition)))
						return new TouchData(Input.mousePosition);
				}
			}
			else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Input.touchCount > 0)
				{
					foreach(Touch touch in Input.touches) {
						// Ended and Canceled touches are skipped, and the first touch inside
						// bounds wins, so any other qualifying touches are ignored.
						if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
						{
							if(bounds.Contains(InputModule.InputToScreen(touch.position)))
								return new TouchData(touch);
						}
					}
				}
			}
			return null;
		}

		public static TouchData TouchUp(Rect bounds)
		{
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer)
			{
				if(Input.GetMouseButtonUp(0))
				{
					if(bounds.Contains(InputModule.InputToScreen(Input.mousePosition)))
						return new TouchData(Input.mousePosition);
				}
			}
			else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Unlike TouchNow there is no touchCount guard; an empty Input.touches simply
				// yields no iteration.
				foreach(Touch touch in Input.touches) {
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						if(bounds.Contains(InputModule.InputToScreen(touch.position)))
							return new TouchData(touch);
					}
				}
			}
			return null;
		}

		public static TouchData TouchDown(Rect bounds)
		{
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer)
			{
				if(Input.GetMouseButtonDown(0))
				{
					if(bounds.Contains(InputModule.InputToScreen(Input.mousePosition)))
						return new TouchData(Input.mousePosition);
				}
			}
			else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				foreach(Touch touch in Input.touches) {
					if(touch.phase == TouchPhase.Began)
					{
						if(bounds.Contains(InputModule.InputToScreen(touch.position)))
							return new TouchData(touch);
					}
				}
			}
			return null;
		}

		public static TouchData TouchNow_FingerID(int fingerId)
		{
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer)
			{
				// On desktop fingerId is ignored, and any held left button matches with no bounds
				// test.
				if(Input.GetMouseButton(0))
				{		
					return new TouchData(Input.mousePosition);
				}
			}
			else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				foreach(Touch touch in Input.touches) {
					// Began is excluded, so a finger is not reported on the frame it lands.
					if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
					{
						if(touch.fingerId == fingerId)
							return new TouchData(touch);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Looks only at touch index 0 with no platform check, so mouse input never counts. t must
		/// already refer to an instance, which is filled in place rather than replaced.
		/// </summary>
		public static bool SingleTouchDown(ref TouchData t)
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
					t.Set(Input.GetTouch(0));
					return true;
                }
			}
			return false;
		}
		
		public static bool SingleTouchMove(ref TouchData t)
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
                {
					t.Set(Input.GetTouch(0));
					return true;
                }
			}
			return false;
		}
		
		public static bool SingleTouchUp(ref TouchData t)
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
                {
					t.Set(Input.GetTouch(0));
					return true;
                }
			}
			return false;
		}
		
		/// <summary>
		/// Allocating counterpart of the ref overloads: it applies the same phase test to touch 0
		/// but returns a new TouchData or null.
		/// </summary>
		public static TouchData SingleTouchDown()
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
					return new TouchData(Input.GetTouch(0));
                }
			}
			return null;
		}
		
		public static TouchData SingleTouchMove()
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
                {
					return new TouchData(Input.GetTouch(0));
                }
			}
			return null;
		}
		
		public static TouchData SingleTouchUp()
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
                {
					return new TouchData(Input.GetTouch(0));
                }
			}
			return null;
		}

		public static Collider HitCollider(Vector2 pos)
		{
			RaycastHit h = new RaycastHit();
			// pos has a top-left origin, so y is flipped back before the ray is built.
			// Physics.Raycast reports only the nearest hit within 100 units, so a filtered nearest
			// collider hides any collider behind it.
			if(!Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(pos.x, Screen.height - pos.y, 0)), out h, 100))
				return null;
			if(h.collider == null) return null;

			if(IsFiltered(h.collider))
				return null;
			return h.collider;
		}

		public static Collider HitColliderMask(Vector2 pos, int mask)
		{
			RaycastHit h = new RaycastHit();
			if(!Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(pos.x, Screen.height - pos.y, 0)), out h, 100, mask))
				return null;
			if(h.collider == null) return null;

			if(IsFiltered(h.collider))
				return null;
			return h.collider;
		}

		public static RaycastHit HitCollider2(Vector2 pos)
		{
			// Mask that selects layer 0 only.
			const int kLayerOnly = 1 << 0;
			
			RaycastHit h = new RaycastHit();
			// On a miss or a filtered hit, a default RaycastHit with a null collider is returned,
			// so callers test h.collider rather than a bool.
			if(!Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(pos.x, Screen.height - pos.y, 0)), out h, 100, kLayerOnly))
				return h;
			if(h.collider == null) return h;

			if(IsFiltered(h.collider))
			{
				h = new RaycastHit();
				return h;
			}
			return h;
		}

		public static bool HitCollider(Collider c, Vector2 pos)
		{
			// The filter check runs before the ray is cast, so a filtered collider costs no
			// raycast. Only c is tested, so other colliders in front of it do not block the hit.
			if(IsFiltered(c))
				return false;
			if(!c.Raycast(Camera.main.ScreenPointToRay(new Vector3(pos.x, Screen.height - pos.y, 0)), out hit, 100))
				return false;
			return true;
		}
		
		public static bool HitCollider(Collider c, Vector2 pos, ref RaycastHit hit)
		{
			if(IsFiltered(c))
				return false;
			// Writes into the caller's hit; the ref parameter shadows the static field, which this
			// overload leaves untouched.
			if(!c.Raycast(Camera.main.ScreenPointToRay(new Vector3(pos.x, Screen.height - pos.y, 0)), out hit, 100))
				return false;
			return true;
		}

		public static void ResetCheckShakeEvent()
		{
			// Seeds the baseline with the current reading so the next CheckShakeEvent measures
			// change from now. Without it the baseline starts at zero and approaches gravity only
			// slowly.
			lowPassValue = Input.acceleration;
		}

		public static bool CheckShakeEvent() {
			acceleration = Input.acceleration;
			// Moves the baseline about 3.3% toward the current reading; the difference from it is
			// the sudden part of the motion.
			lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
			deltaAcceleration = acceleration - lowPassValue;
			// The threshold is compared against the squared length, so 4 means a deviation of at
			// least 2 in Input.acceleration units (g).
			if(deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold) {
				return true;
			}
			return false;
		}

		public static Vector3 PreciseAcceleration() {
			
			float cumulDeltaTime = 0;
			Vector3 cumulValue = Vector3.zero;
		
			// Time-weighted average of this frame's accelerometer samples. Samples a1 over 0.01 s
			// and a2 over 0.03 s give (0.01·a1 + 0.03·a2) / 0.04, and with no samples the zero
			// vector is returned.
			foreach(AccelerationEvent evnt in Input.accelerationEvents) {
				cumulValue += evnt.acceleration * evnt.deltaTime;
				cumulDeltaTime += evnt.deltaTime;
			}
			
			if(cumulDeltaTime > 0) {
				cumulValue *= 1.0f/cumulDeltaTime;
			}
			return cumulValue;
				
		}

		public static TouchData[] MultiTouchDown()
		{
            if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer)
			{
                List<TouchData> _tmpTouchData = new List<TouchData>();

				if(Input.GetMouseButtonDown(0))
				{
                    _tmpTouchData.Add(new TouchData(Input.mousePosition));
				}

                return _tmpTouchData.ToArray();
			}
			else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Returns null when no fingers are down, an empty array when fingers exist but
				// none began, and null on unlisted platforms, so callers must handle both null and
				// empty.
				if(Input.touches.Length == 0)
                    return null;

                List<TouchData> _tmpTouchData = new List<TouchData>();

				foreach(Touch touch in Input.touches) {
					if(touch.phase == TouchPhase.Began)
					{
                        _tmpTouchData.Add( new TouchData(touch) );
					}
				}

                return _tmpTouchData.ToArray();
			}

            return null;
		}


        public static TouchData[] MultiTouchMove()
        {
            ArrayList _arrayTouchData = new ArrayList();


            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer)
            {

                if (Input.GetMouseButton(0))
                {          
                    _arrayTouchData.Add(new TouchData(Input.mousePosition));
                }
                
            }
            else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                foreach (Touch touch in Input.touches)
                {
                    // Began counts as movement here while Stationary does not, unlike
                    // SingleTouchMove.
                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began)
                    {
                        int _index = _arrayTouchData.Add(new TouchData(touch));
                    }
                }

            }


            // Never null: the typed ToArray yields an empty TouchData[] when nothing matched or
            // the platform is unlisted.
            return (TouchData[])_arrayTouchData.ToArray(typeof(TouchData));
        }
	}

}
