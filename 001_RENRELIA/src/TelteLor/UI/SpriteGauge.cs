/*
 * Draws a horizontal fill gauge as one mesh of eight vertices and three quads: a left cap, a
 * stretched middle and a right cap, cut off at the current fill level. Each LateUpdate builds
 * components once, moves cur_gauge toward target_gauge, watches inspector fields in edit mode,
 * resets the base rect when rebuild_sprite is set, re-clips when a clipper is set and the
 * transform moved, then rewrites mesh and material only if update_mesh was raised. Most public
 * setters just change fields and raise update_mesh, so their effect shows on the next LateUpdate.
 * Alpha fading swaps the renderer to a private material copy that UpdateMesh rebuilds after each
 * material renewal and EndAlphaFading destroys.
 */
using UnityEngine;
using Linq=System.Linq;
using TelteLor.UI;

namespace TelteLor.UI
{
	/// <summary>
	/// Sprite.
	/// </summary>
	
	[ExecuteInEditMode()]
	[RequireComponent(typeof(MeshFilter),typeof(MeshRenderer))]
	public class SpriteGauge: RenderBase{
		/// <summary>
		/// render_queue plus render_queue_offset gives the renderQueue passed to MatManager in
		/// UpdateMesh and EndAlphaFading.
		/// </summary>
		[SerializeField]public QueueTag render_queue=QueueTag.Transparent;
		/// <summary>
		/// Length of each end cap as a fraction of the gauge's 0..1 length; vertices 2/3 sit at
		/// margin and 4/5 at 1-margin before alignment.
		/// </summary>
		public float margin = 0.0f;
		/// <summary>
		/// Width of each end cap in texture u: a cap maps margin of length to margin_uv of texture,
		/// while the middle maps 1-2*margin of length to 1-2*margin_uv.
		/// </summary>
		public float margin_uv = 0.0f;
		public Shader shader;
		public Texture texture;
		public int render_queue_offset=0;
		/// <summary>
		/// Scales the rate in UpdateGauge for both update types; Fixed at speed 10 moves 0.1*10 =
		/// 1.0 gauge units per second.
		/// </summary>
		public float speed=10.0f;
		/// <summary>
		/// target_gauge is clamped to 0..1 in UpdateGauge; cur_gauge is the drawn value and trails
		/// the target while playing.
		/// </summary>
		public float target_gauge=1.0f;
		public float cur_gauge=1.0f;
		public Color32 color = new Color32(255,255,255,255);
		public enum UpdateType
		{
			Default,
			Fixed,
			// The names the game uses: Normal eases as Default, the others move at Fixed's
			// constant rate.
			Normal = Default,
			Linear = Fixed,
			Direct = Fixed,
			Blending = Fixed,
			UpOnly = Fixed,
			DO_NOTHING = Fixed,
		};
		public UpdateType update_type=UpdateType.Default;
		/// <summary>
		/// Floor on the distance used to size a Default step, so the last stretch closes at
		/// min_abs_value*speed per second instead of shrinking forever.
		/// </summary>
		public float min_abs_value=0.001f;
		
		public enum AlignH
		{
			 Left,Right,Center,
		};
		/// <summary>
		/// UpdateMesh rebuilds only while this is true and clears it first.
		/// </summary>
		private bool update_mesh=true;
		public AlignH alignH = AlignH.Center;

		[HideInInspector]
		public ClipState last_clip_state=ClipState.Invisible;
		[HideInInspector]
		public bool rebuild_sprite=true;
		public Clipper clipper=null;
		public Clipper clipper_parent=null;

		bool prepared=false;
		MeshFilter mf=null;
		MeshRenderer mr=null;
		
		Vector3[] verts=null;
		Vector2[] uvs=null;
		Color32[] colors  = null;
		Vector3[] normals=null;
		Mesh mesh;
		
		float last_margin = 0.0f;
		float last_margin_uv = 0.0f;
		Shader last_shader=null;
		Texture last_texture;
		QueueTag last_render_queue=0;
		int last_render_queue_offset=0;
		Color last_color;
		/// <summary>
		/// Transform position at the last clip; LateUpdate calls ClipSprite again only when the
		/// position differs.
		/// </summary>
		Vector3 last_pos;
		
		Transform tr=null;

