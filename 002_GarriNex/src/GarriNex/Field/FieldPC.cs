using UnityEngine;
using System.Collections;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// A player character on the field (FieldPC_Warrior, FieldPC_Wizard derive from it): its data
	/// and the dummy its status markers hang on.
	/// </summary>
	public class FieldPC : MonoBehaviour
	{
		public atj char_data;
		public Transform status_head_dummy;
	}
}
