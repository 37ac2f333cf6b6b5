/*
 * Sways an object around the local position, scale and rotation it has at Start, with each axis
 * following its own sine wave. Start records those rest values. It picks a per-frame routine: a
 * delay phase if startTime is nonzero, otherwise motion. It also binds each of the nine axes to
 * either the sine function or a pass-through. Once the delay elapses, UpdateMove replaces the
 * delay routine and feeds every axis through its bound function.
 */
using UnityEngine;

public class BreathMove : MonoBehaviour {
	public float startTime;

	public Vector3 posMoveRadius;
	public Vector3 posMoveSpeed;

	public Vector3 sclMoveRadius;
	public Vector3 sclMoveSpeed;

	public Vector3 rotMoveRadius;
	public Vector3 rotMoveSpeed;

	private Vector3 posDef;
	private Vector3 sclDef;
	private Vector3 rotDef;

	private float curve;
	private float timer;

	private Vector3 tempVec;

	/// <summary>
	/// Holds the routine Update calls; it is swapped at most once, from UpdateTime to UpdateMove.
	/// </summary>
	private System.Action update;

	/// <summary>
	/// Each axis delegate takes the current value, rest value, radius and speed; they are bound
	/// only in Start, so changing a speed later does not rebind them.
	/// </summary>
	private System.Func<float,float,float,float,float> updatePosX;
	private System.Func<float,float,float,float,float> updatePosY;
	private System.Func<float,float,float,float,float> updatePosZ;
	private System.Func<float,float,float,float,float> updateSclX;
	private System.Func<float,float,float,float,float> updateSclY;
	private System.Func<float,float,float,float,float> updateSclZ;
	private System.Func<float,float,float,float,float> updateRotX;
	private System.Func<float,float,float,float,float> updateRotY;
	private System.Func<float,float,float,float,float> updateRotZ;

	// Use this for initialization
	void Start () {
		posDef = transform.localPosition;
		sclDef = transform.localScale;
		rotDef = transform.localEulerAngles;

		if (startTime != 0) {
			update = UpdateTime;
		} else {
			update = UpdateMove;
		}

		// A zero speed binds the pass-through, so that axis keeps whatever value the transform
		// already has, even with a nonzero radius.
		if (posMoveSpeed.x != 0) {
			updatePosX = UpdateValue;
		} else {
			updatePosX = UpdateValueDummy;
		}
		if (posMoveSpeed.y != 0) {
			updatePosY = UpdateValue;
		} else {
			updatePosY = UpdateValueDummy;
		}
		if (posMoveSpeed.z != 0) {
			updatePosZ = UpdateValue;
		} else {
			updatePosZ = UpdateValueDummy;
		}

		if (sclMoveSpeed.x != 0) {
			updateSclX = UpdateValue;
		} else {
			updateSclX = UpdateValueDummy;
		}
		if (sclMoveSpeed.y != 0) {
			updateSclY = UpdateValue;
		} else {
			updateSclY = UpdateValueDummy;
		}
		if (sclMoveSpeed.z != 0) {
			updateSclZ = UpdateValue;
		} else {
			updateSclZ = UpdateValueDummy;
		}

		if (rotMoveSpeed.x != 0) {
			updateRotX = UpdateValue;
		} else {
			updateRotX = UpdateValueDummy;
		}
		if (rotMoveSpeed.y != 0) {
			updateRotY = UpdateValue;
		} else {
			updateRotY = UpdateValueDummy;
		}
		if (rotMoveSpeed.z != 0) {
			updateRotZ = UpdateValue;
		} else {
			updateRotZ = UpdateValueDummy;
		}
	}

	// Update is called once per frame
	void Update () {
		update();
	}

	void UpdateTime () {
		timer += Time.deltaTime;
		// Motion starts on the frame after the switch, with curve still at zero; a negative
		// startTime switches on the first frame.
		if (timer >= startTime) {
			update = UpdateMove;
		}
	}

	void UpdateMove () {
		// curve counts the seconds of motion without wrapping, so an axis of any speed sways
		// smoothly.
		curve += Time.deltaTime;

		tempVec = transform.localPosition;
		tempVec.x = updatePosX(tempVec.x, posDef.x, posMoveRadius.x, posMoveSpeed.x);
		tempVec.y = updatePosY(tempVec.y, posDef.y, posMoveRadius.y, posMoveSpeed.y);
		tempVec.z = updatePosZ(tempVec.z, posDef.z, posMoveRadius.z, posMoveSpeed.z);
		transform.localPosition = tempVec;

		tempVec = transform.localScale;
		tempVec.x = updateSclX(tempVec.x, sclDef.x, sclMoveRadius.x, sclMoveSpeed.x);
		tempVec.y = updateSclY(tempVec.y, sclDef.y, sclMoveRadius.y, sclMoveSpeed.y);
		tempVec.z = updateSclZ(tempVec.z, sclDef.z, sclMoveRadius.z, sclMoveSpeed.z);
		transform.localScale = tempVec;

		// Sine-driven axes are rebuilt from rotDef, so the Euler angles read back here only matter
		// for pass-through axes.
		tempVec = transform.localEulerAngles;
		tempVec.x = updateRotX(tempVec.x, rotDef.x, rotMoveRadius.x, rotMoveSpeed.x);
		tempVec.y = updateRotY(tempVec.y, rotDef.y, rotMoveRadius.y, rotMoveSpeed.y);
		tempVec.z = updateRotZ(tempVec.z, rotDef.z, rotMoveRadius.z, rotMoveSpeed.z);
		transform.localEulerAngles = tempVec;
	}

	/// <summary>
	/// Speed is in radians per second and the current value is ignored; for example, defValue 1,
	/// radius 0.5, speed 2 and curve 0.785 give sin(1.57) = 1, so the result is 1.5.
	/// </summary>
	float UpdateValue (float floatValue, float defValue, float radius, float speed) {
		float value = Mathf.Sin(curve * speed);
		return defValue + value * radius;
	}
	float UpdateValueDummy (float floatValue, float defValue, float radius, float speed) {
		return floatValue;
	}
}
