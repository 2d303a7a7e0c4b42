/*
 * Overlays an IMGUI text field on a TextLabel's area of the screen and copies typed text into that
 * label. CalcRange builds a box of input_size around the label's origin according to its
 * alignment, CalcScreenRect projects that box through Camera.main into GUI coordinates, and OnGUI
 * draws the field there on each GUI pass. Text given through SetText before Start is kept;
 * otherwise the field starts from the label's text.
 */
using UnityEngine;


namespace TelteLor
{
	namespace UI
	{
		[RequireComponent(typeof(TextLabel))]
		public class TextInputControl : MonoBehaviour
		{
			public Vector3 input_size = new Vector3(1f, 1f, 0f);
			public int max_length = 255;
			public GUIStyle input_style;

			private TextLabel tl;

			private string text;

			private Transform tr;

			private bool focus = false;

			/// <summary>
			/// Changes whenever typed text is copied into the label.
			/// </summary>
			public int LabelRevision { get; private set; }

			private void Awake()
			{
				tl = GetComponent<TextLabel>();
				tr = transform;
			}

			private void Start()
			{
				if (text == null)
				{
					text = tl.text;
				}
			}

			void OnDrawGizmos()
			{
				// Fetched here because editor gizmos can be drawn before Awake has run.
				tl = GetComponent<TextLabel>();

				Vector3 begin = Vector3.zero;
				Vector3 end = input_size;
				CalcRange(out begin, out end);

				Gizmos.color = Color.blue;

				Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, begin.y, 0)), transform.TransformPoint(new Vector3(end.x, begin.y, 0)));
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, end.y, 0)), transform.TransformPoint(new Vector3(end.x, end.y, 0)));
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(begin.x, begin.y, 0)), transform.TransformPoint(new Vector3(begin.x, end.y, 0)));
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(end.x, begin.y, 0)), transform.TransformPoint(new Vector3(end.x, end.y, 0)));
			}

			private void CalcRange(out Vector3 begin, out Vector3 end)
			{
				begin = Vector3.zero;
				end = input_size;

				// With input_size 4 by 2 and centering on both axes, the box runs from (-2,-1) to
				// (2,1); Bottom and Left leave the origin at the box corner.
				switch (tl.valign)
				{
					case TextLabel.VAlign.Top:
						begin.y -= input_size.y;
						end.y -= input_size.y;
						break;
					case TextLabel.VAlign.Center:
						begin.y -= input_size.y / 2f;
						end.y -= input_size.y / 2f;
						break;
					case TextLabel.VAlign.Bottom:
						break;
				}

				switch (tl.halign)
				{
					case TextLabel.HAlign.Left:
						break;
					case TextLabel.HAlign.Center:
						begin.x -= input_size.x / 2f;
						end.x -= input_size.x / 2f;
						break;
					case TextLabel.HAlign.Right:
						begin.x -= input_size.x;
						end.x -= input_size.x;
						break;
				}
			}

			public Rect CalcScreenRect()
			{
				Vector3 begin;
				Vector3 end;

				CalcRange(out begin, out end);

				Vector3 p_begin = tr.TransformPoint(begin);
				Vector3 p_end = tr.TransformPoint(end);

				Vector3 s_begin = Camera.main.WorldToScreenPoint(p_begin);
				Vector3 s_end = Camera.main.WorldToScreenPoint(p_end);

				// GUI y runs down from the top, so the top edge is Screen.height minus the
				// projected top: on a screen 600 high with y from 100 to 140, the rect starts at
				// 460 with height 40.
				return new Rect(s_begin.x, Screen.height - s_begin.y - (s_end.y - s_begin.y), (s_end.x - s_begin.x), (s_end.y - s_begin.y));
			}

			private void Update()
			{

			}

			private void OnGUI()
			{
				
				if (tl.clipper != null)
				{
					// A label that is clipped out of view gets no field this pass.
					if (tl.GetClipState() == ClipState.Invisible) return;
				}

				GUI.SetNextControlName(name);
				text = GUI.TextField(CalcScreenRect(), text, input_style);
				if (focus)
				{
					// Focus is applied after the named control has been drawn, once per SetFocus
					// call.
					GUI.FocusControl(name);
					focus = false;
				}
				// Compared after trimming, so edits that only add or remove surrounding spaces are
				// not copied to the label.
				if (text.Trim() != tl.text.Trim())
				{
					if (text.Length > max_length)
					{
						// Overlong text is cut to max_length in the field as well as in the label.
						text = text.Substring(0, max_length);
					}
					tl.SetText(text);
					LabelRevision++;
				}
			}

			public void SetText(string t)
			{
				text = t;
			}

			/// <summary>
			/// Gives the field the keyboard focus when it is next drawn.
			/// </summary>
			public void SetFocus()
			{
				focus = true;
			}

			public long GetLong()
			{
				// long.Parse throws on empty or non-numeric text, as do the int and double readers
				// below.
				return long.Parse(text);
			}

			public int GetInt()
			{
				return int.Parse(text);
			}

			public double GetDouble()
			{
				return double.Parse(text);
			}

			public string GetText()
			{
				return text;
			}
		}
	}
}