		/// <summary>
		/// Unclipped rect and UV range set by MakeSprite, and the copies ClipSprite hands to the
		/// clipper to narrow.
		/// </summary>
		Vector2 v_begin;
		Vector2 v_end;
		Vector2 uv_begin;
		Vector2 uv_end;
		Vector2 v_begin_clipped;
		Vector2 v_end_clipped;
		Vector2 uv_begin_clipped;
		Vector2 uv_end_clipped;

		void Start(){
			update_mesh=true;
			rebuild_sprite=true;
		}
		
		void Update(){
		}
		/// <summary>
		/// Six triangles forming three quads over vertex pairs (0,1)-(2,3), (2,3)-(4,5) and
		/// (4,5)-(6,7). Placing a pair on the same x as the previous pair gives a quad zero width,
		/// which is how a partly filled gauge hides its later segments.
		/// </summary>
		static int[] tris=new int[]{0+3, 0+1, 0+0, 0+2, 0+3, 0+0,	0+5, 0+3, 0+2, 0+4, 0+5, 0+2, 0+7, 0+5, 0+4, 0+6, 0+7, 0+4};
		
		/// <summary>
		/// Order matters: the gauge step and edit-mode checks must raise update_mesh before
		/// UpdateMesh, and MakeSprite resets last_pos so the clip block re-clips a freshly built
		/// rect.
		/// </summary>
		void LateUpdate() {
			PrepareComponents();
			UpdateGauge();
			CheckEditModeUpdate();
			if (rebuild_sprite){
				MakeSprite();
			}
			if (clipper!=null){
				if (last_pos!=tr.position){
					ClipSprite();
					last_pos=tr.position;
				}
			}
			UpdateMesh();
		}
		/// <summary>
		/// Inspector edits in edit mode don't go through the setters, so each changed field is
		/// cached here and raises update_mesh to redo mesh and material without entering play mode.
		/// </summary>
		private void CheckEditModeUpdate(){
			if (!Application.isPlaying){
				if (last_margin!=margin){
					last_margin=margin;
					update_mesh=true;
				}
                if (last_margin_uv!=margin_uv){
                    last_margin_uv=margin_uv;
                    update_mesh=true;
                }
                if (last_render_queue!=render_queue){
                    last_render_queue=render_queue;
                    update_mesh=true;
                }
                if (last_render_queue_offset!=render_queue_offset){
                    last_render_queue_offset=render_queue_offset;
                    update_mesh=true;
                }
                if (last_color!=color){
                    last_color=color;
                    update_mesh=true;
                }
                if (last_shader!=shader){
                    last_shader=shader;
                    update_mesh=true;
                }
                if (last_texture!=texture){
                    last_texture=texture;
                    update_mesh=true;
                }
			}
		}
        private bool refresh_gauge=false;
		private void UpdateGauge(){
            if (target_gauge==cur_gauge && refresh_gauge==false){
                //更新の必要なし
            }else{
                //更新あり
    			target_gauge=Mathf.Clamp(target_gauge,0.0f,1.0f);
    			// In edit mode the gauge snaps to the target so the inspector shows the final
    			// fill.
    			if (!Application.isPlaying == true){
    				cur_gauge=target_gauge;
    			}else{
    				// A Default step is the remaining distance times speed*deltaTime, closing a
    				// fixed share of the gap per frame: speed 10 at 60 fps gives cur 0 toward 1 as
    				// 0.167, then 0.306, and so on; MoveTowards never passes the target.
    				float abs_value=Mathf.Abs(target_gauge-cur_gauge);
    				if (abs_value<min_abs_value){
    					abs_value=min_abs_value;
    				}
    				//異常なファイブレーション 同位置に止まると停止する仕様
    				if (update_type==UpdateType.Default){
    					cur_gauge=Mathf.MoveTowards(cur_gauge,target_gauge,abs_value*speed*Time.deltaTime);
    				}else{
    					//FixedUpdateType
    					if (cur_gauge<target_gauge){
    						cur_gauge+=0.1f*speed*Time.deltaTime;
    						cur_gauge=Mathf.Clamp(cur_gauge,0,target_gauge);
    					}else if	(cur_gauge>target_gauge){
    						cur_gauge-=0.1f*speed*Time.deltaTime;
    						cur_gauge=Mathf.Clamp(cur_gauge,target_gauge,1);
    					}
    				}
    			}
                update_mesh=true;
            }
            // Cleared on every call, so Refresh_N_Set forces exactly one pass.
            refresh_gauge=false;
		}
		

