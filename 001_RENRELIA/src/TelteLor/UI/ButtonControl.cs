/*
 * Implements a touch button by polling InputModule each frame for a single touch starting or
 * ending. A touch counts only if it hits the button's collider and, when check_clipper is set,
 * lies inside the clipper region. Callbacks go out by SendMessage to GameObjects registered with
 * SetCallback, SetDownCallback and SetUpCallback, with the button passed as the argument. A press
 * fires the down callback and shrinks scale_pivot. A release fires the up callback and restores
 * the scale. A click needs the release to land on the button after a press, unless down_click
 * makes the press itself the click.
 */
using UnityEngine;
using TelteLor.UI;
using TelteLor.Audio;

namespace TelteLor.UI
{
	// Button Control
	// 追加したいイベントはOnUpにベースするのが基本
	public class ButtonControl : BaseControl {

		public Collider col;
		public bool btn_enable=true;
		public int input_layer;			// 操作の有効なレイヤー (未設定(-1)なら、常に有効）
		public bool down_click;			// trueなら、押した瞬間にClickする
		public AudioClip button_sound;
		private bool down;
		private Vector3 down_tr_pos;

		public bool check_clipper = true;		// clip内でないとタッチが無効

		private TouchData down_touch = new TouchData();
		
		private GameObject callback_object;
		private string callback_method;
		private GameObject down_callback_object;
		private string down_callback_method;
		private GameObject up_callback_object;
		private string up_callback_method;
		public Transform scale_pivot;
		private Vector3 pivot_scale_or;

		/// <summary>
		/// These buffers are static and shared by all buttons, so each Update overwrites them.
		/// Their contents are only meaningful within a single Update call.
		/// </summary>
		private static RaycastHit hit=new RaycastHit();
		private static TouchData touch = new TouchData();

		public bool IsDown {
			get {
				return down;
			}
		}
		
		// Use this for initialization
		public virtual void Start () {
		}

		public virtual void Awake()
		{
			down = false;
			if (scale_pivot != null) {
				pivot_scale_or = scale_pivot.localScale;
			}
		}
		public virtual void Show(bool show)
		{
			gameObject.SetActive(show);
		}
		public void SetCallback(GameObject co, string cm)
		{
			callback_object = co;
			callback_method = cm;
		}

		public void SetDownCallback(GameObject co, string cm)
		{
			down_callback_object = co;
			down_callback_method = cm;
		}
		public void SetUpCallback(GameObject co, string cm)
		{
			up_callback_object = co;
			up_callback_method = cm;
		}

		// Update is called once per frame
		public virtual void Update () 
		{
			// layer mismatch
			if (input_layer != -1 && InputModule.layer != input_layer){
				if (down) {
					down = false;
					// Releasing here restores the scale and fires the up callback, so a held
					// button does not stay pressed when its layer stops matching.
					OnUp();
				}
				return;
			}
			
			// disable button
			if (!btn_enable) {
				if (down) {
					down = false;
					OnUp();
				}
				return;
			}

			// input start check
			if (InputModule.SingleTouchDown(ref touch))
            {
				// input position is on button check
				if (InputModule.HitCollider(col, touch.pos, ref hit))	{
					// clip check
					if (!check_clipper || (check_clipper && Clipper.IsTouchInside(transform, touch))) {
						// touch started
						down = true;
						down_touch.Set(touch);
						// The touch and the button position are saved so the release can tell a
						// tap from a drag or a scroll.
						down_tr_pos = transform.position;
						OnDown();
						
						if (down_click) {
							if (callback_object != null) {
								callback_object.SendMessage(callback_method, this);
							}
						}
					}
				}
			}
			
			// touch ended
            if (InputModule.SingleTouchUp(ref touch))
            {
				if (!down_click && down){
					if (InputModule.HitCollider(col, touch.pos, ref hit))	{
						// clip check
						if (!check_clipper || (check_clipper && Clipper.IsTouchInside(transform, touch))) {
							Vector2 vec = touch.pos - down_touch.pos;
							// A click counts if the button has not moved at all, or if the finger
							// moved less than a sixth of the screen height. On a 1080-pixel-high
							// screen that limit is 180 pixels. A button that moved, for example in
							// a scrolling list, therefore needs a short drag.
							if (transform.position == down_tr_pos || vec.magnitude < Screen.height / 6f) {
								if (button_sound != null) {
									SoundEffectModule.Play(button_sound, 0f);
								} else {
									SoundEffectModule.PlayDefaultButtonTouch();
								}
								
								// button clicked
								if (callback_object != null) {
									callback_object.SendMessage(callback_method, this);
								}
								OnClicked();
							}
						}
					}
				}
				// The press is cleared on any release, even one rejected as a click or made off
				// the button.
				if (down) {
					down = false;
					OnUp();
				}
			}		
		}

		public virtual void OnDown()
		{
			if (scale_pivot != null) {
				// Scales to 95% of the size captured in Awake, so repeated presses do not
				// compound.
				scale_pivot.localScale = pivot_scale_or * 0.95f;
			}
			if (down_callback_object != null) {
				down_callback_object.SendMessage(down_callback_method, this);
			}
		}
		public virtual void OnUp()
		{
			if (scale_pivot != null) {
				scale_pivot.localScale = pivot_scale_or;
			}
			if (up_callback_object != null) {
				up_callback_object.SendMessage(up_callback_method, this);
			}
		}

		public virtual void OnClicked()
		{
		}

		// これを使ったら「押した時のエフェクトとか、スケールが変わらない」
		public virtual void ForceClick()
		{
			// ForceClick only sends the click callback, and only when a method name is set and the
			// button is enabled. It plays no sound, does not call OnClicked and ignores the input
			// layer.
			if (callback_object != null) {
				if (!string.IsNullOrEmpty(callback_method)) {
					if (btn_enable) {
						callback_object.SendMessage(callback_method, this);
					}
				}
			}
		}

		// レイヤーが一致したらスクリプトは有効になる
		public override void SetInputLayer(int layer)
		{
			input_layer = layer;
		}

		// Noneならコントロール無効
		public override void EnableControl(bool b)
		{
			btn_enable = b;
		}
	}
}
