/*
 * Draws one textured quad through the attached MeshFilter and MeshRenderer, rebuilt lazily in
 * LateUpdate from dirty flags that the setters raise. MakeSprite turns alignment and UV settings
 * into an unclipped vertex and UV rectangle. When the transform moves, that rectangle is reclipped
 * against an optional clipper and then a parent clipper. UpdateMesh then writes either a static
 * shared quad or a per-instance mesh and renews the material. Textures can be set directly or by
 * path: path loads are cached per asset type in a static dictionary array and queued on a loader
 * only when no other load holds the static flag and the sprite is not clipped invisible.
 */
using UnityEngine;
using System.Collections.Generic;
using TelteLor.Scene;

namespace TelteLor.UI
{
	[RequireComponent(typeof(MeshRenderer))]
	[RequireComponent(typeof(MeshFilter))]
	[ExecuteInEditMode]
	public class MeshSprite : RenderBase
	{
		public Shader shader;
		public Texture texture;

		public Clipper clipper;
		public Clipper clipper_parent;

		public int render_queue_offset = 0;

		//state-----------------------------------
		public Vector2 uv_pos = Vector2.zero;
		/// <summary>
		/// A size of (-1,-1) makes MakeSprite map the whole texture. Any other size picks a
		/// sub-rectangle at uv_pos, with y counted down from the top of the texture.
		/// </summary>
		public Vector2 uv_size = new Vector2(-1,-1);
		public Color32 color = new Color32(255,255,255,255);
		public MeshAlign align = MeshAlign.Middle;
		public MeshAlignV align_v = MeshAlignV.Middle;
		public QueueTag render_queue = QueueTag.Transparent;

		/// <summary>
		/// rebuild_sprite makes the next LateUpdate run MakeSprite; update_mesh makes it run
		/// UpdateMesh.
		/// </summary>
		[HideInInspector]public bool rebuild_sprite = true;
		[HideInInspector]public bool update_mesh = true;

		/// <summary>
		/// Snapshot taken by MakeSprite that CheckRebuildSprite compares against. last_pos is the
		/// position at the last clip; setting it apart from the transform's position forces a
		/// reclip.
		/// </summary>
		private Vector2 last_uv_pos;
		private Vector2 last_uv_size;
		private Shader last_shader;
		private Texture last_texture;
		private Vector3 last_pos;

		private Color last_color;
		private MeshAlign last_align;
		private MeshAlignV last_align_v;
		private QueueTag last_render_queue;
		private int last_render_queue_offset;
		//ref----------------------------

		private Transform tr;
		private MeshFilter mf;
		private MeshRenderer mr;

		//rect begin end
		private Vector2 v_begin;
		/// <summary>
		/// Unclipped quad corners in local units, set by alignment: each axis spans either 0..1 or
		/// -1..1.
		/// </summary>
		private Vector2 v_end;
		private Vector2 uv_begin;
		private Vector2 uv_end;

		//clipped rect begin end
		private Vector2 v_begin_clipped;
		/// <summary>
		/// Reset from the unclipped rectangle before each clip, then narrowed by ClipRect through
		/// ref parameters. The per-instance mesh in UpdateMesh reads only these.
		/// </summary>
		private Vector2 v_end_clipped;
		private Vector2 uv_begin_clipped;
		private Vector2 uv_end_clipped;

		//editor-------------------------------------
		private Vector3 ori_scale = Vector3.zero;

		//cache
		private Material cached_mat;
		private bool prepared = false;
		/// <summary>
		/// Keeps UpdateMesh off the shared cached quads, whose UVs always span the full texture.
		/// </summary>
		private bool repeat_mode = false;
		
		[HideInInspector]public ClipState last_clip_state = ClipState.Invisible;		
		[HideInInspector]public ClipState last_clip_state_parent = ClipState.Invisible;

		//--------------------start----------------------
		void Start()
		{
		}

