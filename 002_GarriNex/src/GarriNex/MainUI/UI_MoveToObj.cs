using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A reward icon flying to where it is counted (the money bar's coin, the inventory): a copy
	/// of the icon made from MovetoParam, moving on an arc to dest_tr once started; on arrival it
	/// tells callback_obj (callback_name, e.g. the counter's Unlock) and goes after
	/// destroy_delay_time.
	/// </summary>
	public class UI_MoveToObj : MonoBehaviour
	{
		[System.Serializable]
		public class MovetoParam
		{
			public MeshSprite obj_base;
			public Transform dest_tr;
			public int apply_render_queue;
			public GameObject callback_obj;
			public string callback_name = "Unlock";
			public float destroy_delay_time;
			public float move_duration = 0.6f;
			public float gravity_x;
			public float gravity_y;
			public bool block_scaleing;

			/// <summary>
			/// A copy of obj_base at its place, under dest_tr's parent (it flies on when the screen it
			/// comes from closes); null without one.
			/// </summary>
			public UI_MoveToObj CreateMoveFader()
			{
				if (obj_base == null)
				{
					return null;
				}
				GameObject copy = (GameObject)Object.Instantiate(obj_base.gameObject);
				copy.transform.SetParent(dest_tr.parent, false);
				copy.transform.position = obj_base.transform.position;
				foreach (MeshSprite sprite in copy.GetComponentsInChildren<MeshSprite>(true))
				{
					sprite.render_queue_offset = apply_render_queue;
				}
				return Setup(copy);
			}

			/// <summary>
			/// A copy of the whole object (a slot with its parts).
			/// </summary>
			public UI_MoveToObj CreateMoveFaderByCopy(Transform source)
			{
				GameObject copy = (GameObject)Object.Instantiate(source.gameObject);
				copy.transform.SetParent(dest_tr.parent, false);
				copy.transform.position = source.position;
				return Setup(copy);
			}

			/// <summary>
			/// The object itself flies (an effect made for it).
			/// </summary>
			public UI_MoveToObj CreateMoveFaderByAttach(Transform target)
			{
				return Setup(target.gameObject);
			}

			/// <summary>
			/// Nothing could fly: the destination is told at once.
			/// </summary>
			public void CreateFailForceCallback()
			{
				if (callback_obj != null)
				{
					callback_obj.SendMessage(callback_name, SendMessageOptions.DontRequireReceiver);
				}
			}

			UI_MoveToObj Setup(GameObject obj)
			{
				UI_MoveToObj mover = obj.AddComponent<UI_MoveToObj>();
				mover.param = this.MemberwiseClone() as MovetoParam;
				return mover;
			}
		}

		MovetoParam param;
		Vector3 start_pos;
		Vector3 start_scale;
		float elapsed;
		bool moving;

		public void StartMove()
		{
			start_pos = transform.position;
			start_scale = transform.localScale;
			elapsed = 0f;
			moving = true;
		}

		void Update()
		{
			if (!moving)
			{
				return;
			}
			elapsed += Time.deltaTime;
			float t = Mathf.Clamp01(elapsed / param.move_duration);
			Vector3 dest = param.dest_tr != null ? param.dest_tr.position : start_pos;
			// 포물선: 중간에 gravity 만큼 휘어진다
			Vector3 pos = Vector3.Lerp(start_pos, dest, t);
			float arc = 4f * t * (1f - t);
			pos.x += param.gravity_x * arc;
			pos.y += param.gravity_y * arc;
			transform.position = pos;
			if (!param.block_scaleing)
			{
				transform.localScale = start_scale * (1f - 0.5f * t);
			}
			if (t >= 1f)
			{
				moving = false;
				param.CreateFailForceCallback();
				Destroy(gameObject, param.destroy_delay_time);
			}
		}
	}
}
