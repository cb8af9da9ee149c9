/*
 * Each late frame, discards the object's rotation and points it along a fixed world-space
 * direction.
 */
using UnityEngine;

namespace Talmeria.Up {
public class LookAtStatic : UpBehaviour
{
	public Vector3 lookWorldVector = Vector3.forward;
	
	void LateUpdate ()
	{
		transform.eulerAngles = Vector3.zero;
		transform.LookAt(transform.position + lookWorldVector);
	}
}

} // namespace Talmeria.Up
