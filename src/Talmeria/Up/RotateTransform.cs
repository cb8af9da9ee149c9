/*
 * Spins the object every frame about one local axis, with speed in full turns per second.
 */
using UnityEngine;

namespace Talmeria.Up {
public class RotateTransform : UpBehaviour
{
	public enum SelectVector
	{
		X,
		Y,
		Z
	}

	public SelectVector selVec = SelectVector.Y;
	
	public float speed = 2f;
	
	void Update()
	{
		switch( this.selVec )
		{
		case SelectVector.X:
			// Multiplying by 360 turns speed into degrees, so speed 2 gives 720 degrees per
			// second. Rotate uses local axes by default.
			this.transform.Rotate(Vector3.right, Time.deltaTime * this.speed * 360);
			break;
		case SelectVector.Y:
			this.transform.Rotate(Vector3.up, Time.deltaTime * this.speed * 360);
			break;
		case SelectVector.Z:
			this.transform.Rotate(Vector3.forward, Time.deltaTime * this.speed * 360);
			break;
		}
	}
}

} // namespace Talmeria.Up