		/// <summary>
		/// Forces a full rebuild and mesh write on the first LateUpdate.
		/// </summary>
		void Awake()
		{
			rebuild_sprite = true;
			update_mesh = true;

			if(ori_scale == Vector3.zero)
				ori_scale = transform.localScale;
		}
		//-----------------------------------------------
		public void Invalidate()
		{
			// Also re-arms the deferred path load so LateUpdate retries it.
			rebuild_sprite = true;
			deferred_load = true;
		}
		//刷新 mesh 数据
		void LateUpdate()
		{
			//prepare ref compo
			if(! prepared)
				PrepareComponents();

			//rebuild sprite
			if(rebuild_sprite)
				MakeSprite();

			// Clipping is recomputed only when the transform moved, or a rebuilt quad or new texture
			// marked it so. hasChanged is cleared only after a clip has run.
			if(tr.hasChanged && last_pos != tr.position && clipper != null)
			{
				ClipSprite();
				last_pos = tr.position;
				tr.hasChanged = false;
			}
			else if(clipper_parent != null)
			{
				if(tr.hasChanged)
				{
					if(last_pos != tr.position)
					{
						// With no own clipper, ClipSprite goes straight to ClipParentSprite.
						ClipSprite();
						last_pos = tr.position;
						tr.hasChanged = false;
					}
				}
			}
			if (update_mesh)
				UpdateMesh();

			// _loading_texture is static, so one loading sprite holds back every other sprite's
			// deferred load. With a clipper set, the load also waits until the last clip left the
			// sprite visible.
			if (deferred_load && !_loading_texture) 
			{
				if(clipper==null || ((clipper != null) && last_clip_state != ClipState.Invisible))
				{
					deferred_load = false;
					if(! string.IsNullOrEmpty(deferred_load_texture_path))
						Start_DeferredLoad(deferred_load_texture_path, deferred_load_texture_asset_type);
				}
			}
		}

		/// <summary>
		/// Acts only outside play mode. Sets rebuild_sprite if any input differs from the last
		/// MakeSprite snapshot, or if a sprite with a clipper has moved since its last clip.
		/// </summary>
		protected void CheckRebuildSprite()
		{
			if(Application.isPlaying)
				return;

			if(last_uv_pos == uv_pos)
				if(last_uv_size == uv_size)
					if(last_shader == shader)
						if(last_texture == texture)
							if(last_align == align)
								if(last_align_v == align_v)
									if(last_color == color)
										if(last_render_queue == render_queue)
											if(last_render_queue_offset == render_queue_offset)
											{
												if(clipper == null)
													return;

												//clip moved
												if(last_pos != tr.position)
													rebuild_sprite = true;

												return;
											}
			rebuild_sprite = true;
		}
		public static bool _loading_texture = false;
		public static int _last_loading_frame = 0;