		private void UpdateMesh_Clipped(){
			if (cur_gauge<=margin){
				if (uv_begin_clipped.x>=cur_gauge){
					mr.enabled=false;
					return;
				}
				verts[0]=new Vector3(v_begin_clipped.x,			v_begin_clipped.y,0);
				verts[1]=new Vector3(v_begin_clipped.x,			v_end_clipped.y,0);
				verts[6]=verts[4]=verts[2]=new Vector3((cur_gauge-0.5f)*2,v_begin_clipped.y,0);
				verts[7]=verts[5]=verts[3]=new Vector3((cur_gauge-0.5f)*2,v_end_clipped.y,0);
				uvs[0]				=new Vector2(uv_begin_clipped.x,			uv_end_clipped.y);
				uvs[1]				=new Vector2(uv_begin_clipped.x,			uv_begin_clipped.y);
				uvs[6]=uvs[4]=uvs[2]=new Vector2(margin_uv*cur_gauge/margin,	uv_end_clipped.y);
				uvs[7]=uvs[5]=uvs[3]=new Vector2(margin_uv*cur_gauge/margin,	uv_begin_clipped.y);
			}else if (cur_gauge<=1-margin){
				if (uv_begin_clipped.x>=margin){
					verts[2]=verts[0]=new Vector3(v_begin_clipped.x,			v_begin_clipped.y,0);
					verts[1]=verts[3]=new Vector3(v_begin_clipped.x,			v_end_clipped.y,0);

					verts[6]=verts[4]=new Vector3((cur_gauge-0.5f)*2,			v_begin_clipped.y,0);
					verts[7]=verts[5]=new Vector3((cur_gauge-0.5f)*2,			v_end_clipped.y,0);

					uvs[2]=uvs[0]				=new Vector2(margin_uv,							uv_end_clipped.y);
					uvs[1]=uvs[3]				=new Vector2(margin_uv,							uv_begin_clipped.y);

					uvs[6]=uvs[4]=new Vector2(margin_uv+(cur_gauge-margin)*(1-margin_uv*2)/(1-margin*2),	uv_end_clipped.y);
					uvs[7]=uvs[5]=new Vector2(margin_uv+(cur_gauge-margin)*(1-margin_uv*2)/(1-margin*2),	uv_begin_clipped.y);
				}else{
					// 0,1
					verts[0]					=new Vector3(v_begin_clipped.x,		v_begin_clipped.y,		0);
					verts[1]					=new Vector3(v_begin_clipped.x,		v_end_clipped.y,		0);
					// 2,3
					verts[2]=					new Vector3((margin-0.5f)*2,		v_begin_clipped.y,		0);
					verts[3]					=new Vector3((margin-0.5f)*2,		v_end_clipped.y,		0);

					verts[6]=verts[4]=new Vector3((cur_gauge-0.5f)*2,		v_begin_clipped.y,		0);
					verts[7]=verts[5]=new Vector3((cur_gauge-0.5f)*2,		v_end_clipped.y,		0);

					uvs[0]		=new Vector2(uv_begin_clipped.x,						uv_end_clipped.y);
					uvs[1]		=new Vector2(uv_begin_clipped.x,						uv_begin_clipped.y);

					uvs[2]		=	new Vector2(margin_uv,						uv_end_clipped.y);
					uvs[3]		=	new Vector2(margin_uv,						uv_begin_clipped.y);

					uvs[6]=uvs[4]=(Vector2)new Vector3(margin_uv+(cur_gauge-margin)*(1-margin_uv*2)/(1-margin*2),uv_end_clipped.y);
					uvs[7]=uvs[5]=(Vector2)new Vector3(margin_uv+(cur_gauge-margin)*(1-margin_uv*2)/(1-margin*2),uv_begin_clipped.y);
				}
			}else{
				if (uv_begin_clipped.x>=1-margin){
					verts[4]=verts[2]=verts[0]	=new Vector3(v_begin_clipped.x,		v_begin_clipped.y,0);
					verts[5]=verts[3]=verts[1]	=new Vector3(v_begin_clipped.x,		v_end_clipped.y,0);
					verts[6]=			new Vector3((cur_gauge-0.5f)*2,	v_begin_clipped.y,0);
					verts[7]=			new Vector3((cur_gauge-0.5f)*2,	v_end_clipped.y,0);

					uvs[4]=uvs[2]=uvs[0]=new Vector2(uv_begin_clipped.x,					uv_end_clipped.y);
					uvs[5]=uvs[3]=uvs[1]=new Vector2(uv_begin_clipped.x,					uv_begin_clipped.y);

					uvs[6]			=	new Vector2(1-margin_uv+(cur_gauge-(1-margin))*margin_uv/margin,	uv_end_clipped.y);
					uvs[7]			=	new Vector2(1-margin_uv+(cur_gauge-(1-margin))*margin_uv/margin,	uv_begin_clipped.y);
				}else if (uv_begin_clipped.x>=margin){
					verts[2]=verts[0]=new Vector3(v_begin_clipped.x,			v_begin_clipped.y,0);
					verts[3]=verts[1]=new Vector3(v_begin_clipped.x,			v_end_clipped.y,0);

					verts[4]=		new Vector3((1-margin-0.5f)*2,	v_begin_clipped.y,		0);
					verts[4]=		new Vector3((1-margin-0.5f)*2,	v_end_clipped.y,		0);

					verts[6]=		new Vector3((cur_gauge-0.5f)*2,	v_begin_clipped.y,		0);
					verts[7]=		new Vector3((cur_gauge-0.5f)*2,	v_end_clipped.y,		0);

					uvs[2]=uvs[0]=	new Vector2(margin_uv,			uv_begin_clipped.y);
					uvs[3]=uvs[1]=	new Vector2(margin_uv,			uv_end_clipped.y);

					uvs[4]=			new Vector2(1-margin_uv,		uv_end_clipped.y);
					uvs[5]=			new Vector2(1-margin_uv,		uv_begin_clipped.y);

					uvs[6]=			new Vector2(1-margin_uv+(cur_gauge-(1-margin))*margin_uv/margin,	uv_end_clipped.y);
					uvs[7]=			new Vector2(1-margin_uv+(cur_gauge-(1-margin))*margin_uv/margin,	uv_begin_clipped.y);

				}else{
					// 0,1
					verts[0]=           new Vector3(v_begin_clipped.x,		v_begin_clipped.y,		0);
					verts[1]=			new Vector3(v_begin_clipped.x,		v_end_clipped.y,		0);
					// 2,3
					verts[2]=			new Vector3((margin-0.5f)*2,		v_begin_clipped.y,		0);
					verts[3]=           new Vector3((margin-0.5f)*2,		v_end_clipped.y,		0);
					//4,5
					verts[4]=			new Vector3((1-margin-0.5f)*2,	v_begin_clipped.y,		0);
					verts[5]=			new Vector3((1-margin-0.5f)*2,	v_end_clipped.y,		0);
					//6,7
					verts[6]=			new Vector3((cur_gauge-0.5f)*2,	v_begin_clipped.y,		0);
					verts[7]=			new Vector3((cur_gauge-0.5f)*2,	v_end_clipped.y,		0);

					uvs[0]=new Vector2(uv_begin_clipped.x,			uv_end_clipped.y);
					uvs[1]=new Vector2(uv_begin_clipped.x,			uv_begin_clipped.y);

					uvs[2]=new Vector2(margin_uv,			uv_end_clipped.y);
					uvs[3]=new Vector2(margin_uv,			uv_begin_clipped.y);

					uvs[4]=new Vector2(1-margin_uv,			uv_end_clipped.y);
					uvs[5]=new Vector2(1-margin_uv,			uv_begin_clipped.y);

					uvs[6]=new Vector2(1-margin_uv+(cur_gauge-(1-margin))*margin_uv/margin,	uv_end_clipped.y);
					uvs[7]=new Vector2(1-margin_uv+(cur_gauge-(1-margin))*margin_uv/margin,	uv_begin_clipped.y);


				}

			}
			for (int i=0;i<8;i++){
				colors[i]  =color;
			}

			mesh.vertices=verts;
			mesh.uv=uvs;
			mesh.colors32  = colors;
			mesh.normals=normals;
			mesh.triangles=tris;
			MarkGarbageCollect();
		}

