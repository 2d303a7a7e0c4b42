/*
 * Items for SpreadControl: each eases its width or height toward a target and flags the owner for
 * layout on every frame the size changes. Once a second each one also asks its watch_target for an
 * alarm count by message and shows that count on a label. SpreadCtrlItemH and SpreadCtrlItemV
 * differ only in which dimension animates.
 */
using UnityEngine;

namespace TelteLor
{
	namespace UI
	{
		public class SpreadCtrlItemH : MonoBehaviour
		{
			public float width = 1f;
			public float target_width = 1f;
			public float height = 1f;

			public SpreadControl owner;
			public Collider col;

			private int count = 0;

			public TextLabel notify_count;

			private bool watch_mode = false;
			private float next_watch_time = 0f;

			public GameObject watch_target;

			public void Awake()
			{
				// The counter label starts hidden until a positive count arrives.
				ShowNotifyCount(false);
			}

			public virtual void Start()
			{
				watch_mode = true;
				next_watch_time = 0f;
			}

			public virtual void Update()
			{
				if (target_width != width)
				{
					// Going from 1 to 3 with deltaTime 0.02 moves 0.4 this frame; the 0.01 floor
					// lets MoveTowards land exactly on the target so the animation ends.
					float length = Mathf.Abs(target_width - width) * Time.deltaTime * 10f;
					if (length < 0.01f) length = 0.01f;
					width = Mathf.MoveTowards(width, target_width, length);
					// owner must be assigned whenever the size can differ from its target.
					owner.MarkRearrange();
				}

				if (watch_target != null && watch_mode)
				{
					if (Time.time > next_watch_time)
					{
						bool b = watch_target.activeSelf;
						// The target is switched on for the message and then returned to its
						// earlier active state.
						watch_target.SetActive(true);
						watch_target.SendMessage("OnGetAlramInfo");
						watch_target.SetActive(b);
						// Polls at most once a second; Start sets the first poll time to 0 so it
						// fires on the first Update.
						next_watch_time = Time.time + 1f;
					}
				}
			}

			public virtual void OnSelected()
			{
				Debug.Log("Selected!!");
			}

			public virtual void OnDeselected()
			{
			}

			public void ShowNotifyCount(bool b)
			{
				if (notify_count != null)
				{
					notify_count.gameObject.SetActive(b);
				}
			}

			public void OnGetAlramInfo(int cnt)
			{
				// A positive count is written to notify_count and shown; zero or negative hides
				// the label.
				count = cnt;
				if (count > 0)
				{
					notify_count.SetText(count.ToString());
					notify_count.gameObject.SetActive(true);
				}
				else
				{
					notify_count.gameObject.SetActive(false);
				}
			}

			public int GetAlramCount()
			{
				return count;
			}
		}

		/// <summary>
		/// Vertical twin of SpreadCtrlItemH: height animates and drives the owner's layout.
		/// </summary>
		public class SpreadCtrlItemV : MonoBehaviour
		{
			public float height = 1f;
			public float target_height = 1f;
			public float width = 1f;

			public SpreadControl owner;
			public Collider col;

			private int count = 0;

			public TextLabel notify_count;

			private bool watch_mode = false;
			private float next_watch_time = 0f;

			public GameObject watch_target;

			public void Awake()
			{
				ShowNotifyCount(false);
			}

			public virtual void Start()
			{
				watch_mode = true;
				next_watch_time = 0f;
			}

			public virtual void Update()
			{
				if (target_height != height)
				{
					// Same easing as the horizontal item, applied to height.
					float length = Mathf.Abs(target_height - height) * Time.deltaTime * 10f;
					if (length < 0.01f) length = 0.01f;
					height = Mathf.MoveTowards(height, target_height, length);
					owner.MarkRearrange();
				}

				if (watch_target != null && watch_mode)
				{
					if (Time.time > next_watch_time)
					{
						bool b = watch_target.activeSelf;
						watch_target.SetActive(true);
						watch_target.SendMessage("OnGetAlramInfo");
						watch_target.SetActive(b);
						next_watch_time = Time.time + 1f;
					}
				}
			}

			public virtual void OnSelected()
			{
				Debug.Log("Selected!!");
			}

			public virtual void OnDeselected()
			{
			}

			public void ShowNotifyCount(bool b)
			{
				if (notify_count != null)
				{
					notify_count.gameObject.SetActive(b);
				}
			}

			public void OnGetAlramInfo(int cnt)
			{
				count = cnt;
				if (count > 0)
				{
					notify_count.SetText(count.ToString());
					notify_count.gameObject.SetActive(true);
				}
				else
				{
					notify_count.gameObject.SetActive(false);
				}
			}

			public int GetAlramCount()
			{
				return count;
			}
		}
	}
}