		/// <summary>
		/// Ignored while shader or texture is null, so UVs set before a texture arrives are
		/// dropped; SetUVSize behaves the same.
		/// </summary>
		public void SetUV(float offset_x, float offset_y)
		{
			if(shader == null)				
				return;
			if(texture == null)
				return;
			
			uv_pos.x = offset_x;
			uv_pos.y = offset_y;
			rebuild_sprite = true;
		}
		public void SetUVSize(float size_x, float size_y)
		{
			if(shader == null)
				return;
			if(texture == null)
				return;
		  
			uv_size.x = size_x;
			uv_size.y = size_y;
			rebuild_sprite = true;
		}
		public void SetColor(Color c)
		{
			// Color is written into vertex colors and the material color, so a mesh update
			// suffices and no rebuild is needed.
			if(color == c)
				return;

			color = c;
			update_mesh = true;
		}
		public void SetShader(Shader s)
		{
			if(shader == s)
				return;

			shader = s;
			update_mesh = true;
			rebuild_sprite = true;
		}
		public void SetTexture(Texture t)
		{
			// Clearing the path makes any pending load for this sprite a no-op, because
			// OnDeferredLoadComplete applies only a matching path.
			deferred_load_texture_path = null;

			PrepareComponents();
			
			ApplyTexture(t);
		}
		/// <summary>
		/// In play mode, with a material already assigned, the material is renewed and the renderer
		/// shown at once; otherwise only the mesh is marked dirty and HandleMaterial does it later.
		/// Both paths move last_pos one unit off the position so the next LateUpdate reclips.
		/// </summary>
		void ApplyTexture(Texture t)
		{
			texture = t;
			deferred_load = false;
			deferred_loading = false;

			if(Application.isPlaying)
			{
				if(mf != null)
					if(mr != null)
						if(mr.sharedMaterial != null)								
						{
							// Render queue is the tag's value plus the offset.
							MatManager.RenewMaterial(mr, shader, texture, (int)render_queue + render_queue_offset);
							mr.sharedMaterial.color = color;

							if (alpha_fading) 
							{
								CreateAlphaFadingMaterial();
							}

							mr.enabled = true;
							if(tr != null)
							{
								tr.hasChanged = true;
								last_pos = tr.position + Vector3.one;
							}

							update_mesh = true;
							return;
						}
			}

			if(tr != null)
			{
				tr.hasChanged = true;
				last_pos = tr.position + Vector3.one;
			}
			update_mesh = true;
		}
		//for save memory
		//shouldn't call if sprite with clipper
		public virtual void DiscardTexture()
		{
			// Drops texture, snapshot and material in play mode only. It also removes the path
			// from the static cache, so the next SetTexture with that path goes through the loader
			// again.
			if(Application.isPlaying)
			{
				last_texture = texture = null;
				deferred_load = false;
				if(mr != null)
				{
					mr.sharedMaterial = null;
				}
				if(! string.IsNullOrEmpty(deferred_load_texture_path))
				{
					if(cached_dic[(int)deferred_load_texture_asset_type].ContainsKey(deferred_load_texture_path))
						cached_dic[(int)deferred_load_texture_asset_type].Remove(deferred_load_texture_path);
					deferred_load_texture_path = null;
				}
			}
		}
		//Memory watcher
		//in editor time destroy sprite will cause sharedMesh/sharedMaterial Destroy....(LOL)
		public virtual void OnDestroy()
		{
			// Only a mesh flagged HideAndDontSave is destroyed, and none while use_cached is set,
			// since cached quads are static and shared by every sprite.
			DiscardTexture();
			if(use_cached)
				return;

			MeshFilter mf = this.GetComponent<MeshFilter>();
			if(mf.sharedMesh != null && mf.sharedMesh.hideFlags == HideFlags.HideAndDontSave)
			{
				Mesh m = mf.sharedMesh;
				mf.sharedMesh = null;
				Mesh.DestroyImmediate(m);
			}
		}

		/// <summary>
		/// Pairs a horizontal and a vertical alignment; align_types uses it to list the nine cached
		/// quad shapes.
		/// </summary>
		public class AlignType
		{
			public MeshAlign h_align;
			public MeshAlignV v_align;
			public AlignType(MeshAlign h, MeshAlignV v)
			{
				h_align = h;
				v_align = v;
			}
		}

		public enum MeshAlign
		{
			Left,
			Right,
			Middle,
		}
		public enum MeshAlignV
		{
			Top,
			Bottom,
			Middle,
		}

		/// <summary>
		/// One cache per AssetType value, indexed by its integer value, so that value must be below
		/// 12. Entries stay until DiscardTexture removes their path.
		/// </summary>
		static Dictionary<string, Texture>[] cached_dic = new Dictionary<string, Texture>[12]{new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>(), new Dictionary<string, Texture>()};
		private bool deferred_load = false;
		private string deferred_load_texture_path;
		private AssetType deferred_load_texture_asset_type;
		private bool deferred_loading = false;