		/// <summary>
		/// Lays out vertices in a 0..1 length space with y from 1 to -1, picks one of three cases
		/// by where cur_gauge falls against the caps, then maps x by alignment and pushes all
		/// arrays into the mesh.
		/// </summary>
		private void UpdateMesh_NoneClipped(){
            if (cur_gauge<0){
                cur_gauge=0;
            }
			// Fill inside the left cap: vertices 2 to 7 share x = cur_gauge so the other quads
			// vanish, and u scales within the cap; margin 0.1, margin_uv 0.2, cur 0.05 gives u
			// 0.1.
			if (cur_gauge<=margin){
				verts[0]	=new Vector3(0,		1,	0);
				verts[1]	=new Vector3(0,		-1,	0);
				verts[6]=verts[4]=verts[2]=new Vector3(cur_gauge,	1,	0);
				verts[7]=verts[5]=verts[3]=new Vector3(cur_gauge,	-1,	0);
				uvs[0]		=new Vector2(0,			1);
				uvs[1]		=new Vector2(0,			0);
				uvs[6]=uvs[4]=uvs[2]=new Vector2(margin_uv*cur_gauge/margin,	1);
				uvs[7]=uvs[5]=uvs[3]=new Vector2(margin_uv*cur_gauge/margin,	0);
			}else if (cur_gauge<=1-margin){
				verts[0]	=new Vector3(0,		1,	0);
				verts[1]	=new Vector3(0,		-1,	0);
				verts[2]	=new Vector3(margin,1,	0);
				verts[3]	=new Vector3(margin,-1,	0);
				verts[6]=verts[4]	=new Vector3(cur_gauge,		1,	0);
				verts[7]=verts[5]	=new Vector3(cur_gauge,		-1,	0);

				uvs[0]		=new Vector2(0,			1);
				uvs[1]		=new Vector2(0,			0);
				uvs[2]		=new Vector2(margin_uv,	1);
				uvs[3]		=new Vector2(margin_uv,	0);
				uvs[6]=uvs[4]	=new Vector2(margin_uv+(cur_gauge-margin)*(1-margin_uv*2)/(1-margin*2),1);
				uvs[7]=uvs[5]	=new Vector2(margin_uv+(cur_gauge-margin)*(1-margin_uv*2)/(1-margin*2),0);
			}else{
				verts[0]	=new Vector3(0,		1,	0);
				verts[1]	=new Vector3(0,		-1,	0);
				verts[2]	=new Vector3(margin,	1,	0);
				verts[3]	=new Vector3(margin,	-1,	0);
				verts[4]	=new Vector3(1-margin,	1,	0);
				verts[5]	=new Vector3(1-margin,	-1,	0);
				verts[6]	=new Vector3(cur_gauge,		1,	0);
				verts[7]	=new Vector3(cur_gauge,		-1,	0);

				uvs[0]		=new Vector2(0,			1);
				uvs[1]		=new Vector2(0,			0);
				uvs[2]		=new Vector2(margin_uv,		1);
				uvs[3]		=new Vector2(margin_uv,		0);
				uvs[4]		=new Vector2(1-margin_uv,		1);
				uvs[5]		=new Vector2(1-margin_uv,		0);
				uvs[6]		=new Vector2(1-margin_uv+(cur_gauge-(1-margin))*margin_uv/margin,1);
				uvs[7]		=new Vector2(1-margin_uv+(cur_gauge-(1-margin))*margin_uv/margin,0);
			}
			// Center maps 0..1 to -1..1; Left maps to 0..2, growing right from the pivot; Right
			// maps to 0..-2, growing left with the texture mirrored. Colors are refilled here so a
			// changed color shows on the next rebuild.
			if (alignH == AlignH.Center) {
				for (int i=0;i<8;i++){
					verts[i].x			-=0.5f;
					verts[i].x*=2;
					colors[i]=color;
				}
			} else if (alignH == AlignH.Left) {
				for (int i=0;i<8;i++){
					verts[i].x		*=2;
					colors[i]=color;
				}
			}else if (alignH == AlignH.Right) {
				for (int i=0;i<8;i++){
					verts[i].x		*=-2;
					colors[i]=color;
				}
			}
			
			
			mesh.vertices=verts;
			mesh.uv=uvs;
			mesh.colors32  = colors;
			mesh.normals=normals;
			mesh.triangles=tris;
			MarkGarbageCollect();
		}
		
