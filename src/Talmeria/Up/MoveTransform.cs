/*
 * Moves the object every frame along one of its own local axes at a steady speed.
 */
using UnityEngine;

namespace Talmeria.Up {
public class MoveTransform : UpBehaviour
{
	public enum SelectVector
	{
		FORWARD,
		LEFT,
		RIGHT,
		BACK
	}

	public SelectVector selVec;

	public float speed = 2;

	void Update()
	{
		Vector3 pos = this.transform.position;
		switch( this.selVec )
		{
		case SelectVector.FORWARD:
			// Scaling by Time.deltaTime makes speed world units per second. For example, speed 2
			// at 50 fps moves 0.04 units per frame.
			pos += this.transform.forward * Time.deltaTime * speed;
			break;
		case SelectVector.BACK:
			pos += -this.transform.forward * Time.deltaTime * speed;
			break;
		case SelectVector.LEFT:
			pos += -this.transform.right * Time.deltaTime * speed;
			break;
		case SelectVector.RIGHT:
			pos += this.transform.right * Time.deltaTime * speed;
			break;
		}
		this.transform.position = pos;
	}
}

} // namespace Talmeria.Up
