using UnityEngine;
using TelteLor.Scene;

namespace GarriNex.Effect
{
	/// <summary>
	/// Only holds references; Start and Update do nothing.
	/// </summary>
	public class Effect_Control : MonoBehaviour 
	{
		public DelayStartAnimation ctrl_ani_delay_start;
		public Transform real_obj;
		public Collider obj_collider;
	
		// Use this for initialization
		void Start () {
		
		}
	
		// Update is called once per frame
		void Update () {
		
		}
	}
}
