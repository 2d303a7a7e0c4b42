/*
 * Loads and shows one 3D model, either a player character or a guardian, and lets the user turn it
 * by dragging. SetCharacter and SetGuardian only record the target and bump setted_revision.
 * Update sees that revision differ from loaded_revision while no load is running, then clears the
 * old model and starts a load coroutine on the asset manager. The coroutine parents the model
 * under the matching pivot, sets its render queue and records the revision it loaded. Because the
 * loading indicator's active state gates Update, only one load is started at a time.
 */
using A;
using TelteLor;
using TelteLor.Scene;
using System.Collections;
using UnityEngine;
using PlayerCharacter = A.PlayerCharacter;
using Guardian = A.Guardian;
using CharModel = GarriNex.PCModel;

namespace GarriNex.MainUI
{
	public class UI_ModelViewer : MonoBehaviour
	{
		public Transform		stand_pivot_char;
		public Transform		stand_pivot_guardian;

		public bool				use_model_rot;
		public Collider			model_rot_control_col;

		public int				model_render_queue_offset;

		public Transform		loadiing;

		public Light			char_light;

		/// <summary>
		/// The two counters differ while a reload is due. For example, after SetGuardian raises
		/// setted_revision to 3 while loaded_revision is 2, the next idle Update starts loading
		/// revision 3.
		/// </summary>
		int						setted_revision			= 0;
		int						loaded_revision			= 0;

		Guardian				load_guardian			= null;
		PlayerCharacter		load_pc					= null;

		CharModel				cur_char_model			= null;
		GuardianModel			cur_guardian_model		= null;
		Quaternion				or_rotation_char;
		Quaternion				or_rotation_guardian;

		float 					cur_angle		= 0f;
		float 					target_angle	= 0f;
		bool					rotating		= false;
		TouchData				last_touch;

		//---------------------------------------------------------------
		// Returns loading model now
		//---------------------------------------------------------------
		public bool LoadingModel
		{
			get
			{
				// The loading state has no field of its own; it is the active flag of the loading
				// indicator object.
				return loadiing.gameObject.activeSelf;
			}

			set
			{
				loadiing.gameObject.SetActive(value);
			}
		}

		public PlayerCharacter PCData
		{
			get
			{
				return load_pc;
			}

		}

		public Guardian Guardian
		{
			get
			{
				return load_guardian;
			}
		}

		public bool IsPlayerView
		{
			get
			{
				return load_pc != null;
			}
		}

		public bool IsGuardianView
		{
			get
			{
				return load_guardian != null;
			}
		}
		void Awake()
		{
			// The pivots' starting rotations are captured once, so drag rotation and resets are
			// always applied relative to them.
			or_rotation_char = stand_pivot_char.localRotation;
			or_rotation_guardian = stand_pivot_guardian.localRotation;
			char_light.gameObject.SetActive(true);
		}
		void SetModelRenderQueueOffset(ModifyRenderQueue render_queue_script)
		{
			if(render_queue_script == null)
				return;

			// Moves the model's renderers, children included, to the Transparent queue base plus
			// model_render_queue_offset.
			render_queue_script.children = true;
			render_queue_script.queue_base = TelteLor.UI.QueueTag.Transparent;
			render_queue_script.queue_offset = model_render_queue_offset;
			render_queue_script.Reset();
		}

		void Clear()
		{
			if(cur_guardian_model != null)
			{
				Destroy(cur_guardian_model.gameObject);
				cur_guardian_model = null;
			}

			if(cur_char_model != null)
			{
				Destroy(cur_char_model.gameObject);
				cur_char_model = null;
			}

			cur_angle = 0f;
			target_angle = 0f;
			rotating = false;
		}

		IEnumerator LoadCharModel(PlayerCharacter pc, int rev) {
			ModifyRenderQueue queue_script = null;

			AssetLoadResult load_result = new AssetLoadResult();
			// Waits for the model to be created; the result comes back through
			// load_result.obj_result.
			yield return StartCoroutine(
				CharModel.CreateModel(
					pc,
					load_result
					)
				);

			if(load_result.obj_result != null)
			{
				GameObject model_root = (GameObject)load_result.obj_result;
				cur_char_model = model_root.GetComponent<CharModel>();
				// If the viewer was deactivated during the load, the model is discarded and
				// loaded_revision is left unchanged.
				if(!this.gameObject.activeInHierarchy)
				{
					Destroy(model_root);
					LoadingModel = false;
					yield break;
				}

				cur_angle = 0f;
				target_angle = 0f;

				cur_char_model.transform.position = stand_pivot_char.position;
				// Multiplies by the pivot's world x scale, so the model matches the pivot's size
				// when parented.
				cur_char_model.transform.localScale *= stand_pivot_char.lossyScale.x;
				cur_char_model.transform.parent = stand_pivot_char.transform;
				cur_char_model.transform.localRotation = or_rotation_char;

				cur_char_model.Start_Stand();

				queue_script = cur_char_model.gameObject.AddComponent<ModifyRenderQueue>();
				SetModelRenderQueueOffset(queue_script);

				// Recorded only on success. A failed load leaves the revisions unequal, so a later
				// Update starts the load again.
				loaded_revision = rev;
			}
			LoadingModel = false;
		}