		/// <summary>
		/// An empty path is ignored. On a cache hit the texture is applied immediately. Otherwise
		/// the renderer is hidden and deferred_load set, and the last_pos offset forces a reclip so
		/// last_clip_state is current when LateUpdate checks visibility.
		/// </summary>
		public void SetTexture(string path, AssetType asset_type)
		{
			if(string.IsNullOrEmpty(path))
				return;

			deferred_load_texture_path = path;
			deferred_load_texture_asset_type = asset_type;

			PrepareComponents();
			
			Texture t;
			if(cached_dic[(int)asset_type].TryGetValue(path, out t))
			{
				ApplyTexture(t);
				return;
			}
			
			deferred_load = true;
			mr.enabled = false;

			if(tr != null)
			{
				tr.hasChanged = true;
				last_pos = tr.position + Vector3.one;
			}
		}
		/// <summary>
		/// The cache is checked again because the path may have been filled since SetTexture. The
		/// job is queued with the stored path fields, which LateUpdate also passes in.
		/// </summary>
		public void Start_DeferredLoad(string image_path, AssetType asset_type)
		{
			Texture t;
			if(cached_dic[(int)asset_type].TryGetValue(image_path, out t))
			{
				ApplyTexture(t);
				return;
			}

			MeshSprite_Loader.instance.AppendJob(this.gameObject, this, deferred_load_texture_path, deferred_load_texture_asset_type);
		}

		public void OnDeferredLoadComplete(string image_path, AssetType asset_type, Texture t)
		{
			// The texture is cached even if this sprite has since asked for another path; it is
			// applied only when path and type still match.
			if(! cached_dic[(int)asset_type].ContainsKey(image_path))
				cached_dic[(int)asset_type].Add(image_path, t);

			if(deferred_load_texture_path != image_path || deferred_load_texture_asset_type != asset_type)
				return;

			ApplyTexture(t);

			//need to redo shape set but clipping failed
			if(clipper != null)
				rebuild_sprite = true;
		}

		//	ref setup
		protected void PrepareComponents()
		{
			// Runs its lookups once; later calls return at once.
			if(prepared)
				return;

			prepared = true;

			if(tr == null)
				tr = transform;

			if(mf == null)
				mf = this.GetComponent<MeshFilter>();

			if(mr == null)
				mr = this.GetComponent<MeshRenderer>();
		}

		//set/create polygons
		protected void MakeSprite()
		{
			// Returning here leaves rebuild_sprite set, so LateUpdate retries every frame until
			// both shader and texture exist.
			if(shader == null)
				return;
			if(texture == null)
				return;
			
			rebuild_sprite = false;

			last_uv_pos = uv_pos;
			last_uv_size = uv_size;
			last_shader = shader;
			last_texture = texture;
			last_align = align;
			last_align_v = align_v;
			last_color = color;
			last_render_queue = render_queue;
			last_render_queue_offset = render_queue_offset;

			v_begin = new Vector2(0,0);
			v_end = new Vector2(0,0);
			// Example: Left/Top gives v_begin (0,0), v_end (1,1); Middle/Middle gives (-1,-1) to
			// (1,1).
			switch(align)
			{
				case MeshAlign.Left:
					v_begin.x = 0;//	v1		v2
					v_end.x = 1;//	v0		v3
					break;
				case MeshAlign.Middle:
					v_begin.x = -1;
					v_end.x = 1;
					break;
				case MeshAlign.Right:
					v_begin.x = -1;
					v_end.x = 0;
					break;
			}
			switch(align_v)
			{
			case MeshAlignV.Top:
				v_begin.y = 0;
				v_end.y = 1;
				break;
			case MeshAlignV.Middle:
				v_begin.y = -1;
				v_end.y = 1;
				break;
			case MeshAlignV.Bottom:
				v_begin.y = -1;
				v_end.y = 0;
				break;
			}
			
			if(uv_size.x == -1 && uv_size.y == -1)
			{
				uv_begin = new Vector2(0,0);
				uv_end = new Vector2(1,1);
			}
			else
			{
				// Example: uv_pos (0.25,0), uv_size (0.5,0.5) gives uv_begin (0.25,0.5) and uv_end
				// (0.75,1), the upper half of the texture in UV space.
				uv_begin = new Vector2(uv_pos.x, 1 - (uv_pos.y + uv_size.y));
				uv_end = new Vector2(uv_pos.x + uv_size.x, 1 - uv_pos.y);
			}
			
			v_begin_clipped = v_begin;
			v_end_clipped = v_end;
			
			uv_begin_clipped = uv_begin;
			uv_end_clipped = uv_end;
			
			//trigger clip compute
			last_pos = new Vector2(-1.111f, -1.12313f);
			// hasChanged is required too, since LateUpdate checks it before comparing positions.
			if(tr != null)
				tr.hasChanged = true;
			
			update_mesh_hint = UpdateMeshHint.Solid;
			update_mesh = true;
		}
		
