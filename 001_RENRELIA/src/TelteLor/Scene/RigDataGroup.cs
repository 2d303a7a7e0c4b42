using UnityEngine;

namespace TelteLor.Scene
{
	/// <summary>
	/// Only holds references to RigData components; this component has no behaviour of its own.
	/// </summary>
	public class RigDataGroup : MonoBehaviour
	{
		public RigData[]	rig_datas;
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
	}
}