		/// <summary>
		/// With no shader it returns before clearing update_mesh, so the pending rebuild happens
		/// once a shader is assigned.
		/// </summary>
		private void UpdateMesh(){
            if (shader==null){return;}
			if (update_mesh==false){return;}
			update_mesh=false;
			
			UpdateMesh_NoneClipped();
			bool is_this_new_mat=MatManager.RenewMaterial(mr,shader,texture,(int)render_queue+render_queue_offset);
            // While fading, the fade copy is rebuilt from whatever material the renderer holds
            // after renewal, so the fade colour is reapplied.
            if (alpha_fading==true){
                CreateAlphaFadingMaterial();
            }
		}

		/// <summary>
		/// Runs at the top of every LateUpdate but works once: fixed eight-vertex buffers with
		/// upward normals, and a dynamic mesh marked HideAndDontSave, the flag OnDestroy looks for.
		/// </summary>
		private void PrepareComponents(){
			if (prepared){return;}
			prepared=true;
			if (tr==null){
				tr=transform;
			}
			mf=GetComponent<MeshFilter>();
			mr=GetComponent<MeshRenderer>();
			verts=new Vector3[8];
			uvs=new Vector2[8];
			normals=new Vector3[8];
			colors=new Color32[8];
			for (int i=0;i<8;i++){
				verts[i]	=new Vector3(0,0,0);
				uvs[i]		=new Vector2(0,0);
				normals[i]	=new Vector3(0,1,0);
				colors[i]	=color;
			}
			mesh=new Mesh();
			mesh.MarkDynamic();
			mesh.vertices=verts;
			mesh.uv=uvs;
			mesh.colors32  = colors;
			mesh.normals=normals;
			mesh.triangles=tris;
			mesh.hideFlags=HideFlags.HideAndDontSave;
			mf.sharedMesh=mesh;
		}
		
