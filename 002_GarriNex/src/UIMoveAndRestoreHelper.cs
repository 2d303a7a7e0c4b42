/*
 * Slides move_target's local position from positions_org to positions_dest and back, a step per
 * frame. MoveStart begins the trip out, which settles in Hold; Restore brings it back, ending in
 * Non.
 */
using UnityEngine;

public class UIMoveAndRestoreHelper : MonoBehaviour {
	public enum Step
	{
		Non,
		Move,
		Hold,
		Restore
	}
	public Transform move_target;

	public Vector3 positions_org;
	public Vector3 positions_dest;

	public float speed = 0.5f;

	Step _step = Step.Non;

	public Step RunStep
	{
		get {
			return _step;
		}
	}

	// Update is called once per frame
	void Update () {
		// speed is in local units per second; scaling by deltaTime keeps the motion the same at
		// any frame rate.
		float speed_moving = speed * Time.deltaTime;

		switch(_step)
		{
		case Step.Move:
			move_target.localPosition = Vector3.MoveTowards(move_target.localPosition, positions_dest, speed_moving);

			// Exact equality is reached because MoveTowards returns the target itself once the
			// remaining distance fits within one step.
			if(move_target.localPosition == positions_dest) _step = Step.Hold; 
			break;
			
		case Step.Restore:
			move_target.localPosition = Vector3.MoveTowards(move_target.localPosition, positions_org, speed_moving);
			if(move_target.localPosition == positions_org)
				_step = Step.Non;
			break;
		}	
	}

	public void Reset()
	{
		_step = Step.Non;
		move_target.localPosition = positions_org;
	}

	public void SetMoveDest()
	{
		_step = Step.Hold;
		move_target.localPosition = positions_dest;
	}

	public bool MoveStart(bool force)
	{
		// Unless forced, a move starts only from Non.
		if(_step != Step.Non && force == false)
			return false;

		_step = Step.Move;
		return true;
	}

	public bool Restore(bool force)
	{
		if(_step != Step.Hold && force == false)
			return false;

		_step = Step.Restore;
		return true;
	}
}
