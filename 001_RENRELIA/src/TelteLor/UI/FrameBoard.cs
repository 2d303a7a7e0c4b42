/*
 * Builds and keeps up to date a flat nine-slice panel mesh. The panel is a rectangle of `size`
 * with border patches `corner` wide, and the centre patch is left out when `frame_only` is set.
 * LateUpdate caches components, CheckUpdateMesh decides whether anything changed, and UpdateMesh
 * clamps the inputs, snapshots them into the last_* fields and builds the mesh. It builds a plain
 * 16-vertex grid, or one clipped quad per patch when a Clipper is set. Materials come from
 * MatManager's cache, and the alpha-fading methods swap in a private copy of that material. The
 * total_* rectangle from the last build is reused to judge later clip changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TelteLor.UI {
	[RequireComponent (typeof(MeshFilter))]
	[ExecuteInEditMode]
	[RequireComponent (typeof(MeshRenderer))]
	public class FrameBoard : RenderBase {

		/// <summary>
		/// Used both as a local-space size and as a UV fraction of the texture, so one value sets
		/// how wide the border looks and how much of the texture it takes; UpdateMesh caps each
		/// axis at 0.5.
		/// </summary>
		public Vector2 corner=new Vector2(0.2f,0.2f);
		public Vector2 size=Vector2.one;
		public Color32 color=Color.white;
		/// <summary>
		/// When true the centre patch is not built, leaving eight border patches.
		/// </summary>
		public bool frame_only=true;
		public QueueTag render_queue=QueueTag.Transparent;
		/// <summary>
		/// Added to render_queue's integer value to give the material's render queue.
		/// </summary>
		public int render_queue_offset=0;
		bool update_mesh=true;
		public Shader shader;
		public Texture texture;
		[HideInInspector]
		public ClipState last_clip_state=ClipState.Invisible;
		/// <summary>
		/// False when the last clipped build found at least one patch fully clipped away.
		/// </summary>
		bool is_total_visible;

		public enum HAlign { Left, Right, Center }
		public enum VAlign { Top, Bottom, Center }
		public HAlign align_h;
		public VAlign align_v;


		/// <summary>
		/// Snapshot of the inputs at the last build; only edit mode compares these against the
		/// current fields.
		/// </summary>
		Shader last_shader;
		Texture last_texture;
		Vector2 last_corner;
		Vector2 last_size;
		Vector3 last_pos;
		Color last_color;
		bool last_frame_only;
		QueueTag last_render_queue;
		int last_render_queue_offset;
		HAlign last_align_h;
		VAlign last_align_v;

		bool component_prepare;
		Transform tr;
		MeshFilter mf;
		MeshRenderer mr;


		public Clipper clipper;
		public Clipper clipper_parent;


		// resulting position of this mesh
		Vector2 total_begin;
		Vector2 total_end;
		Vector2 total_uv_begin;
		Vector2 total_uv_end;

		/// <summary>
		/// Scratch copies handed to ClipRect so the total_* values stay untouched.
		/// </summary>
		Vector2 clipped_begin;
		Vector2 clipped_end;
		Vector2 clipped_uv_begin;
		Vector2 clipped_uv_end;

		/// <summary>
		/// While true, every rebuild replaces the cached material with a fade copy.
		/// </summary>
		bool alpha_fading=false;
		Color alpha_fading_color=Color.white;
		Material alpha_fade_material=null;

		void Start () {

		}

		public void SetShader(Shader s) {
			if (shader==s) {
				return;
			}
			shader=s;
			update_mesh=true;
		}

		/// <summary>
		/// Unlike SetShader this flags a rebuild even for the same texture.
		/// </summary>
		public void SetTexture(Texture tex) {
			texture=tex;
			update_mesh=true;
			if (tr!=null) {
				// Offsetting last_pos from the current position makes the next play-mode position
				// check see a move and re-run the clip test.
				last_pos=tr.position+Vector3.one;
			}
		}

		/// <summary>
		/// The new size is clamped in UpdateMesh, not here.
		/// </summary>
		public void SetSize(Vector2 s) {
			size=s;
			update_mesh=true;
		}

		/// <summary>
		/// Runs after every Update, so a size set in Update, as the text-label resizer does, is
		/// built in the same frame.
		/// </summary>
		void LateUpdate () {
			PrepareComponents();
			CheckUpdateMesh();
			if (update_mesh) {
				UpdateMesh();
			}
		}

		/// <summary>
		/// Caches the transform and mesh components once; component_prepare stops later lookups
		/// even if one came back null.
		/// </summary>
		void PrepareComponents () {
			if (component_prepare) {
				return;
			}
			component_prepare=true;
			if (tr==null) {
				tr=transform;
			}
			if (mf==null) {
				mf=gameObject.GetComponent<MeshFilter>();
			}
			if (mr==null) {
				mr=gameObject.GetComponent<MeshRenderer>();
			}
		}

		/// <summary>
		/// Nothing is flagged without both shader and texture. In play mode public field edits are
		/// not compared at all: besides the initial build, only the setters, MoveRenderQueueOffset
		/// and clip-state changes on movement raise update_mesh, and movement is checked only when
		/// a clipper is set. In edit mode any difference from the snapshot forces a rebuild.
		/// </summary>
		void CheckUpdateMesh () {
			if (shader==null || texture==null) {
				return;
			}
			if (Application.isPlaying==true) {
				if (clipper!=null) {
					// Movement is tracked on the clipper's anchor local position if it has one,
					// otherwise on this transform's world position.
					if (clipper.update_anchor!=null) {
						// While a rebuild is already pending the anchor check is skipped and
						// last_pos kept, so the move is seen again on a later frame.
						if (last_pos!=clipper.update_anchor.localPosition && update_mesh==false) {
							if (Check_TotalClipStateChange()==true) {
								update_mesh=true;
							}
							last_pos=clipper.update_anchor.localPosition;
						}
					}
					else {
						if (tr.position!=last_pos) {
							if (Check_TotalClipStateChange()==true) {
								update_mesh=true;
							}
							last_pos=tr.position;
						}
					}
				}
			}
			else {
				if (last_shader==shader && last_texture==texture && last_corner==corner && last_size==size && last_color==(Color)color && last_frame_only==frame_only && last_render_queue==render_queue && last_render_queue_offset==render_queue_offset && last_align_h==align_h && last_align_v==align_v) {
					if (clipper!=null) {
						if (clipper.update_anchor!=null) {
							if (last_pos!=clipper.update_anchor.localPosition) {
								update_mesh=true;
								last_pos=clipper.update_anchor.localPosition;
							}
						}
						else {
							if (tr.position!=last_pos) {
								update_mesh=true;
								last_pos=tr.position;
							}
						}
					}
				}
				else {
					update_mesh=true;
				}
			}
		}

		/// <summary>
		/// update_mesh is cleared first, so a missing shader or texture also drops the pending
		/// request.
		/// </summary>
		void UpdateMesh () {
			update_mesh=false;
			if (shader==null || texture==null) {
				return;
			}
			// Capping the corner at 0.5 keeps its use as a UV fraction inside the texture, and
			// growing size to twice the corner stops the middle patches from inverting; e.g.
			// corner.x 0.2 with size.x 0.3 makes size.x 0.4. The clamps write back into the public
			// fields.
			if (corner.x>0.5f) {
				corner.x=0.5f;
			}
			if (corner.y>0.5f) {
				corner.y=0.5f;
			}
			if (size.x<corner.x*2) {
				size.x=corner.x*2;
			}
			if (size.y<corner.y*2) {
				size.y=corner.y*2;
			}

			// Taken after clamping, so edit mode sees no difference on the next frame.
			last_shader=shader;
			last_texture=texture;
			last_corner=corner;
			last_size=size;
			last_color=color;
			last_frame_only=frame_only;
			last_render_queue=render_queue;
			last_render_queue_offset=render_queue_offset;
			last_align_h=align_h;
			last_align_v=align_v;

			if (clipper==null) {
				MakeMesh_NoClipper();
			}
			else {
				MakeMesh();
			}
		}

		/// <summary>
		/// Clips the whole rectangle of the last build and returns whether to rebuild. Intact twice
		/// rebuilds only if the last build had a patch cut away; Invisible twice never does; any
		/// other pairing stores the new state and rebuilds. The total_* values are all zero before
		/// the first build.
		/// </summary>
		bool Check_TotalClipStateChange () {
			clipped_begin=total_begin;
			clipped_end=total_end;
			clipped_uv_begin=total_uv_begin;
			clipped_uv_end=total_uv_end;
			ClipState r=clipper.ClipRect(tr, ref clipped_begin, ref clipped_end, ref clipped_uv_begin, ref clipped_uv_end);
			if (r==ClipState.Intact && last_clip_state==ClipState.Intact) {
				if (is_total_visible==true) {
					return false;
				}
				else {
					return true;
				}
			}
			if (r==ClipState.Invisible && last_clip_state==ClipState.Invisible) {
				return false;
			}
			else {
				last_clip_state=r;
				return true;
			}
		}

		/// <summary>
		/// Builds one quad per patch, each passed through clipper.ClipRect, which may shrink its
		/// corners and UVs or report it Invisible.
		/// </summary>
		void MakeMesh () {
			ClipState r;
			var vertices_list=new List<Vector3>();
			var uvs_list=new List<Vector2>();
			var triangles_list=new List<int>();
			var colors_list=new List<Color32>();
			// v and w hold each patch's lower-left and upper-right corner, u and x its UV corners.
			// Index 8 is the centre patch, so looping to 8 instead of 9 drops only that patch for
			// frame_only.
			var v=new Vector2[9];
			var w=new Vector2[9];
			var u=new Vector2[9];
			var x=new Vector2[9];
			v[0]=new Vector2(0, 0);
			v[1]=new Vector2(corner.x, 0);
			v[2]=new Vector2(size.x-corner.x, 0);
			v[3]=new Vector2(0, corner.y);
			v[8]=new Vector2(corner.x, corner.y);
			v[5]=new Vector2(size.x-corner.x, corner.y);
			v[6]=new Vector2(0, size.y-corner.y);
			v[7]=new Vector2(corner.x, size.y-corner.y);
			v[4]=new Vector2(size.x-corner.x, size.y-corner.y);
			w[0]=new Vector2(corner.x, corner.y);
			w[1]=new Vector2(size.x-corner.x, corner.y);
			w[2]=new Vector2(size.x, corner.y);
			w[3]=new Vector2(corner.x, size.y-corner.y);
			w[8]=new Vector2(size.x-corner.x, size.y-corner.y);
			w[5]=new Vector2(size.x, size.y-corner.y);
			w[6]=new Vector2(corner.x, size.y);
			w[7]=new Vector2(size.x-corner.x, size.y);
			w[4]=new Vector2(size.x, size.y);
			u[0]=new Vector2(0, 0);
			u[1]=new Vector2(corner.x, 0);
			u[2]=new Vector2(1-corner.x, 0);
			u[3]=new Vector2(0, corner.y);
			u[8]=new Vector2(corner.x, corner.y);
			u[5]=new Vector2(1-corner.x, corner.y);
			u[6]=new Vector2(0, 1-corner.y);
			u[7]=new Vector2(corner.x, 1-corner.y);
			u[4]=new Vector2(1-corner.x, 1-corner.y);
			x[0]=new Vector2(corner.x, corner.y);
			x[1]=new Vector2(1-corner.x, corner.y);
			x[2]=new Vector2(1, corner.y);
			x[3]=new Vector2(corner.x, 1-corner.y);
			x[8]=new Vector2(1-corner.x, 1-corner.y);
			x[5]=new Vector2(1, 1-corner.y);
			x[6]=new Vector2(corner.x, 1);
			x[7]=new Vector2(1-corner.x, 1);
			x[4]=new Vector2(1, 1);
			total_begin=Vector2.zero;
			total_end=size;
			total_uv_begin=Vector2.zero;
			total_uv_end=Vector2.one;

			// Left and Bottom keep the origin at the lower-left; Right and Top shift by the whole
			// size, Center by half. For size (2,1) with both Center the offset is (-1,-0.5) and
			// the rectangle spans (-1,-0.5) to (1,0.5).
			var pivot_offset=Vector2.zero;
			switch (align_h) {
			case HAlign.Right:
				pivot_offset.x=-size.x;
				break;
			case HAlign.Center:
				pivot_offset.x=-size.x/2;
				break;
			}
			switch (align_v) {
			case VAlign.Top:
				pivot_offset.y=-size.y;
				break;
			case VAlign.Center:
				pivot_offset.y=-size.y/2;
				break;
			}

			total_begin+=pivot_offset;
			total_end+=pivot_offset;

			int i=0;
			int n=(frame_only==true) ? 8 : 9;
			is_total_visible=true;
			// This pass only sets is_total_visible, stopping at the first fully clipped patch; the
			// next pass clips again to build the quads.
			for (int ii=0; ii<n; ++ii) {
				var pp1=v[ii]+pivot_offset;
				var pp2=w[ii]+pivot_offset;
				var uv1=u[ii];
				var uv2=x[ii];
				r=clipper.ClipRect(tr, ref pp1, ref pp2, ref uv1, ref uv2);
				if (r==ClipState.Invisible) {
					is_total_visible=false;
					break;
				}
			}
			for (int ii=0; ii<n; ++ii) {
				var pp1=v[ii]+pivot_offset;
				var pp2=w[ii]+pivot_offset;
				var uv1=u[ii];
				var uv2=x[ii];
				r=clipper.ClipRect(tr, ref pp1, ref pp2, ref uv1, ref uv2);
				if (r!=ClipState.Invisible) {
					i=vertices_list.Count;
					// Corners are top-left, bottom-left, top-right, bottom-right from i, with
					// triangles (i, i+3, i+1) and (i, i+2, i+3).
					vertices_list.Add( new Vector3(pp1.x, pp2.y, 0));
					vertices_list.Add( new Vector3(pp1.x, pp1.y, 0));
					vertices_list.Add( new Vector3(pp2.x, pp2.y, 0));
					vertices_list.Add( new Vector3(pp2.x, pp1.y, 0));
					uvs_list.Add( new Vector2(uv1.x, uv2.y));
					uvs_list.Add( new Vector2(uv1.x, uv1.y));
					uvs_list.Add( new Vector2(uv2.x, uv2.y));
					uvs_list.Add( new Vector2(uv2.x, uv1.y));
					colors_list.Add(color);
					colors_list.Add(color);
					colors_list.Add(color);
					colors_list.Add(color);
					triangles_list.Add(i);
					triangles_list.Add(i+3);
					triangles_list.Add(i+1);
					triangles_list.Add(i);
					triangles_list.Add(i+2);
					triangles_list.Add(i+3);
				}
			}
			// With every patch clipped away the renderer is hidden and the existing mesh and
			// material are left as they were.
			if (vertices_list.Count<=0) {
				mr.enabled=false;
				return;
			}
			mr.enabled=true;

			Mesh m;
			// Play mode reuses the filter's mesh; edit mode assigns a fresh mesh on every build.
			if (Application.isPlaying==true) {
				if (mf.mesh==null) {
					m=new Mesh();
					mf.mesh=m;
				}
				else {
					m=mf.mesh;
				}
			}
			else {
				m=new Mesh();
				mf.mesh=m;
			}

			m.MarkDynamic();
			m.Clear(true);
			m.vertices=vertices_list.ToArray();
			m.uv=uvs_list.ToArray();
			m.triangles=triangles_list.ToArray();
			m.colors32=colors_list.ToArray();
			// This flag marks the mesh as built here, which OnDestroy checks before destroying it.
			m.hideFlags=HideFlags.HideAndDontSave;
			MarkGarbageCollect();
			// The renderer keeps its material when shader, texture and queue already match,
			// otherwise gets the cached one; the color is then written on that material, which
			// other users of the same cache entry share.
			bool rr=MatManager.RenewMaterial(mr, shader, texture, (int)render_queue+render_queue_offset);
			mr.sharedMaterial.color=color;
			// Re-applied after the material swap so a fade in progress survives the rebuild.
			if (alpha_fading==true) {
				CreateAlphaFadingMaterial();
			}
		}

		/// <summary>
		/// Builds a 4x4 vertex grid, row by row from the top (y = size.y) down, each row running
		/// from x = size.x to x = 0, with quads between them. The triangle array holds 48 indices
		/// for eight patches or 54 for nine.
		/// </summary>
		void MakeMesh_NoClipper () {
			var vertices_list=new Vector3[16];
			var uvs_list=new Vector2[16];
			var colors_list=new Color32[16];
			int[] triangles_list;
			if (frame_only==true) {
				triangles_list=new int[3*2*8];
			}
			else {
				triangles_list=new int[3*2*3*3];
			}
			// vertex
			vertices_list[0]=new Vector3( size.x       , size.y       , 0);
			vertices_list[1]=new Vector3( size.x-corner.x, size.y       , 0);
			vertices_list[2]=new Vector3( corner.x     , size.y       , 0);
			vertices_list[3]=new Vector3( 0            , size.y       , 0);
			vertices_list[4]=new Vector3( size.x       , size.y-corner.y, 0);
			vertices_list[5]=new Vector3( size.x-corner.x, size.y-corner.y, 0);
			vertices_list[6]=new Vector3( corner.x     , size.y-corner.y, 0);
			vertices_list[7]=new Vector3( 0            , size.y-corner.y, 0);
			vertices_list[8]=new Vector3( size.x       , corner.y     , 0);
			vertices_list[9]=new Vector3( size.x-corner.x, corner.y     , 0);
			vertices_list[10]=new Vector3( corner.x     , corner.y     , 0);
			vertices_list[11]=new Vector3( 0            , corner.y     , 0);
			vertices_list[12]=new Vector3( size.x       , 0            , 0);
			vertices_list[13]=new Vector3( size.x-corner.x, 0            , 0);
			vertices_list[14]=new Vector3( corner.x     , 0            , 0);
			vertices_list[15]=new Vector3( 0            , 0            , 0);
			// uv
			uvs_list[0]=new Vector2( 1, 0);
			uvs_list[1]=new Vector2( 1-corner.x, 0);
			uvs_list[2]=new Vector2( corner.x, 0);
			uvs_list[3]=new Vector2( 0, 0);
			uvs_list[4]=new Vector2( 1, corner.y);
			uvs_list[5]=new Vector2( 1-corner.x, corner.y);
			uvs_list[6]=new Vector2( corner.x, corner.y);
			uvs_list[7]=new Vector2( 0, corner.y);
			uvs_list[8]=new Vector2( 1, 1-corner.y);
			uvs_list[9]=new Vector2( 1-corner.x, 1-corner.y);
			uvs_list[10]=new Vector2( corner.x, 1-corner.y);
			uvs_list[11]=new Vector2( 0, 1-corner.y);
			uvs_list[12]=new Vector2( 1, 1);
			uvs_list[13]=new Vector2( 1-corner.x, 1);
			uvs_list[14]=new Vector2( corner.x, 1);
			uvs_list[15]=new Vector2( 0, 1);

			total_begin=Vector2.zero;
			total_end=size;
			total_uv_begin=Vector2.zero;
			total_uv_end=Vector2.one;

			Vector2 pivot_offset=Vector2.zero;
			switch (align_h) {
			case HAlign.Right:
				pivot_offset.x=-size.x;
				break;
			case HAlign.Center:
				pivot_offset.x=-size.x/2;
				break;
			}
			switch (align_v) {
			case VAlign.Top:
				pivot_offset.y=-size.y;
				break;
			case VAlign.Center:
				pivot_offset.y=-size.y/2;
				break;
			}

			total_begin+=pivot_offset;
			total_end+=pivot_offset;

			// pivot
			for (int ii=0; ii<16; ++ii) {
				vertices_list[ii].x+=pivot_offset.x;
				vertices_list[ii].y+=pivot_offset.y;
				// UVs are written with v growing downward, then flipped so the top row samples v =
				// 1.
				uvs_list[ii].y=1-uvs_list[ii].y;
				colors_list[ii]=color;
			}


			// Each pass fills 18 indices for one band between grid rows ff/4 and ff/4+1: right
			// quad, left quad, then middle quad. flip orders the bands top, bottom, middle, so the
			// centre quad is the final six indices and is the only one skipped when frame_only
			// shrinks the array to 48.
			int[] flip=new int[]{0,2,1};
			for (int f=0; f<3; ++f) {
				int ff=flip[f]*4;
				triangles_list[f*18+0]=ff+5;
				triangles_list[f*18+1]=ff+0;
				triangles_list[f*18+2]=ff+4;
				triangles_list[f*18+3]=ff+5;
				triangles_list[f*18+4]=ff+1;
				triangles_list[f*18+5]=ff+0;
				triangles_list[f*18+6]=ff+7;
				triangles_list[f*18+7]=ff+2;
				triangles_list[f*18+8]=ff+6;
				triangles_list[f*18+9]=ff+7;
				triangles_list[f*18+10]=ff+3;
				triangles_list[f*18+11]=ff+2;
				if (frame_only==false || (frame_only==true && f<2)) {
					triangles_list[f*18+12]=ff+6;
					triangles_list[f*18+13]=ff+1;
					triangles_list[f*18+14]=ff+5;
					triangles_list[f*18+15]=ff+6;
					triangles_list[f*18+16]=ff+2;
					triangles_list[f*18+17]=ff+1;
				}
			}

			Mesh m;
			if (Application.isPlaying==true) {
				if (mf.mesh==null) {
					m=new Mesh();
					mf.mesh=m;
				}
				else {
					m=mf.mesh;
				}
			}
			else {
				m=new Mesh();
				mf.mesh=m;
			}
			m.MarkDynamic();
			m.Clear(true);
			m.vertices=vertices_list;
			m.colors32=colors_list;
			m.uv=uvs_list;
			m.triangles=triangles_list;
			m.hideFlags=HideFlags.HideAndDontSave;
			// Takes the cached material directly, without RenewMaterial's equality check.
			mr.sharedMaterial=MatManager.Find_n_Create(shader, texture, (int)render_queue+render_queue_offset);
			mr.sharedMaterial.color=color;
			if (alpha_fading==true) {
				CreateAlphaFadingMaterial();
			}

		}

		/// <summary>
		/// Rectangle of the last build in local space, pivot offset included; zero before the first
		/// build.
		/// </summary>
		public Vector2 GetTotalBegin () {
			return total_begin;
		}

		public Vector2 GetTotalEnd () {
			return total_end;
		}

		/// <summary>
		/// Returns zero until LateUpdate has cached the transform.
		/// </summary>
		public Vector3 GetTotalBegin_World () {
			if (tr==null) {
				return Vector3.zero;
			}
			return tr.TransformPoint(new Vector3(total_begin.x, total_begin.y, 0));
		}

		public Vector3 GetTotalEnd_World () {
			if (tr==null) {
				return Vector3.zero;
			}
			return tr.TransformPoint(new Vector3(total_end.x, total_end.y, 0));
		}


		public override void SetClipper (Clipper c) {
			clipper=c;
		}

		public override void SetParentClipper (Clipper c) {
			clipper_parent=c;
		}

		/// <summary>
		/// Replaces the renderer's material with a copy using the named fade shader, the same queue
		/// and alpha_fading_color, destroying any previous fade copy first. Returns null and
		/// changes nothing when there is no renderer or material yet.
		/// </summary>
		public override Material CreateAlphaFadingMaterial () {
			if (mr!=null) {
				if (mr.sharedMaterial!=null) {
					if (alpha_fade_material!=null) {
						GameObject.Destroy(alpha_fade_material);
						alpha_fade_material=null;
					}
					Material m=new Material(mr.sharedMaterial);
					m.shader=Shader.Find("DraleZa/UI/MaterialColor");
					m.renderQueue=mr.sharedMaterial.renderQueue;
					m.color=alpha_fading_color;
					m.hideFlags=HideFlags.HideAndDontSave;
					mr.sharedMaterial=m;
					alpha_fade_material=m;
					return m;
				}
			}
			return null;
		}

		/// <summary>
		/// With no material yet, the flag alone makes the next rebuild apply the fade.
		/// </summary>
		public override void StartAlphaFading (Color start_color) {
			alpha_fading=true;
			alpha_fading_color=start_color;
			CreateAlphaFadingMaterial();
		}

		/// <summary>
		/// When a shader is set, restores the cached material for the current shader, texture and
		/// queue.
		/// </summary>
		public override void EndAlphaFading () {
			alpha_fading=false;
			if (alpha_fade_material!=null) {
				GameObject.Destroy(alpha_fade_material);
				alpha_fade_material=null;
			}
			if (mr!=null) {
				if (shader!=null) {
					mr.sharedMaterial=MatManager.Find_n_Create(shader, texture, (int)render_queue+render_queue_offset);
				}
			}
		}

		/// <summary>
		/// Writes to whatever the renderer holds: the private copy during a fade, the shared cached
		/// material otherwise. The color is recorded only once the renderer is cached.
		/// </summary>
		public override void SetAlphaFading (Color c) {
			if (mr!=null) {
				if (mr.sharedMaterial!=null) {
					mr.sharedMaterial.color=c;
				}
				alpha_fading_color=c;
			}
		}

		/// <summary>
		/// The new queue reaches the material on the next rebuild.
		/// </summary>
		public override void MoveRenderQueueOffset (int delta) {
			render_queue_offset+=delta;
			update_mesh=true;
		}

		/// <summary>
		/// Looks the filter up again because the cached field may be unset; only a mesh flagged as
		/// built here is detached and destroyed, and DestroyImmediate also works in edit mode.
		/// </summary>
		public void OnDestroy () {
			MeshFilter mf=GetComponent<MeshFilter>();
			if (mf.sharedMesh!=null) {
				if (mf.sharedMesh.hideFlags==HideFlags.HideAndDontSave) {
					Mesh m=mf.sharedMesh;
					mf.sharedMesh=null;
					DestroyImmediate(m);
				}
			}
		}
	}
}
