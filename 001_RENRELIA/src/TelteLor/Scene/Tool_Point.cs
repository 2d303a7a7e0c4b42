/*
 * Defines an axis-aligned box: the object's position plus a center offset, with extent as the
 * half-size on each axis. Editor gizmos draw the box, a red line showing the object's forward
 * direction, and a line to the linked path_to point when one is set. Gameplay code can clamp
 * positions into the box or pick a random point inside it. Clamp and GetRandomPos read the
 * Transform cached in Start, so they need Start to have run first.
 */
using UnityEngine;

namespace TelteLor.Scene
{
	public class Tool_Point : MonoBehaviour {
		public int param;			// 任意のパラメータ
		public Tool_Point path_to;		// 行き先Path（Pathとして使用する時)
		public Tool_Point path_from;		// 来るPath（Pathとして使用する時）

		public Color color = Color.green;
		/// <summary>
		/// Half-size per axis, so the drawn box is twice this wide: the default 0.5 gives a 1×1×1
		/// cube.
		/// </summary>
		public Vector3 extent = new Vector3(0.5f, 0.5f, 0.5f);
		public Vector3 center = Vector3.zero;
		public Color path_color = Color.blue;

		private Transform tr;

		void Start () {
			tr = transform;
		}

		void OnDrawGizmosSelected() {
			Gizmos.color = color;
			Gizmos.DrawWireCube(transform.position + center, extent * 2f);
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position + center, transform.position + center + transform.rotation * Vector3.forward * 0.5f);
			if (path_to != null) {
				Gizmos.color = path_color;
				Gizmos.DrawLine(transform.position, path_to.transform.position	);
			}
		}
		void OnDrawGizmos() {
			Gizmos.color = color;
			Gizmos.DrawWireCube(transform.position + center, extent * 2f);
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position + center, transform.position + center + transform.rotation * Vector3.forward * 0.5f);
			if (path_to != null) {
				Gizmos.color = path_color;
				Gizmos.DrawLine(transform.position, path_to.transform.position	);
			}
		}
		void Update () {
			
		}

		// ポイントの内部座標にクランプ
		public Vector3 Clamp(Vector3 pos){
			return Clamp(pos, Vector3.zero);
		}
		// ポイントの内部座標にクランプ（マージンあり）
		public Vector3 Clamp(Vector3 pos, Vector3 margin){
			// A margin shrinks the box on each side. With extent 0.5 and margin 0.2 on x,
			// positions are clamped to center ±0.3 on x.
			Vector3 min = tr.position + center - extent;
			Vector3 max = tr.position + center + extent;
			if (margin != Vector3.zero) {
				min += margin;
				max -= margin;
			}
			Vector3 ret;
			ret.x = Mathf.Clamp(pos.x, min.x, max.x);
			ret.y = Mathf.Clamp(pos.y, min.y, max.y);
			ret.z = Mathf.Clamp(pos.z, min.z, max.z);
			return ret;
		}

		// ポイント内部のランダム座標を取得
		public Vector3 GetRandomPos(){
			// Each axis is sampled independently in ±extent around position+center, so the result
			// always lies inside the box drawn by the gizmo.
			return tr.position + center + new Vector3(Random.Range(-extent.x, extent.x),Random.Range(-extent.y, extent.y),	Random.Range(-extent.z, extent.z));
		}
	}


}
