/*
 * Builds and keeps up to date a quad mesh cut into a left cap, a middle and a right cap, where
 * only the middle is stretched, so the caps keep their look at any width. Each LateUpdate caches
 * the components once, decides whether a rebuild is needed, and if so UpdateMesh takes a snapshot
 * of the settings and picks one of three builders: a clipped three-part path when a Clipper is
 * set, or unclipped three-part or five-part paths without one. The builders share the same
 * alignment offsets, store the whole-frame rectangle in the total_* fields and assign a material
 * through MatManager. In play mode that rectangle is clipped again to detect when the frame
 * crosses a clip boundary. Alpha fading swaps in a cloned material, which is made again after each
 * rebuild until fading ends.
 */
namespace TelteLor.UI {
using UnityEngine;
using System.Collections.Generic;
using System;

// 이미지를 좌, 중, 우「모서리」로 나눈 후 중간 부분 (「모서리」+「모서리」보다 긴 경우에만) 을 늘려서 「모서리가 그대로 보이도록 하는」프레임
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class ThreeDivFrame : RenderBase {
	public Shader shader;
	public Texture texture;

	/// <summary>
	/// Cap width, used both as a width in local units and as a fraction of the texture width;
	/// UpdateMesh clamps it to 0.5 and keeps size at least twice this value.
	/// </summary>
	public float corner = 0.3f;
	/// <summary>
	/// Read instead of corner when each_corner is set: the left cap is left_corner units wide and
	/// the right cap 1 - left_corner units, e.g. 0.4 gives caps of 0.4 and 0.6.
	/// </summary>
	public float left_corner = 0.5f;
	public float right_corner = 0.5f;
	public bool each_corner = false;

	/// <summary>
	/// Total frame width in local units; the height is always 1 unit.
	/// </summary>
	public float size = 1f;
	
	/// <summary>
	/// When set, MakeMesh clips each part against it and play-mode movement is checked against its
	/// bounds; when null, one of the unclipped builders runs.
	/// </summary>
	public Clipper clipper;
	public Clipper clipper_parent;

	/// <summary>
	/// The material render queue is (int)render_queue plus this offset.
	/// </summary>
	public int render_queue_offset = 0;
	public Color32 color = Color.white;
	public QueueTag render_queue = QueueTag.Transparent;

	/// <summary>
	/// With keep_center and no clipper, the texture span center_start..center_end (u coordinates)
	/// is drawn unstretched in the middle of the frame, with stretched strips on both sides.
	/// </summary>
	public bool keep_center = false;
	public float center_start;
	public float center_end;

	/// <summary>
	/// Set by MakeMesh: true when none of the three parts was clipped away entirely; it lets
	/// Check_TotalClipStateChange skip rebuilds while the frame stays inside the clip area.
	/// </summary>
	private bool is_total_visible = false;
	
	// Alignment
	public enum HAlign {
		Left,
		Right,
		Center,
	};
	/// <summary>
	/// Applied as an x shift of 0, -size or -size/2, putting the left edge, right edge or middle on
	/// the local origin.
	/// </summary>
	public HAlign align_h = HAlign.Left;

	public enum VAlign {
		Top,
		Bottom,
		Center,
	};
	/// <summary>
	/// Applied as a y shift of -1, -0.5 or 0, putting the top edge, middle or bottom edge on the
	/// origin.
	/// </summary>
	public VAlign align_v = VAlign.Top;
	
	/////////////////////////////////
	// 최적화
	
	// 변경점 Last value
	private Shader last_shader = null;
	/// <summary>
	/// Snapshots written by UpdateMesh; outside play mode CheckUpdateMesh compares them with the
	/// live fields to decide on a rebuild.
	/// </summary>
	private Texture last_texture = null;
	private float last_corner = 0;
	private float last_left_corner = 0;	// last_left_corner
	private float last_right_corner = 0;	// last_right_corner
	private float last_size = 0;
	private Color last_color;
	private QueueTag last_render_queue;
	private int last_render_queue_offset;
	private HAlign last_align_h;
	private VAlign last_align_v;
	
	[HideInInspector]	// direct init
	public ClipState last_clip_state = ClipState.Invisible;		// 보이지 않는 상태로 움직일 때 메쉬 update 를 호출하지 않기 위하여
	/// <summary>
	/// Last observed position: the anchor's localPosition when the clipper has an update_anchor,
	/// otherwise the transform's world position.
	/// </summary>
	private Vector3 last_pos;

	private bool component_prepare = false;		// component 캐싱을 했는가
	// 자체 캐싱
	private Transform tr;
	private MeshFilter mf;
	private MeshRenderer mr;
	
	/// <summary>
	/// Whole-frame rectangle and its UV range from the last build, in local units, with the
	/// alignment offset included.
	/// </summary>
	private Vector2 total_begin;
	private Vector2 total_end;
	private Vector2 total_uv_begin;
	private Vector2 total_uv_end;
	/// <summary>
	/// Scratch copies passed by ref to ClipRect so the total_* values stay unchanged.
	/// </summary>
	private Vector2 clipped_begin;
	private Vector2 clipped_end;
	private Vector2 clipped_uv_begin;
	private Vector2 clipped_uv_end;

	/// <summary>
	/// Starts true so the first LateUpdate builds a mesh.
	/// </summary>
	private bool update_mesh = true;
	
	/////////////////////////////////
	// 모양 변형
	
	private bool alpha_fading = false;
	/// <summary>
	/// Kept so a recreated fade clone gets the same color after a rebuild.
	/// </summary>
	private Color alpha_fading_color = Color.white;
	/// <summary>
	/// The single clone this component owns while fading; it is destroyed before a new one is made
	/// and when fading ends.
	/// </summary>
	private Material alpha_fade_material = null;
	/////////////////////////////////


	void Awake() {
	}


	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// The setters raise update_mesh directly because in play mode CheckUpdateMesh does not compare
	/// fields against their snapshots.
	/// </summary>
	public void SetShader(Shader s) {
		shader		= s;
		update_mesh = true;
	}
	
	public void SetTexture(Texture tex) {
		texture		= tex;
		update_mesh = true;
	}

	public void SetSize(float s) {
		size		= s;
		update_mesh = true;
	}
	
	
	// Update is called once per frame
	void LateUpdate () {
		// Runs first because CheckUpdateMesh and the builders read tr, mf and mr.
		PrepareComponents();
		CheckUpdateMesh();
		
		// update mesh
		if(update_mesh) {
			UpdateMesh();
		}
	}
	
	private void PrepareComponents() {		// Start 에서 하면 Instantiate 에서 참조조차 안되므로 Update 에서 한다, 그래서 component 가 찾아진 이후에 update 한다
		// The flag is set before the lookups, so this runs only once even if a lookup returns
		// null.
		if(component_prepare ) { return; }
		component_prepare = true;
		
		if(tr == null) {
			tr = transform;
		}
		
		if(mf == null) {
			mf = GetComponent<MeshFilter>();
		}
		
		if(mr == null) {
			mr = GetComponent<MeshRenderer>();
		}
	}
	
	private void CheckUpdateMesh() {
		if(shader == null || texture == null) { return; }	// nothing to draw
		
		// play mode 에서는 위치가 조금씩 바뀌는 Clipper 는 경우에 따라 update 를 체크하지 않는다
		if(Application.isPlaying) {
			// In play mode only a frame with a clipper is watched, and only for movement: a
			// rebuild is raised when the whole frame changes clip state. Field edits must go
			// through the setters, and with no clipper nothing is checked.
			if(clipper != null) {
				if(clipper.update_anchor != null) {
					// Skipped while a rebuild is already pending, so last_pos does not advance and
					// the move is seen again after the rebuild.
					if(last_pos != clipper.update_anchor.localPosition && !update_mesh) {
						if(Check_TotalClipStateChange()) {
							update_mesh = true;
						}
						
						last_pos = clipper.update_anchor.localPosition;
					}
				} else {
					if(tr.position != last_pos) {
						if(Check_TotalClipStateChange()) {
							update_mesh = true;
						}
						
						last_pos = tr.position;
					}
				}
			}
			
			return;
		}
		
		//	갱신, 하나라도 값이 바뀌면 mesh 는 재생성	 단, position 을 제외한다
		if(last_shader != shader || last_texture != texture || last_corner != corner || last_size != size) {
			update_mesh = true;
			
		} else if(last_color != color || last_render_queue != render_queue || last_render_queue_offset != render_queue_offset) {
			update_mesh = true;
			
		} else if(last_align_h != align_h || last_align_v != align_v || last_left_corner != left_corner || last_right_corner != right_corner) {
			update_mesh = true;
			
		} else {
			// position 은 중요한 변화일때만 check 한다
			if(clipper != null) {
				if(clipper.update_anchor != null) {
					if(last_pos != clipper.update_anchor.localPosition) {
						update_mesh = true;
						last_pos = tr.position;
					}
				} 
			} else {
				if(tr.position != last_pos) {
					update_mesh = true;
					last_pos = tr.position;
				}
			}
		}
	}
	
	private void UpdateMesh() {
		// Cleared before the null check, so a call without shader or texture uses up the request;
		// outside play mode the snapshot comparison raises it again once both are set, since
		// last_shader and last_texture were not updated.
		update_mesh = false;
		
		if(shader == null || texture == null) { return; }	// nothing to draw
		
		// 모서리는 절반을 넘을 수 없고, 크기는 양쪽 모서리보다 작을 수 없다
		if(corner > 0.5f) {
			corner = 0.5f;
		}
		if(size < corner * 2) {
			size = corner * 2;
		}
		
		// The snapshot is taken after clamping, so CheckUpdateMesh compares against the clamped
		// values and does not keep raising rebuilds for them.
		last_shader					= shader;
		last_texture				= texture;
		last_corner					= corner;
		last_left_corner			= left_corner;
		last_right_corner			= right_corner;
		last_size					= size;
		last_color					= color;
		last_render_queue			= render_queue;
		last_render_queue_offset	= render_queue_offset;
		last_align_h				= align_h;
		last_align_v				= align_v;
		
		// keep_center is honoured only without a clipper; MakeMesh always builds three parts.
		if(clipper == null) {
			if(keep_center) {
				MakeMesh_NoClipper_KeepCenter();
			} else {
				MakeMesh_NoClipper();
			}
		} else {
			MakeMesh();
		}
	}
	
	// gameplay 중엔 작은 움직임은 체크하지 않고, 경계선을 넘어설 때만 체크한다, 단 갱신이 필요할 이유가 생기면 체크한다
	private bool Check_TotalClipStateChange() {
		// Clips the whole-frame rectangle from the last build, one ClipRect call instead of three.
		// Visible to Visible rebuilds only if the last build had a part clipped away, Invisible to
		// Invisible never rebuilds, and any other pair stores the new state and rebuilds.
		clipped_begin		= total_begin;
		clipped_end			= total_end;
		clipped_uv_begin	= total_uv_begin;
		clipped_uv_end		= total_uv_end;
		
		ClipState c_state = clipper.ClipRect(tr, ref clipped_begin, ref clipped_end, ref clipped_uv_begin, ref clipped_uv_end);
		
		if(c_state == ClipState.Visible && last_clip_state == ClipState.Visible) {	// visible and visible 이라면
			if(is_total_visible) {	// 전부 보이고 있었다면 아무것도 변하지 않는다
				return false;
			}
			return true;
		}
		// invisible and invisible 이라면	아무것도 변하지 않는다
		if(c_state == ClipState.Invisible && last_clip_state == ClipState.Invisible) {
			return false;
		}
		
		last_clip_state = c_state;
		return true;
	}
	
	/// <summary>
	/// Clipped builder: up to three quads, each clipped by clipper.ClipRect in this transform's
	/// space; parts reported Invisible are dropped, and the renderer is disabled when none remain.
	/// </summary>
	void MakeMesh() {
		ClipState clip_state;

		// Added to every vertex; the UV range is not shifted.
		Vector2 refine_size = Vector2.zero;
		switch(align_h) {
		case HAlign.Left:
			break;
		case HAlign.Right:
			refine_size.x = -size;
			break;
		case HAlign.Center:
			refine_size.x = -(size / 2);
			break;
		}
		switch(align_v) {
		case VAlign.Top:
			refine_size.y -= 1f;
			break;
		case VAlign.Center:
			refine_size.y -= 0.5f;
			break;
		case VAlign.Bottom:
			break;
		}
		
		//===================================

		// 3개의 파트
		List<Vector3> verts		= new List<Vector3>();
		List<Vector2> uv		= new List<Vector2>();
		List<int> list_triangle = new List<int>();
		List<Color32> colors	= new List<Color32>();

		// 기본 이미지를 쪼갠점
		Vector2[]		_verts_begin = new Vector2[3];
		Vector2[]		_verts_end = new Vector2[3];
		
		Vector2[]		_tex_begin = new Vector2[3];
		Vector2[]		_tex_end = new Vector2[3];
		
		if(each_corner) {
			// 3개의 파트 (0: 코너,  1: 중앙,  2: 코너)
			_verts_begin[0] = new Vector2(0, 0) + refine_size;
			// Example: size 3 and left_corner 0.4 give x ranges 0..0.4, 0.4..2.4 and 2.4..3; the
			// right cap is 0.6 wide and maps u 0.4..1.
			_verts_begin[1] = new Vector2(left_corner, 0) + refine_size;
			_verts_begin[2] = new Vector2(size - (1 - left_corner), 0) + refine_size;
			
			_verts_end[0] = new Vector2(left_corner, 1) + refine_size;
			_verts_end[1] = new Vector2(size - (1 - left_corner), 1) + refine_size;
			_verts_end[2] = new Vector2(size, 1) + refine_size;
			
			_tex_begin[0] = new Vector2(0, 0);
			_tex_begin[1] = new Vector2(left_corner, 0);	
			_tex_begin[2] = new Vector2(1 - left_corner, 0);	
			
			_tex_end[0] = new Vector2(left_corner, 1);				
			_tex_end[1] = new Vector2(1 - left_corner, 1);
			_tex_end[2] = new Vector2(1, 1);
		} else {
			// 3개의 파트 (0: 코너,  1: 중앙,  2: 코너)
			_verts_begin[0] = new Vector2(0, 0) + refine_size;
			// Example: size 2 and corner 0.3 give x ranges 0..0.3, 0.3..1.7 and 1.7..2 with u
			// ranges 0..0.3, 0.3..0.7 and 0.7..1, so the middle stretches 0.4 of the texture over
			// 1.4 units.
			_verts_begin[1] = new Vector2(corner, 0) + refine_size;
			_verts_begin[2] = new Vector2(size - corner, 0) + refine_size;
			
			_verts_end[0] = new Vector2(corner, 1) + refine_size;
			_verts_end[1] = new Vector2(size - corner, 1) + refine_size;
			_verts_end[2] = new Vector2(size, 1) + refine_size;
			
			_tex_begin[0] = new Vector2(0, 0);
			_tex_begin[1] = new Vector2(corner, 0);	
			_tex_begin[2] = new Vector2(1 - corner, 0);	
			
			_tex_end[0] = new Vector2(corner, 1);				
			_tex_end[1] = new Vector2(1 - corner, 1);
			_tex_end[2] = new Vector2(1, 1);
		}
		
		// total
		total_begin = Vector2.zero + refine_size;
		total_end = new Vector2(size, 1) + refine_size;

		total_uv_begin = Vector2.zero;
		total_uv_end = Vector2.one;
		
		// Assumed true, then the first pass below clears it at the first part that is clipped away
		// and stops there; that pass's clipped values are thrown away.
		is_total_visible = true;
		
		// 그려질 부분 체크
		for(int i = 0 ; i < 3 ; ++i) {
			Vector2 v_begin = _verts_begin[i];
			Vector2 v_end = _verts_end[i];
			
			Vector2 t_begin = _tex_begin[i];
			Vector2 t_end = _tex_end[i];
			// With each_corner the middle samples the single texture column at u = left_corner,
			// and the right cap starts from that same u.
			if(each_corner && i == 1) { 
				t_end = _tex_begin[i];			
			} 
			if(each_corner && i == 2) {
				t_begin = _tex_begin[i-1];
			}
			
			t_begin.y = 1 - t_begin.y;
			t_end.y = 1 - t_end.y;
			
			// 체크
			clip_state = clipper.ClipRect(tr, ref v_begin, ref v_end, ref t_begin, ref t_end);
			
			// 잘린 자리에 mesh 생성하지 않는다
			if(clip_state == ClipState.Invisible) {
				is_total_visible = false;
				break;
			}
		}

		// 값 넣기
		int vertex_index = 0;
		// Second pass clips each part again from its unclipped values and emits one quad for each
		// part that is not Invisible.
		for(int i = 0 ; i < 3 ; ++i) {
			Vector2 v_begin = _verts_begin[i];
			Vector2 v_end = _verts_end[i];
			
			Vector2 t_begin = _tex_begin[i];
			Vector2 t_end = _tex_end[i];
			if(each_corner && i == 1) { 
				t_end = _tex_begin[i];			
			} 
			if(each_corner && i == 2) {
				t_begin = _tex_begin[i-1];
			}

			// 체크
			clip_state = clipper.ClipRect(tr, ref v_begin, ref v_end, ref t_begin, ref t_end);

			// 잘린 자리에 mesh 생성하지 않는다
			if(clip_state == ClipState.Invisible) 
				continue;

			//===================================
			
			vertex_index = verts.Count;
			
			// 정점
			verts.Add(new Vector3(v_begin.x, v_end.y, 0));
			// Quad vertex order is top-left, bottom-left, top-right, bottom-right, with v_begin as
			// the lower-left corner; the UVs below follow the same order.
			verts.Add(new Vector3(v_begin.x, v_begin.y, 0));
			verts.Add(new Vector3(v_end.x, v_end.y, 0));
			verts.Add(new Vector3(v_end.x, v_begin.y, 0));

			// 텍스쳐 좌표
			uv.Add(new Vector2(t_begin.x, t_end.y));
			uv.Add(new Vector2(t_begin.x, t_begin.y));
			uv.Add(new Vector2(t_end.x, t_end.y));
			uv.Add(new Vector2(t_end.x, t_begin.y));
			
			// 색
			colors.Add(color);
			colors.Add(color);
			colors.Add(color);
			colors.Add(color);
			
			// 삼각형 그리는 순서
			list_triangle.Add(vertex_index+1);
			// With the index before it, the triangles are (1,3,0) and (3,2,0); indices are offset
			// by vertex_index because parts that were clipped away add no vertices.
			list_triangle.Add(vertex_index+3);
			list_triangle.Add(vertex_index+0);
			
			list_triangle.Add(vertex_index+3);
			list_triangle.Add(vertex_index+2);
			list_triangle.Add(vertex_index+0);
		} // loop (3) end
		
		//===================================

		// nothing to show		// 보이지 않는 clipper 내에 있는 경우 visible 꺼준다, clipbox 내에서만 표시됨
		if(verts.Count <= 0) {
			mr.enabled = false;
			return;
		}
		
		mr.enabled = true;

		Mesh mesh;
		// In play mode the existing mesh is cleared and refilled; outside play mode a new Mesh is
		// assigned on every rebuild.
		if(Application.isPlaying) {
			if(mf.mesh == null) {
				mesh = new Mesh();
				mf.mesh = mesh;
			} else {
				mesh = mf.mesh;
			}
		} else {
			mesh = new Mesh();
			mf.mesh = mesh;
		}
		mesh.MarkDynamic();
		mesh.Clear();

		// 재료 넣기
		mesh.vertices		= verts.ToArray();
		mesh.uv				= uv.ToArray();	// uv	// material 다른 텍스쳐 사용할때 다른 uv쓴다
		mesh.triangles		= list_triangle.ToArray();
		mesh.colors32		= colors.ToArray();

		// OnDestroy checks this flag to tell a mesh made here from any other before destroying it.
		mesh.hideFlags	= HideFlags.HideAndDontSave;

		MarkGarbageCollect();
		
		bool r_result = MatManager.RenewMaterial(mr, shader, texture, (int)render_queue + this.render_queue_offset);	// 머티리얼 안 바뀌었으면 새로 할당안함
		
		// The normal material was just reassigned, so an active fade clone is made again on top of
		// it to keep the fade after a rebuild.
		if(alpha_fading) {
			Material fade_mat = CreateAlphaFadingMaterial();
		}
	} 
	
	/// <summary>
	/// Unclipped builder: always three quads of four vertices each, sliced with the same numbers as
	/// MakeMesh.
	/// </summary>
	void MakeMesh_NoClipper() {
	
		Vector3 refine_size = Vector3.zero;
		switch(align_h) {
		case HAlign.Left:
			break;
		case HAlign.Right:
			refine_size.x = -size;
			break;
		case HAlign.Center:
			refine_size.x = -(size / 2);
			break;
		}
		switch(align_v) {
		case VAlign.Top:
			refine_size.y -= 1f;
			break;
		case VAlign.Center:
			refine_size.y -= 0.5f;
			break;
		case VAlign.Bottom:
			break;
		}
		
		Vector3[] verts		= new Vector3[12];
		Vector2[] uv		= new Vector2[12];
		Color32[] colors	= new Color32[12];
		
		int[] triangles = new int[18];
		
		if(each_corner) {
			// Per quad the vertices are bottom-left, bottom-right, top-left, top-right; the middle
			// quad's UVs all sit at u = left_corner, so one column is stretched across it.
			verts[0] = new Vector3(0, 0, 0) + refine_size;
			verts[1] = new Vector3(left_corner, 0, 0) + refine_size;
			verts[2] = new Vector3(0, 1, 0) + refine_size;
			verts[3] = new Vector3(left_corner, 1, 0) + refine_size;
			
			verts[4] = new Vector3(left_corner, 0, 0) + refine_size;
			verts[5] = new Vector3((size - (1 - left_corner)), 0, 0) + refine_size;
			verts[6] = new Vector3(left_corner, 1, 0) + refine_size;
			verts[7] = new Vector3((size - (1 - left_corner)), 1, 0) + refine_size;
			
			verts[8] = new Vector3((size - (1 - left_corner)), 0, 0) + refine_size;
			verts[9] = new Vector3(size, 0, 0) + refine_size;
			verts[10] = new Vector3((size - (1 - left_corner)), 1, 0) + refine_size;
			verts[11] = new Vector3(size, 1, 0) + refine_size;
			
			uv[0] = new Vector3(0, 0, 0);
			uv[1] = new Vector3(left_corner, 0, 0);
			uv[2] = new Vector3(0, 1, 0);
			uv[3] = new Vector3(left_corner, 1, 0);
			
			uv[4] = new Vector3(left_corner, 0, 0);
			uv[5] = new Vector3(left_corner, 0, 0);
			uv[6] = new Vector3(left_corner, 1, 0);
			uv[7] = new Vector3(left_corner, 1, 0);
			
			uv[8] = new Vector3(left_corner, 0, 0);
			uv[9] = new Vector3(1, 0, 0);
			uv[10] = new Vector3(left_corner, 1, 0);
			uv[11] = new Vector3(1, 1, 0);
		} else {
			// UVs match the vertex layout and, unlike MakeMesh, are not flipped in y.
			verts[0] = new Vector3(0, 0, 0) + refine_size;
			verts[1] = new Vector3(corner, 0, 0) + refine_size;
			verts[2] = new Vector3(0, 1, 0) + refine_size;
			verts[3] = new Vector3(corner, 1, 0) + refine_size;
			
			verts[4] = new Vector3(corner, 0, 0) + refine_size;
			verts[5] = new Vector3((size - corner), 0, 0) + refine_size;
			verts[6] = new Vector3(corner, 1, 0) + refine_size;
			verts[7] = new Vector3((size - corner), 1, 0) + refine_size;
			
			verts[8] = new Vector3((size - corner), 0, 0) + refine_size;
			verts[9] = new Vector3(size, 0, 0) + refine_size;
			verts[10] = new Vector3((size - corner), 1, 0) + refine_size;
			verts[11] = new Vector3(size, 1, 0) + refine_size;
			
			uv[0] = new Vector3(0, 0, 0);
			uv[1] = new Vector3(corner, 0, 0);
			uv[2] = new Vector3(0, 1, 0);
			uv[3] = new Vector3(corner, 1, 0);
			
			uv[4] = new Vector3(corner, 0, 0);
			uv[5] = new Vector3(1 - corner, 0, 0);
			uv[6] = new Vector3(corner, 1, 0);
			uv[7] = new Vector3(1 - corner, 1, 0);
			
			uv[8] = new Vector3(1 - corner, 0, 0);
			uv[9] = new Vector3(1, 0, 0);
			uv[10] = new Vector3(1 - corner, 1, 0);
			uv[11] = new Vector3(1, 1, 0);
		}
		
		for(int i = 0 ; i < 12 ; ++i) {
			colors[i] = color;
		}
		
		// 각 파트를 진행
		int[] triangle_offset = new int[6] {1, 3, 0, 3, 2, 0};
		for(int i = 0 ; i < 3 ; ++i) {
			triangles[0 + i*6] = i * 4 + triangle_offset[0];
			triangles[1 + i*6] = i * 4 + triangle_offset[1];
			triangles[2 + i*6] = i * 4 + triangle_offset[2];
			
			triangles[3 + i*6] = i * 4 + triangle_offset[3];
			triangles[4 + i*6] = i * 4 + triangle_offset[4];
			triangles[5 + i*6] = i * 4 + triangle_offset[5];
		}
		
		// total
		total_begin = Vector2.zero + new Vector2(refine_size.x, refine_size.y);
		total_end = Vector2.one + new Vector2(refine_size.x, refine_size.y);

		total_uv_begin = Vector2.zero;
		total_uv_end = Vector2.one;
		
		Mesh mesh;
		if(Application.isPlaying) {
			if(mf.mesh == null) {
				mesh = new Mesh();
				mf.mesh = mesh;
			} else {
				mesh = mf.mesh;
			}
		} else {
			mesh = new Mesh();
			mf.mesh = mesh;
		}
		mesh.MarkDynamic();
		mesh.Clear();

		// 재료 넣기
		mesh.vertices		= verts;
		mesh.colors32		= colors;
		mesh.uv				= uv;	// material 다른 텍스쳐 사용할때 다른 uv쓴다
		mesh.triangles		= triangles;
		
		mesh.hideFlags	= HideFlags.HideAndDontSave;

		// Assigns the shared material straight from MatManager, whereas MakeMesh goes through
		// RenewMaterial.
		mr.sharedMaterial = MatManager.Find_n_Create(shader, texture, (int)render_queue + this.render_queue_offset);
		
		if(alpha_fading) {
			Material fade_mat = CreateAlphaFadingMaterial();
		}
	}
	
	
	/// <summary>
	/// Five-part builder: left cap, stretched strip, fixed center, stretched strip, right cap.
	/// Example: size 4, corner 0.3 and center 0.4..0.6 give a 0.2-wide center at x 1.9..2.1, strips
	/// 0.3..1.9 and 2.1..3.7 that sample only u 0.4 and u 0.6, and caps at 0..0.3 and 3.7..4.
	/// </summary>
	void MakeMesh_NoClipper_KeepCenter() {
	
		Vector3 refine_center_pos = Vector3.zero;
		switch(align_h) {
		case HAlign.Left:
			break;
		case HAlign.Right:
			refine_center_pos.x = -size;
			break;
		case HAlign.Center:
			refine_center_pos.x = -(size / 2);
			break;
		}
		switch(align_v) {
		case VAlign.Top:
			refine_center_pos.y -= 1f;
			break;
		case VAlign.Center:
			refine_center_pos.y -= 0.5f;
			break;
		case VAlign.Bottom:
			break;
		}
		
		Vector3[] verts		= new Vector3[20];
		Vector2[] uv		= new Vector2[20];
		Color32[] colors	= new Color32[20];
		
		int[] triangles = new int[5*6];
		
		// 좌측 끝
		verts[0] = new Vector3(0, 0, 0) + refine_center_pos;
		verts[1] = new Vector3(corner, 0, 0) + refine_center_pos;
		verts[2] = new Vector3(0, 1, 0) + refine_center_pos;
		verts[3] = new Vector3(corner, 1, 0) + refine_center_pos;
		
		// 사이1
		verts[4] = new Vector3(corner, 0, 0) + refine_center_pos;
		// The fixed center is as wide in local units as its u span and is centered on size/2.
		verts[5] = new Vector3(size/2-(center_end-center_start)/2, 0, 0) + refine_center_pos;
		verts[6] = new Vector3(corner, 1, 0) + refine_center_pos;
		verts[7] = new Vector3(size/2-(center_end-center_start)/2, 1, 0) + refine_center_pos;

		// 사이2
		verts[ 8] = new Vector3(size/2-(center_end-center_start)/2, 0, 0) + refine_center_pos;
		verts[ 9] = new Vector3(size/2+(center_end-center_start)/2, 0, 0) + refine_center_pos;
		verts[10] = new Vector3(size/2-(center_end-center_start)/2, 1, 0) + refine_center_pos;
		verts[11] = new Vector3(size/2+(center_end-center_start)/2, 1, 0) + refine_center_pos;
		
		// 사이3
		verts[12] = new Vector3(size/2+(center_end-center_start)/2, 0, 0) + refine_center_pos;
		verts[13] = new Vector3(size - corner, 0, 0) + refine_center_pos;
		verts[14] = new Vector3(size/2+(center_end-center_start)/2, 1, 0) + refine_center_pos;
		verts[15] = new Vector3(size - corner, 1, 0) + refine_center_pos;
		
		// 우측 끝
		verts[16] = new Vector3((size - corner), 0, 0) + refine_center_pos;
		verts[17] = new Vector3(size, 0, 0) + refine_center_pos;
		verts[18] = new Vector3((size - corner), 1, 0) + refine_center_pos;
		verts[19] = new Vector3(size, 1, 0) + refine_center_pos;
		
		// 텍스쳐
		uv[0] = new Vector3(0, 0, 0);
		uv[1] = new Vector3(corner, 0, 0);
		uv[2] = new Vector3(0, 1, 0);
		uv[3] = new Vector3(corner, 1, 0);
		
		// Each strip's UVs collapse to one column, so the strip stretches the column at
		// center_start (or center_end below).
		uv[4] = new Vector3(center_start, 0, 0);
		uv[5] = new Vector3(center_start, 0, 0);
		uv[6] = new Vector3(center_start, 1, 0);
		uv[7] = new Vector3(center_start, 1, 0);

		uv[8] = new Vector3(center_start, 0, 0);
		uv[9] = new Vector3(center_end, 0, 0);
		uv[10] = new Vector3(center_start, 1, 0);
		uv[11] = new Vector3(center_end, 1, 0);
		
		uv[12] = new Vector3(center_end, 0, 0);
		uv[13] = new Vector3(center_end, 0, 0);
		uv[14] = new Vector3(center_end, 1, 0);
		uv[15] = new Vector3(center_end, 1, 0);
		
		uv[16] = new Vector3(1 - corner, 0, 0);
		uv[17] = new Vector3(1, 0, 0);
		uv[18] = new Vector3(1 - corner, 1, 0);
		uv[19] = new Vector3(1, 1, 0);
		
		for(int i = 0 ; i < 20 ; ++i) {
			colors[i] = color;
		}
		
		int[] triangle_offset = new int[6] {1, 3, 0, 3, 2, 0};
		// Five quads and 30 indices, using the same pattern per quad as the three-part builder.
		for(int i = 0 ; i < 5 ; ++i) {
			triangles[0 + i*6] = i * 4 + triangle_offset[0];
			triangles[1 + i*6] = i * 4 + triangle_offset[1];
			triangles[2 + i*6] = i * 4 + triangle_offset[2];
			
			triangles[3 + i*6] = i * 4 + triangle_offset[3];
			triangles[4 + i*6] = i * 4 + triangle_offset[4];
			triangles[5 + i*6] = i * 4 + triangle_offset[5];
		}
		
		// total
		total_begin = Vector2.zero + new Vector2(refine_center_pos.x, refine_center_pos.y);
		total_end = Vector2.one + new Vector2(refine_center_pos.x, refine_center_pos.y);

		total_uv_begin = Vector2.zero;
		total_uv_end = Vector2.one;
		
		Mesh mesh;
		if(Application.isPlaying) {
			if(mf.mesh == null) {
				mesh = new Mesh();
				mf.mesh = mesh;
			} else {
				mesh = mf.mesh;
			}
		} else {
			mesh = new Mesh();
			mf.mesh = mesh;
		}
		mesh.MarkDynamic();
		mesh.Clear();

		// 재료 넣기
		mesh.vertices		= verts;
		mesh.colors32		= colors;
		mesh.uv				= uv;	// material 다른 텍스쳐 사용할때 다른 uv쓴다
		mesh.triangles		= triangles;
		
		mr.sharedMaterial = MatManager.Find_n_Create(shader, texture, (int)render_queue + this.render_queue_offset);
		
		if(alpha_fading) {
			Material fade_mat = CreateAlphaFadingMaterial();
		}
	}
	
	/// <summary>
	/// Does not raise update_mesh; the new clipper takes effect at the next rebuild.
	/// </summary>
	public override void SetClipper(Clipper c) {
		clipper			= c;
	}

	public override void SetParentClipper(Clipper c) {
		clipper_parent	= c;
	}

	// 지워질때 mesh 도 같이 지운다
	public virtual void OnDestroy() {
		// Only a mesh flagged HideAndDontSave is destroyed, so a mesh assigned from outside is
		// left alone; DestroyImmediate also works outside play mode, where this component runs
		// through ExecuteInEditMode.
		MeshFilter filter = GetComponent<MeshFilter>();

		if(filter.sharedMesh != null) {
			if(filter.sharedMesh.hideFlags == HideFlags.HideAndDontSave) {	// 내가 만든 mesh 만 지운다
				Mesh d_mesh = filter.sharedMesh;
				filter.sharedMesh = null;

				DestroyImmediate(d_mesh);
			}
		}
	}
	
	//////////////////////////////////////////////////
	// fading
	//
	public override Material CreateAlphaFadingMaterial() {
		// Returns null and makes nothing until LateUpdate has cached the renderer and a material
		// is assigned.
		if(mr != null) {
			if(mr.sharedMaterial != null) {
				// 이전게 있으면 지운다
				if(alpha_fade_material != null) {
					Destroy(alpha_fade_material);
					alpha_fade_material = null;
				}
				
				// The clone keeps the current material's properties and render queue but switches
				// shader, and it replaces the material on this renderer only.
				Material new_material = new Material(mr.sharedMaterial);
				new_material.shader = Shader.Find("DSCommon/UI/MaterialColor");
				new_material.renderQueue = mr.sharedMaterial.renderQueue;
				new_material.color = alpha_fading_color;
				
				new_material.hideFlags = HideFlags.HideAndDontSave;
				mr.sharedMaterial = new_material;

				alpha_fade_material = new_material;
				
				return new_material;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The flag is set first so later rebuilds make the clone again; if the renderer is not ready
	/// yet, the clone is made at the first rebuild.
	/// </summary>
	public override void StartAlphaFading(Color start_color) {
		alpha_fading = true;
		alpha_fading_color = start_color;
		
		CreateAlphaFadingMaterial();
	}

	/// <summary>
	/// Destroys the clone and reassigns the material from MatManager without rebuilding the mesh.
	/// </summary>
	public override void EndAlphaFading() {
		alpha_fading = false;
		
		// 재료 복구
		if(alpha_fade_material != null) {
			Destroy(alpha_fade_material);
			alpha_fade_material = null;
		}

		if(mr != null) {
			mr.sharedMaterial = MatManager.Find_n_Create(shader, texture, (int)render_queue + this.render_queue_offset);
		}
	}
	
	/// <summary>
	/// Writes to whatever material the renderer currently shares, which is the owned clone while
	/// fading; the color is also stored so a recreated clone keeps it.
	/// </summary>
	public override void SetAlphaFading(Color c) {
		if(mr != null) {
			if(mr.sharedMaterial != null) {
				mr.sharedMaterial.color = c;
				
				alpha_fading_color = c;
			}
		}
	}
	
	/// <summary>
	/// Raises update_mesh so the material is reassigned with the new queue, even in play mode.
	/// </summary>
	public override void MoveRenderQueueOffset(int delta) {
		render_queue_offset += delta;
		
		update_mesh = true;
	}
}
}	// end of namespace