		bool alpha_fading=false;
		Material alpha_fade_material=null;
		Color alpha_fading_color=Color.white;
		
		public void SetTexture(Texture tex){
			texture=tex;
			update_mesh=true;
		}
		/// <summary>
		/// Setting both values leaves UpdateGauge nothing to do, so the gauge jumps without
		/// animating.
		/// </summary>
		public void SetGaugeNow(float gauge){
			target_gauge=gauge;
			cur_gauge=gauge;
			update_mesh=true;
		}
		/// <summary>
		/// Only moves the target; UpdateGauge animates cur_gauge toward it over later frames.
		/// </summary>
		public void SetGauge(float gauge){
			target_gauge=gauge;
		}
		/// <summary>
		/// Empties the gauge at once through an immediate LateUpdate, where refresh_gauge makes
		/// UpdateGauge raise update_mesh though both values are 0, then sets the target so later
		/// frames animate up from zero.
		/// </summary>
		public void Refresh_N_Set(float gauge){
			target_gauge=0;
			cur_gauge=0;
			refresh_gauge=true;
			LateUpdate();
			target_gauge=gauge;

		}
		
		
		#region API

		/// <summary>
		/// Once a clipper is set, LateUpdate calls ClipSprite whenever the transform has moved.
		/// </summary>
		public override void SetClipper(Clipper c){
			clipper=c;
		}
		public override void SetParentClipper(Clipper c){
			clipper_parent=c;
		}
		/// <summary>
		/// Needs the renderer found by PrepareComponents and a material on it, else returns null.
		/// Any previous copy is destroyed first so only one exists; the new one copies the current
		/// material, takes the shader found by name, keeps the queue and applies
		/// alpha_fading_color.
		/// </summary>
		public override Material CreateAlphaFadingMaterial(){
			if (mr!=null){
				if(mr.sharedMaterial!=null){
					if (alpha_fade_material!=null){
						Destroy(alpha_fade_material);
						alpha_fade_material=null;
					}
					Material mat=new Material(mr.sharedMaterial);
					mat.shader=Shader.Find("DraleZa/UI/MaterialColor");
					mat.renderQueue=mr.sharedMaterial.renderQueue;
					mat.color=alpha_fading_color;
					mat.hideFlags=HideFlags.HideAndDontSave;
					mr.sharedMaterial=mat;
					alpha_fade_material=mat;
					
					return mat;
				}
			}
			return null;
		}
		