		protected void ClipSprite()
		{
			// Starting from the unclipped rectangle each time keeps repeated clips from narrowing
			// it cumulatively.
			v_begin_clipped = v_begin;
			v_end_clipped = v_end;
			uv_begin_clipped = uv_begin;
			uv_end_clipped = uv_end;

			if(clipper == null)
			{
				ClipParentSprite();
				return;
			}

			ClipState ret = clipper.ClipRect(tr, ref v_begin_clipped, ref v_end_clipped, ref uv_begin_clipped, ref uv_end_clipped);

			// Invisible hides the renderer and skips the mesh update; the clipped rectangle is
			// left unused.
			if(ret == ClipState.Invisible)
			{
				mr.enabled = false;
				last_clip_state = ret;
				return;
			}
			else if(! deferred_load && ! deferred_loading)
				mr.enabled = true;
			
			//don't update unless state altered
			if(ret == ClipState.Full && last_clip_state == ClipState.Full)
			{
				ClipParentSprite ();
				return;
			}
			else if(ret == ClipState.Invisible && last_clip_state == ClipState.Invisible)
				return;			
			
			last_clip_state = ret;

			//other state
			if(ret == ClipState.Partial)
			{
				// Partial needs per-instance vertices. If the parent clip has hidden the sprite,
				// the mesh update is skipped.
				update_mesh_hint = UpdateMeshHint.Clipped;
				ClipParentSprite();
				if(clipper_parent != null)
					if(last_clip_state_parent == ClipState.Invisible)
						return;
			}
			else
				update_mesh_hint = UpdateMeshHint.Solid;
			
			update_mesh = true;
		}

		/// <summary>
		/// Narrows the already clipped rectangle further. A Partial result from the parent forces
		/// the Clipped hint; otherwise Solid is chosen only when the own clip was not Partial.
		/// </summary>
		public void ClipParentSprite()
		{
			if(clipper_parent != null)
			{
				ClipState ret = clipper_parent.ClipRect(tr, ref v_begin_clipped, ref v_end_clipped, ref uv_begin_clipped, ref uv_end_clipped);
				if(ret == ClipState.Invisible)
				{
					mr.enabled = false;
					last_clip_state_parent = ret;
					return;
				}
				else if(! deferred_load && ! deferred_loading)
					mr.enabled = true;
			
				if(ret == ClipState.Full && last_clip_state_parent == ClipState.Full)
					return;

				last_clip_state_parent = ret;

				if(ret == ClipState.Partial)
					update_mesh_hint = UpdateMeshHint.Clipped;
				else if(last_clip_state != ClipState.Partial)
					update_mesh_hint = UpdateMeshHint.Solid;
				update_mesh = true;
			}
		}

		//------------------------mesh cache----------------
		//draw as MakeSprite()
		private enum UpdateMeshHint
		{
			Solid,
			Clipped,
		}

		private UpdateMeshHint update_mesh_hint;

