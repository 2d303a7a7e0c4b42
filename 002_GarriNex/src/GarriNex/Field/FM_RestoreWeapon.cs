/*
 * Watches the sibling FieldMonster's step and reapplies the weapon attachment's local transform
 * when the step becomes AttackEnd or Idle.
 */
using UnityEngine;
using TelteLor.Scene;

namespace GarriNex.Field {
[RequireComponent(typeof(FieldMonster))]
public class FM_RestoreWeapon : MonoBehaviour {

	public ChildAttachData target_weapon;

	FieldMonster fm;
	FieldMonster.Step last_step;

	void Awake () {
		fm = GetComponent<FieldMonster>();
	}

	void Start () 
	{
	}
	
	void Update () 
	{
		// Acts only on a step change, so the transform is applied once per transition rather than
		// every frame.
		if(last_step != fm.GetStep()) {
			last_step = fm.GetStep();

			if( fm.GetStep() == FieldMonster.Step.AttackEnd
			 || fm.GetStep() == FieldMonster.Step.Idle) {
				target_weapon.ApplyLocalTransform();
			}
		}
	}
}

}
