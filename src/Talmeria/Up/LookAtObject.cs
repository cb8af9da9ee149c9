/*
 * Turns the object each frame to face lookAtTarget, with the target's height replaced by its own
 * when isStaticY is set, then adds rotationAdjust to its local Euler angles; with no target it
 * does nothing.
 */
using UnityEngine;
using Talmeria.Up;

namespace Talmeria.Up {
public class LookAtObject : UpBehaviour {
  public GameObject lookAtTarget;
  public Vector3 upVector = Vector3.up;
  public Vector3 rotationAdjust = Vector3.zero;
  public bool isStaticY = true;

  void Update() {
    if(lookAtTarget) {
      Vector3 targetPos = lookAtTarget.transform.position;
      if(isStaticY)
        targetPos.y = transform.position.y;

      transform.LookAt(targetPos, upVector);
      transform.localEulerAngles += rotationAdjust;
    }
  }
}
}