		/// <summary>
		/// Rows by vertical and columns by horizontal alignment; for example Right (1) with Bottom
		/// (1) gives 4. The range 0..8 matches the nine cached meshes.
		/// </summary>
		private int AlignIndex(MeshAlign h, MeshAlignV v)
		{
			return (int)v * 3 + (int)h;
		}

		/// <summary>
		/// Builds nine quads, one per alignment, each with full-texture UVs and white vertex
		/// colors, into the static array that every MeshSprite shares. Left uses the same other
		/// triangle order as UpdateMesh.
		/// </summary>
		protected void MakeCachedMeshs()
		{
			cached_meshes = new Mesh[9];

			Vector2[] uvs = new Vector2[4]; //uv_begin is align[0]
			Color32[] colors = new Color32[4];

			uvs[0] = new Vector2(0,1);
			uvs[1] = new Vector2(0,0);
			uvs[2] = new Vector2(1,1);
			uvs[3] = new Vector2(1,0);

			colors[0] = Color.white;
			colors[1] = Color.white;
			colors[2] = Color.white;
			colors[3] = Color.white;

			int[] triangles1 = new int[6]{3,2,0,1,3,0};
			int[] triangles2 = new int[6]{0,2,3,0,3,1};

			foreach(AlignType a in align_types)
			{
				Vector3 p_begin = Vector3.zero;
				Vector3 p_end = Vector3.zero;

				switch(a.h_align)
				{
				case MeshAlign.Left:
					p_begin.x = 0;//	v1		v2
					p_end.x = 1;//	v0		v3
					break;
				case MeshAlign.Middle:
					p_begin.x = -1;
					p_end.x = 1;
					break;
				case MeshAlign.Right:
					p_begin.x = -1;
					p_end.x = 0;
					break;
				}
				switch(a.v_align)
				{
				case MeshAlignV.Top:
					p_begin.y = 0;
					p_end.y = 1;
					break;
				case MeshAlignV.Middle:
					p_begin.y = -1;
					p_end.y = 1;
					break;
				case MeshAlignV.Bottom:
					p_begin.y = -1;
					p_end.y = 0;
					break;
				}

				Vector3[] vs = new Vector3[4];
				vs[0] = new Vector3(p_begin.x, p_end.y, 0);
				vs[1] = new Vector3(p_begin.x, p_begin.y, 0);
				vs[2] = new Vector3(p_end.x, p_end.y, 0);
				vs[3] = new Vector3(p_end.x, p_begin.y, 0);

				Mesh m = new Mesh();
				m.vertices = vs;
				m.uv = uvs;
				m.colors32 = colors;
				m.hideFlags = HideFlags.HideAndDontSave;

				if(a.h_align == MeshAlign.Left)
					m.triangles = triangles1;
				else
					m.triangles = triangles2;

				m.name = "meshsprite_cached";
				cached_meshes[AlignIndex(a.h_align, a.v_align)] = m;
			}
		}

