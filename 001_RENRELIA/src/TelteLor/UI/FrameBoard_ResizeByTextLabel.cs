/*
 * Resizes the sibling FrameBoard to enclose a TextLabel whenever the label's revision id changes,
 * measuring in the board's local space.
 */
using UnityEngine;

namespace TelteLor.UI {
	[RequireComponent (typeof(FrameBoard))]
	[ExecuteInEditMode]
	public class FrameBoard_ResizeByTextLabel : MonoBehaviour {
		public TextLabel target_label;
		public float margin_x=0.1f;
		public float margin_y=0.1f;
		public float reserved_line_size;
		public float min_x;
		public float min_y;

		FrameBoard fb;
		int revision_id=-1;

		void Awake () {
			fb=GetComponent<FrameBoard>();
		}

		void Start () {
		}

		void Update () {
			// A negative id means the label has nothing to measure yet.
			if (target_label==null || target_label.GetRevisionID()<0) {
				return;
			}
			if (revision_id==target_label.GetRevisionID()) {
				return;
			}
			revision_id=target_label.GetRevisionID();

			Vector3 begin=target_label.GetTotalBegin_World();
			Vector3 end=target_label.GetTotalEnd_World();
			begin=fb.transform.InverseTransformPoint(begin);
			end=fb.transform.InverseTransformPoint(end);
			// Minimums apply before margins: a 2 by 0.5 label with no reserved line, no minimums
			// and 0.1 margins gives a 2.2 by 0.7 board.
			float w=Mathf.Abs(end.x-begin.x);
			float h=Mathf.Abs(end.y-begin.y)+reserved_line_size;
			if (w<min_x) {
				w=min_x;
			}
			if (h<min_y) {
				h=min_y;
			}
			w+=margin_x*2;
			h+=margin_y*2;
			fb.SetSize(new Vector3(w,h));
		}
	}
}
