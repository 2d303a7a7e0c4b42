/*
 * Fades the alpha of every RenderBase under this object and ties a back button to the fade. FadeIn
 * and FadeOut set a target color and StartFade gathers the renderers. Update steps the current
 * color each frame; when it arrives it ends the fade, pushes or pops synced_back_button on a
 * static stack, and sends OnFadeEnd with is_fade_out. ApplyBackButton routes a back press through
 * that stack, which all faders share, and is blocked while a touch moves, a synced fade runs, or a
 * scene change holds its lock.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

namespace TelteLor.UI
{
	public class AlphaFader : MonoBehaviour
	{
		protected static bool FaderFadingBackButtonLock = false;
		public static bool SceneChangeBackButtonLock = false;

		/// <summary>
		/// The innermost open back button is on top; a button appears at most once.
		/// </summary>
		protected static Stack<ButtonControl> synced_backbuttons = new Stack<ButtonControl>();

		public float fade_duration = 0.1f;

		protected Color target_color = new Color(1f, 1f, 1f, 0f);
		protected Color cur_color = new Color(1f, 1f, 1f, 0f);

		public static bool ApplyBackButton()
		{
			// Returns true when the press is taken or blocked, and false when no lock or touch
			// holds it and the stack is empty.
			if (InputModule.SingleTouchMove() != null) return true;

			if (FaderFadingBackButtonLock) return true;
			if (SceneChangeBackButtonLock) return true;

			if (synced_backbuttons.Count == 0)
			{
				return false;
			}

			ButtonControl ctrl = null;

			// Buttons on layers above InputModule.layer are clicked and removed from the top down
			// until one at or below that layer is reached.
			while (synced_backbuttons.Count != 0)
			{
				ctrl = synced_backbuttons.Peek();
				if (ctrl.input_layer > InputModule.layer)
				{
					if (ctrl != null) ctrl.ForceClick();
					PopLocalBackButtonDepth(ctrl);
				}
				else
				{
					break;
				}
			}

			if (ctrl.input_layer == InputModule.layer || ctrl.input_layer == -1)
			{
				if (ctrl != null)
				{
					ctrl.ForceClick();
				}
				else
				{
					ButtonControl ctrl_left = synced_backbuttons.Pop();
					return ApplyBackButton();
				}
			}

			return true;
		}

		public static void PushLocalBackButtonDepth(ButtonControl btn)
		{
			if (synced_backbuttons.Contains(btn) == false)
			{
				synced_backbuttons.Push(btn);
				// Enabled only on the first push, since a button already on the stack is skipped.
				btn.btn_enable = true;
			}
		}

		public static void PopLocalBackButtonDepth(ButtonControl btn)
		{
			if (synced_backbuttons.Count != 0)
			{
				if (synced_backbuttons.Contains(btn))
				{
					while (btn != synced_backbuttons.Peek())
					{
						// Everything above btn is dropped along with btn itself; a button not on
						// the stack leaves it unchanged.
						synced_backbuttons.Pop();
					}
					ButtonControl unused_btn = synced_backbuttons.Pop();
				}
			}
		}

		public virtual void Awake()
		{

		}

		public virtual void Start()
		{
			if (fade_duration > 0f)
			{
				// A fade_duration of 0.25 gives a speed of 4 per second; zero or less uses 10.
				fade_speed = 1f / fade_duration;
			}
			else
			{
				fade_speed = 10f;
			}
		}

		public virtual void Update()
		{
			if (target_color != cur_color || fading)
			{
				// fading keeps this branch running even when the colors already match, so a fade
				// to the current color still ends and reports.
				cur_color = Util.MoveTowards(cur_color, target_color, fade_speed * Time.deltaTime);

				if (faders != null)
				{
					foreach (RenderBase render in faders)
					{
						render.SetAlphaFading(cur_color);
					}
				}

				if (target_color == cur_color)
				{
					// Renderers are released before the back button stack changes and before
					// listeners receive OnFadeEnd.
					EndFade();
					SyncBackButtonApply();
					SendMessage("OnFadeEnd", is_fade_out, SendMessageOptions.DontRequireReceiver);
					if (callback_object != null)
					{
						callback_object.SendMessage("OnFadeEnd", is_fade_out, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		protected RenderBase[] faders;
		protected Material[] fader_mats;
		protected bool fading = false;
		protected bool is_fade_out = true;

		protected float fade_speed = 0f;

		protected GameObject callback_object = null;

		public ButtonControl synced_back_button;

		public virtual void FadeIn()
		{
			if (synced_back_button != null)
			{
				// Held until SyncBackButtonApply runs at the end of the fade.
				FaderFadingBackButtonLock = true;
			}
			target_color = Color.white;
			is_fade_out = false;
			StartFade();
		}

		public virtual void FadeOut()
		{
			if (synced_back_button != null)
			{
				FaderFadingBackButtonLock = true;
			}
			target_color = new Color(1f, 1f, 1f, 0f);
			is_fade_out = true;
			StartFade();
		}

		public virtual void StartFade()
		{
			fading = true;
			// Includes inactive children; each starts from the current color, so a fade reversed
			// midway continues from where it was.
			faders = GetComponentsInChildren<RenderBase>(true);
			foreach (RenderBase render in faders)
			{
				render.StartAlphaFading(cur_color);
			}
		}

		public void SyncBackButtonApply()
		{
			if (synced_back_button != null)
			{
				if (is_fade_out)
				{
					PopLocalBackButtonDepth(synced_back_button);
				}
				else
				{
					PushLocalBackButtonDepth(synced_back_button);
				}
				FaderFadingBackButtonLock = false;
			}
		}

		public virtual void EndFade()
		{
			fading = false;

			if (faders != null)
			{
				foreach (RenderBase render in faders)
				{
					render.EndAlphaFading();
				}
			}
			faders = null;
		}

		public virtual void SetFadeOut()
		{
			// Only the current alpha changes; the target stays, so Update animates back toward it
			// if the two differ.
			cur_color = new Color(1f, 1f, 1f, 0f);
		}

		public virtual void SetFadeIn()
		{
			// Snaps both colors to opaque without animating.
			target_color = cur_color = Color.white;
		}

		public virtual void ResetupFading()
		{
			if (fading)
			{
				// Gathers renderers again mid-fade, so children added since StartFade join at the
				// current color.
				faders = GetComponentsInChildren<RenderBase>(true);
				foreach (RenderBase render in faders)
				{
					render.StartAlphaFading(cur_color);
				}
			}
		}

		public bool IsFadingIn()
		{
			return fading == true && is_fade_out == false;
		}

		public bool IsFadingOut()
		{
			return fading == true && is_fade_out == true;
		}

		public void SetCallback(GameObject co)
		{
			callback_object = co;
		}
	}
}
