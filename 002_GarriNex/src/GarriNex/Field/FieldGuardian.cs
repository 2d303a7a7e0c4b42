using UnityEngine;
using System.Collections;
using A;

namespace GarriNex.Field
{
	/// <summary>
	/// A guardian fighting beside the character on the field.
	/// </summary>
	public class FieldGuardian : MonoBehaviour
	{
	}
}