		/// <summary>
		/// The flag stays set even if no material could be made yet; UpdateMesh then creates it
		/// after the next renewal.
		/// </summary>
		public override void StartAlphaFading(Color start_color){
			alpha_fading=true;
            alpha_fading_color=start_color;
			var mat=CreateAlphaFadingMaterial();
		}
		
		
		/// <summary>
		/// Destroys the private copy and, when a shader is set, restores the MatManager material
		/// for the current shader, texture and queue.
		/// </summary>
		public override void EndAlphaFading(){
			alpha_fading=false;
			if (alpha_fade_material!=null){
				Destroy(alpha_fade_material);
				alpha_fade_material=null;
			}
			if (mr!=null){
				if (shader!=null){
					mr.sharedMaterial=MatManager.Find_n_Create(shader,texture,((int)render_queue+render_queue_offset));
				}
			}
		}
		
		/// <summary>
		/// Tints whatever material the renderer holds and remembers the colour, so a fade material
		/// rebuilt later starts from it.
		/// </summary>
		public override void SetAlphaFading(Color c){
			if (mr!=null){
				if(mr.sharedMaterial!=null){
					mr.sharedMaterial.color=c;
					alpha_fading_color=c;
				}
			}
		}
		/// <summary>
		/// Raising update_mesh makes UpdateMesh renew the material with the new queue.
		/// </summary>
		public override void MoveRenderQueueOffset(int delta){
			render_queue_offset+=delta;
			update_mesh=true;
		}
		#endregion
		
		/// <summary>
		/// Starts from the unclipped rect each call so clipping never compounds, and lets the
		/// clipper narrow rect and UVs in place. Invisible hides the renderer; other states show it
		/// and raise update_mesh unless the sprite was and still is Inside.
		/// </summary>
		protected void ClipSprite(){
			if (clipper!=null){
				v_begin_clipped=v_begin    - new Vector2(0.0f,0.0f);
				v_end_clipped=v_end        - new Vector2(0.0f,0.0f);
				uv_begin_clipped=uv_begin;
				uv_end_clipped=uv_end;
				
				var clip_state=clipper.ClipRect(tr,ref v_begin_clipped,ref v_end_clipped,ref uv_begin_clipped,ref uv_end_clipped);
				
				if (clip_state==ClipState.Invisible){
					mr.enabled=false;
					last_clip_state=clip_state;
				}else{
					mr.enabled=true;
					
					if (clip_state==ClipState.Inside && last_clip_state==ClipState.Inside){return;}
					if (clip_state==ClipState.Invisible && last_clip_state==ClipState.Invisible){return;}
					last_clip_state=clip_state;
					update_mesh=true;
				}
			}
		}
		/// <summary>
		/// The flag is cleared first, so with no shader or texture nothing is built until
		/// rebuild_sprite is raised again. Caching shader, texture and colour keeps the next
		/// edit-mode check from seeing them as changes; the rect spans x -1..1, y 1..-1 with UVs
		/// 0..1.
		/// </summary>
		protected void MakeSprite(){
			rebuild_sprite=false;
			if (shader==null || texture==null){
				return;
			}
			last_shader			=shader;
			last_texture		=texture;
			last_color			=color;
			
			v_begin				=new Vector2(0,			1);
			v_end				=new Vector2(1,			-1);

			v_begin.x               = (v_begin.x            - 0.5f)*2;
			v_end.x                 = (v_end.x              - 0.5f)*2;
            
			uv_begin			=new Vector2(0,			0);
			uv_end				=new Vector2(1,			1);
			
			v_begin_clipped=v_begin;
			v_end_clipped=v_end;
			uv_begin_clipped=uv_begin;
			uv_end_clipped=uv_end;
			
			
			
			// Overwriting last_pos makes the clip block in LateUpdate run again unless the
			// transform sits exactly at this point.
			last_pos			=new Vector2(-1.111f,		-1.12313f);
			update_mesh=true;
			
			
		}
        /// <summary>
        /// Looks up the MeshFilter afresh, since the cached one is null if PrepareComponents never
        /// ran, and destroys only a mesh flagged HideAndDontSave, detaching it first;
        /// DestroyImmediate also works in edit mode, where Destroy cannot be used.
        /// </summary>
        public virtual void OnDestroy(){
            MeshFilter mf=GetComponent<MeshFilter>();
            if (mf.sharedMesh!=null){
                if (mf.sharedMesh.hideFlags==HideFlags.HideAndDontSave){
                    var m=mf.sharedMesh;
                    mf.sharedMesh=null;
                    DestroyImmediate(m);
                }
            }
        }
	}
}