		protected void UpdateMesh()
		{
			// The flag is cleared before the checks, so an update with no shader or texture is
			// dropped until something sets the flag again.
			update_mesh = false;
			
			if(shader == null)
				return;
			if(texture == null)
				return;

			if(update_mesh_hint == UpdateMeshHint.Solid)
			{
				// The shared quad is used only in play mode, outside repeat mode, with plain white
				// color and an unclipped Solid hint.
				if(Application.isPlaying)
				if(! repeat_mode)
				if(color == white_color)
				{
					if(cached_meshes == null)
						MakeCachedMeshs();

					Mesh cm = cached_meshes[AlignIndex(align, align_v)];

					//release mesh that in-use
					if(cm != mf.sharedMesh)
					{
						if(mf.sharedMesh != null)
						if(mf.sharedMesh.hideFlags == HideFlags.HideAndDontSave)
						{
							Mesh m = mf.sharedMesh;
							mf.sharedMesh = null;
							Mesh.DestroyImmediate(m);
						}

						mf.sharedMesh = cm;
					}

					use_cached = true;
					HandleMaterial();
					return;
				}
			}

			// Vertices go v0 top-left, v1 bottom-left, v2 top-right, v3 bottom-right of the
			// clipped rectangle, and UVs follow the same corners.
			Vector3[] 	vertices 	= new Vector3[4];
			Vector2[] 	uvs			= new Vector2[4];//uv_begin is align[0]
			Color32[]	colors		= new Color32[4];
			int[]		triangles	= new int[6];

			vertices[0] = new Vector3(v_begin_clipped.x, v_end_clipped.y, 0);//v0
			vertices[1] = new Vector3(v_begin_clipped.x, v_begin_clipped.y, 0);//v1
			vertices[2] = new Vector3(v_end_clipped.x, v_end_clipped.y, 0);//v2
			vertices[3] = new Vector3(v_end_clipped.x, v_begin_clipped.y, 0);//v3
			
			colors[0] = color;
			colors[1] = color;
			colors[2] = color;
			colors[3] = color;
			
			//x -> u(0~1)  y -> v(0~1)
			uvs[0] = new Vector2(uv_begin_clipped.x, uv_end_clipped.y);
			uvs[1] = new Vector2(uv_begin_clipped.x, uv_begin_clipped.y);
			uvs[2] = new Vector2(uv_end_clipped.x, uv_end_clipped.y);
			uvs[3] = new Vector2(uv_end_clipped.x, uv_begin_clipped.y);
			
			if(align == MeshAlign.Left)
			{
				triangles[0] = 3;//v3
				triangles[1] = 2;//v2
				triangles[2] = 0;//v0
				triangles[3] = 1;//v1
				triangles[4] = 3;//v3
				triangles[5] = 0;//v0
			}
			else
			{
				triangles[0] = 0;//v0
				triangles[1] = 2;//v2
				triangles[2] = 3;//v3
				triangles[3] = 0;//v0
				triangles[4] = 3;//v3
				triangles[5] = 1;//v1
			}
			
			Mesh mesh;
			// In play mode an existing mesh is rewritten in place; in edit mode a new mesh is
			// created on every update.
			if(Application.isPlaying)
			{
				if(mf.mesh == null)
				{
					//remember dispose when terminate/sprite not used any more
					mesh = new Mesh();
					mf.sharedMesh = mesh;
				}
				else
					mesh = mf.mesh;
			}
			else
			{
				mesh = new Mesh();
				mf.mesh = mesh;
			}
			
			mesh.MarkDynamic();
			mesh.Clear(true);
			
			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.colors32 = colors;
			mesh.triangles = triangles;
			mesh.hideFlags = HideFlags.HideAndDontSave;
			
			RenderBase.MarkGarbageCollect();
			use_cached = false;

			HandleMaterial();
		}

		/// <summary>
		/// The material is renewed on every mesh update, and while fading is on a fresh fade copy
		/// replaces it. The renderer is shown only when no load is pending and, with a clipper set,
		/// the last clip was not Invisible.
		/// </summary>
		void HandleMaterial()
		{
			bool ok = MatManager.RenewMaterial(mr, shader, texture, (int)render_queue + render_queue_offset);
			mr.sharedMaterial.color = color;

			if (alpha_fading) 
			{
				CreateAlphaFadingMaterial();
			}
			
			if(! deferred_load && ! deferred_loading)
			if(clipper != null)
			{
				if(last_clip_state != ClipState.Invisible)
					mr.enabled = true;
			}
			else
				mr.enabled = true;
		}
		
		public override void SetClipper(Clipper c)
		{
			clipper = c;
		}

		public ClipState GetLastClipState()
		{
			return last_clip_state;
		}

		public override void SetParentClipper(Clipper c)
		{
			clipper_parent = c;
		}

		public override void MoveRenderQueueOffset(int delta)
		{
			render_queue_offset += delta;
			rebuild_sprite = true;
		}