		IEnumerator LoadGuardianModel(Guardian guardian, int rev)
		{
			ModifyRenderQueue queue_script = null;

			AssetLoadResult load_result = new AssetLoadResult();
			yield return StartCoroutine(GuardianModel.CreateModel(guardian, load_result));

			if(load_result.obj_result != null)
			{
				GameObject model_root = (GameObject)load_result.obj_result;
				cur_guardian_model = model_root.GetComponent<GuardianModel>();
				if(!this.gameObject.activeInHierarchy)
				{
					Destroy(model_root);
					LoadingModel = false;
					yield break;
				}

				// The particle scaler is added before the model is rescaled and reparented, and
				// updated afterwards.
				ModelParticlesScale particle_scaler =
					model_root.AddComponent<ModelParticlesScale>();

				cur_angle = 0f;
				target_angle = 0f;

				cur_guardian_model.transform.position = stand_pivot_guardian.position;
				cur_guardian_model.transform.localScale *= stand_pivot_guardian.lossyScale.x;
				cur_guardian_model.transform.parent = stand_pivot_guardian.transform;
				cur_guardian_model.transform.localRotation = or_rotation_guardian;

				particle_scaler.UpdateScale();

				cur_guardian_model.Start_Stand();

				queue_script = cur_guardian_model.gameObject.AddComponent<ModifyRenderQueue>();
				SetModelRenderQueueOffset(queue_script);

				loaded_revision = rev;
			}
			LoadingModel = false;
		}

		void Process_RotateModel()
		{
			TouchData touch = InputModule.SingleTouchDown();
			if(touch != null)
			{
				if(InputModule.HitCollider(model_rot_control_col, touch.pos))
				{
					rotating = true;
					last_touch = touch;
				}
			}

			touch = InputModule.SingleTouchMove();
			if(touch != null)
			{
				if(rotating)
				{
					float move_x = touch.pos.x - last_touch.pos.x;
					// One screen width of drag turns the model 720 degrees. For example, a 100 px
					// drag to the right on a 1000 px wide screen lowers target_angle by 72.
					target_angle -=
						move_x
						* 720 / Screen.width;
				}
				// last_touch advances on every move, even when not rotating, so the first delta
				// after a grab is measured from the latest position.
				last_touch = touch;
			}

			touch = InputModule.SingleTouchUp();
			if(touch != null)
			{
				rotating = false;
			}

			if(target_angle != cur_angle)
			{
				cur_angle = target_angle;
				// When both models exist, the guardian pivot takes priority.
				if(cur_guardian_model != null)
				{
					stand_pivot_guardian.localRotation =
						or_rotation_guardian
						* Quaternion.Euler(0, cur_angle, 0);
				}
				else if(cur_char_model != null)
				{
					stand_pivot_char.localRotation =
						or_rotation_char
						* Quaternion.Euler(0, cur_angle, 0);
				}

			}
		}

		void Update()
		{
			if(!LoadingModel)
			{
				if(loaded_revision != setted_revision)
				{
					// Both pivots go back to their original rotation before the new model loads.
					cur_angle = 0f;
					target_angle = 0f;
					stand_pivot_char.localRotation = or_rotation_char;
					stand_pivot_guardian.localRotation = or_rotation_guardian;

					LoadingModel = true;
					Clear();

					if(load_guardian != null)
					{
						// The coroutine runs on the asset manager, not on this object, so it keeps
						// going while the viewer is inactive; the activeInHierarchy checks handle
						// that case.
						AssetManager.GetInstance().StartCoroutine(LoadGuardianModel(load_guardian, setted_revision));
					}
					else if(load_pc != null)
					{
						AssetManager.GetInstance().StartCoroutine(LoadCharModel(load_pc, setted_revision));
					}
				}
			}

			if(use_model_rot)
			{
				Process_RotateModel();
			}
		}

		public bool SetCharacter(PlayerCharacter pc)
		{
			// Returns false for null or for the target already set; UI_MemberModelInfoView uses
			// this to skip rebuilding slots.
			if(pc == null || load_pc == pc)
				return false;

			load_pc = pc;
			load_guardian = null;
			++setted_revision;
			return true;
		}

		public bool SetGuardian(Guardian g)
		{
			if(g == null || load_guardian == g)
				return false;

			load_pc = null;
			load_guardian = g;
			++setted_revision;
			return true;
		}

		public void Show(PlayerCharacter pc)
		{
			SetCharacter(pc);
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			Clear();
			// The model is gone, so the current target loads again when the viewer is shown.
			if(load_pc != null || load_guardian != null)
				++setted_revision;
			gameObject.SetActive(false);
		}

	}
}
