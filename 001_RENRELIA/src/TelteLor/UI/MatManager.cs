/*
 * Shares materials among renderers. In play mode Find_n_Create looks a material up by render
 * queue, main texture and shader in a static dictionary, creating and storing one only when none
 * matches; edit mode always creates a fresh uncached material. RenewMaterial swaps a renderer's
 * material only when those properties differ, and DiscardMaterial removes and destroys one entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelteLor.UI {
	public class MatCompare : IEqualityComparer<Material> {
		public bool Equals (Material x, Material y) {
			if (x.renderQueue!=y.renderQueue) {
				return false;
			}
			if (x.mainTexture!=y.mainTexture) {
				return false;
			}
			if (x.shader!=y.shader) {
				return false;
			}
			return true;
		}
		/// <summary>
		/// Equal materials share a texture, so hashing only its instance id keeps equal keys
		/// together; every material without a texture hashes to 1.
		/// </summary>
		public int GetHashCode (Material obj) {
			if (obj.mainTexture==null) {
				return (int)1;
			}
			return (int)(obj.mainTexture.GetInstanceID()%255);
		}
	}

	public class MatManager {
		static Dictionary<Material, Material> ms=new Dictionary<Material, Material>(new MatCompare());
		static Material temp_value;

		/// <summary>
		/// Only forgets the entries; the materials themselves are not destroyed.
		/// </summary>
		public static void CleanUp () {
			ms.Clear();
		}

		public static Material Find_n_Create (Shader shader, Texture tex, int render_queue) {
			if (shader==null) {
				return null;
			}
			if(Application.isPlaying==false) {
				return MakeNewMaterial(shader, tex, render_queue);
			}

			// One reused scratch material serves as the lookup key, so a search allocates nothing;
			// it is never stored.
			if (temp_value==null) {
				temp_value=new Material(Shader.Find("DraleZa/UI/Basic"));
			}
			temp_value.shader=shader;
			temp_value.mainTexture=tex;
			temp_value.renderQueue=render_queue;
			temp_value.hideFlags=HideFlags.HideAndDontSave;
			if (ms.ContainsKey(temp_value)==false) {
				Material mat=MakeNewMaterial(shader, tex, render_queue);
				// The new material is both key and value, so later lookups with equal properties
				// return this instance.
				ms.Add(mat, mat);
				return mat;
			}
			return ms[temp_value];
		}

		public static Material MakeNewMaterial (Shader shader, Texture tex, int render_queue) {
			Material mat=new Material(shader);
			if (tex!=null) {
				mat.mainTexture=tex;
			}
			mat.renderQueue=render_queue;
			mat.hideFlags=HideFlags.HideAndDontSave;
			return mat;
		}

		public static bool CheckEqual (Material t, Shader shader, Texture tex, int render_queue) {
			if (t.renderQueue==render_queue && t.mainTexture==tex && t.shader==shader) {
				return true;
			}
			else {
				return false;
			}
		}

		public static bool RenewMaterial (Renderer r, Shader shader, Texture tex, int render_queue) {
			if (r.sharedMaterial==null) {
				r.sharedMaterial=Find_n_Create(shader, tex, render_queue);
				return true;
			}
			else {
				if (CheckEqual(r.sharedMaterial, shader, tex, render_queue)==true) {
					return false;
				}
				else {
					r.sharedMaterial=Find_n_Create(shader, tex, render_queue);
					return true;
				}
			}
		}

		public static void DiscardMaterial (Material t) {
			if (t==null) {
				return;
			}
			ms.Remove(t);
			Object.DestroyImmediate(t);
		}
	}
}