		/// <summary>
		/// Copies the current shared material and keeps its render queue. The shader becomes a
		/// grayscale-aware variant when the source is the grayscale shader, otherwise a
		/// material-color shader. Any previous fade copy is destroyed first, so at most one exists.
		/// Returns null without a renderer or material.
		/// </summary>
		public override Material CreateAlphaFadingMaterial ()
		{
			if (mr != null) 
			{
				if (mr.sharedMaterial != null) 
				{
					if (alpha_fade_material != null) 
					{
						Destroy (alpha_fade_material);
						alpha_fade_material = null;
					}

					Material m = new Material (mr.sharedMaterial);
					if (m.shader == Shader.Find ("DSCommon/UI/Grayscale")) {
						m.shader = Shader.Find ("DSCommon/UI/Grayscale-MColor");
					} else {
						m.shader = Shader.Find ("DSCommon/UI/MaterialColor");
					}
					m.renderQueue = mr.sharedMaterial.renderQueue;
					m.color = alpha_fading_color;
					m.hideFlags = HideFlags.HideAndDontSave;
					
					mr.sharedMaterial = m;
					alpha_fade_material = m;
					return m;
				}
			}
			return null;
		}

		public override void StartAlphaFading(Color start_color)
		{
			alpha_fading = true;
			alpha_fading_color = start_color;

			Material m = CreateAlphaFadingMaterial ();
		}

		public override void EndAlphaFading ()
		{
			alpha_fading = false;

			if (alpha_fade_material != null) 
			{
				Destroy(alpha_fade_material);
				alpha_fade_material = null;
			}

			if (mr != null) 
			{
				// Swaps the fade copy for a material from MatManager built from the same shader,
				// texture and queue.
				if(shader != null)
					mr.sharedMaterial = MatManager.Find_n_Create(shader, texture, (int)render_queue + render_queue_offset);
			}
		}

		/// <summary>
		/// While fading is on, the shared material is the fade copy, so this tints only this
		/// sprite.
		/// </summary>
		public override void SetAlphaFading (Color c)
		{
			if (mr != null) 
			{
				if (mr.sharedMaterial != null)
				{
					mr.sharedMaterial.color = c;
					alpha_fading_color = c;
				}
			}
		}

		static private Mesh[] cached_meshes;
		/// <summary>
		/// Lists every combination of the three horizontal and three vertical alignments, one per
		/// cached mesh slot.
		/// </summary>
		static private AlignType[] align_types = new AlignType[]{
			new AlignType(MeshAlign.Left, MeshAlignV.Top),
			new AlignType(MeshAlign.Right, MeshAlignV.Top),
			new AlignType(MeshAlign.Middle, MeshAlignV.Top),
			
			new AlignType(MeshAlign.Left, MeshAlignV.Bottom),
			new AlignType(MeshAlign.Right, MeshAlignV.Bottom),
			new AlignType(MeshAlign.Middle, MeshAlignV.Bottom),
			
			new AlignType(MeshAlign.Left, MeshAlignV.Middle),
			new AlignType(MeshAlign.Right, MeshAlignV.Middle),
			new AlignType(MeshAlign.Middle, MeshAlignV.Middle),
		};

		public static Color white_color = Color.white;
		/// <summary>
		/// Example: count 3 sets uv_size to (3,1) and x scale to three times the original, so the
		/// quad widens while the texture spans three repeats. Calls MakeSprite at once rather than
		/// waiting for LateUpdate.
		/// </summary>
		public void SetRepeatCount(int count)
		{
			this.SetUVSize (count, 1);
			Vector3 vScale = new Vector3(ori_scale.x*count, this.transform.localScale.y, this.transform.localScale.z);
			gameObject.transform.localScale = vScale;
			MakeSprite ();
			repeat_mode = true;
		}

		/// <summary>
		/// True while the MeshFilter holds a shared cached quad, which OnDestroy must not destroy.
		/// </summary>
		bool use_cached = false;

		bool alpha_fading = false;
		Material alpha_fade_material;
		Color alpha_fading_color = Color.white;
	}
}
