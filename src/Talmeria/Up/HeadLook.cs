/*
 * Turns a chain of transforms toward a target point in LateUpdate, after the pose for the frame
 * has been set. Each BendingSegment names a chain from firstTransform down to lastTransform, with
 * angle limits and a responsiveness. ReSetupSegment, run from Start, stores reference look and up
 * directions in the parent space of the first bone, adds two helper children under the last bone
 * to track its facing, and measures the chain length. Each frame LateUpdate computes horizontal
 * and vertical angles to the target. It reduces them by thresholds and clamps them against limits
 * shrunk by how far headNub already points away. It then smooths the angles and spreads the
 * resulting rotation over the bones of the chain.
 */
using UnityEngine;

namespace Talmeria.Up
{
	/// <summary>
	/// Limits, smoothing settings and per-frame state for one chain of bones.
	/// </summary>
	[System.Serializable]
	public class BendingSegment
	{
		public Transform firstTransform;
		public Transform lastTransform;
		public float thresholdAngleDifference = 30; // The difference between the origin source rotate head and rotate target
		public float bendingMultiplier = 1;
		public float maxBendingAngleH = 55; // Horizontal Max angle
		public float maxBendingAngleV = 40; // Vertical Max angle
		public float maxBendingAngleV_UP = 40; // Vertical Max angle
		/// <summary>
		/// Added to the global ramp and scaled by it to give adjustedForRespons, the per-second
		/// lerp rate of the angles.
		/// </summary>
		public float responsiveness = 7;
		/// <summary>
		/// effectBeginRot and lastRot are sized to chainLength and filled with the chain's local
		/// rotations in ReSetupSegment.
		/// </summary>
		public Quaternion[] effectBeginRot; 
		public Quaternion[] lastRot; 
		public float maxAngleDifference; // The max angle difference between the origin source rotate head and rotate target
		
		/// <summary>
		/// Set once the smoothed angles have converged within 0.01 degrees; while set, target
		/// changes under 5 degrees are taken directly instead of smoothed.
		/// </summary>
		internal bool locking;
		/// <summary>
		/// Smoothed angles in degrees that are actually applied; they persist between frames.
		/// </summary>
		internal float angleH;
		internal float angleV;
		internal Vector3 dirUp;
		internal Vector3 referenceDefaultLookDir;
		internal Vector3 referenceLookDir;
		internal Vector3 referenceDefaultUpDir;
		internal Vector3 referenceUpDir;
		/// <summary>
		/// Helper children one unit from lastTransform, along world forward and world up at setup
		/// time; since they move with the bone, their offsets give its current look and up.
		/// </summary>
		internal Transform transformLook;
		internal Transform transformUP;
		/// <summary>
		/// Number of transforms from lastTransform up to firstTransform inclusive, or up to the
		/// root if firstTransform is not an ancestor.
		/// </summary>
		internal int chainLength;
		internal Quaternion[] origRotations;
		internal float adjustedForRespons;
		internal Quaternion firstOriginRotation; //The middle rotation value of head. 
	}

	[System.Serializable]
	public class NonAffectedJoints
	{
		public Transform joint;
		public float effect;
	}
	
	public class HeadLook : UpBehaviour
	{
		public Transform rootNode;
		public Transform spineNode; //To gather info on head position
		
		public BendingSegment[] segments;
		
		/// <summary>
		/// A single field shared by all segments: set to firstTransform's position at setup, then
		/// each frame moved halfway toward the segment's lastTransform.
		/// </summary>
		Vector3 vHeadPosAverage;
		
		public Transform headNub;
		public Vector3 headLookVector = Vector3.forward; //The local vector which points out of the face of the model
		public Vector3 headUpVector = Vector3.up; //The local vector which points up accordingt to the model
		
		public Vector3 target; //The position the head should look at
		public Transform targetObj;
		
		public float globalResponsiveness; //Used to adjust the response speed of the bones based on their 'responsiveness' variable
		/// <summary>
		/// Ramps from 0 toward 1 in LateUpdate, easing every segment's response in.
		/// </summary>
		float applyGlobalResponsiveness;
		
		
		public float GlobalResponsiveness
		{
			get
			{
				return globalResponsiveness;
			}
			set
			{
				// A changed value restarts the ramp at zero, which makes every adjustedForRespons
				// zero until LateUpdate raises the ramp; segments must already be assigned.
				if(globalResponsiveness != value)
					applyGlobalResponsiveness = 0f;
				globalResponsiveness = value;
				for(int i = 0; i < segments.Length; i++)
					segments[i].adjustedForRespons = (segments[i].responsiveness + applyGlobalResponsiveness) * applyGlobalResponsiveness;
			}
		}
		
		Quaternion headOrigionRotation;
		
		protected bool isShow;
		public bool IsShow
		{
			get
			{
				return isShow;
			}
			
			set
			{
				isShow = value;
			}
		}
		
		
		void Start () 
		{
			if(rootNode == null)
				rootNode = transform.root;
			
			isShow = true;
			
			// Runs before SetupSegment; both use the segments array.
			GlobalResponsiveness = 0f;
			
			SetupSegment();
		}
		
		public void SetupSegment()
		{
			ReSetupSegment();
		}
		
		//트랜스폼 정보를 다시 읽는다.(체인 길이 정보 픽스) 
		protected void ReSetupSegment()
		{
			
			// Every call creates new helper objects under each last bone, so calling it again adds
			// more children.
			for(int z = 0; z < segments.Length; z++)
			{
				BendingSegment segment = segments[z];
				
				// firstTransform must have a parent; directions are stored in that parent's space
				// so they stay valid when the parent moves.
				Quaternion firstParentRotation = segment.firstTransform.parent.rotation;
				Quaternion invFirstInitRotation = Quaternion.Inverse(firstParentRotation);
				vHeadPosAverage = segment.firstTransform.position;
				
				//Look Vector
				segment.referenceDefaultLookDir = segment.referenceLookDir = invFirstInitRotation * rootNode.rotation * headLookVector.normalized;
				//Up Vector
				segment.referenceDefaultUpDir = segment.referenceUpDir = invFirstInitRotation * rootNode.rotation * headUpVector.normalized;
				
				
				GameObject upRef = new GameObject("headLookRef_UP");
				upRef.transform.parent = segment.lastTransform;
				upRef.transform.position = segment.lastTransform.position + Vector3.up * 1;
				segment.transformUP = upRef.transform;
				
				GameObject lookRef = new GameObject("headLookRef_LOOK");
				lookRef.transform.parent = segment.lastTransform;
				lookRef.transform.position = segment.lastTransform.position + Vector3.forward * 1;
				segment.transformLook = lookRef.transform;
				
				
				segment.angleH = 0;
				segment.angleV = 0;
				segment.dirUp = segment.referenceUpDir;
				
				
				segment.firstOriginRotation = segment.firstTransform.localRotation;
				
				// Example: lastTransform whose parent is firstTransform gives chainLength 2.
				segment.chainLength = 1;
				Transform tempLastTransform = segment.lastTransform;
				
				while(tempLastTransform != segment.firstTransform && tempLastTransform != tempLastTransform.root)
				{
					segment.chainLength++;
					tempLastTransform = tempLastTransform.parent;
				}
				
				segment.origRotations = new Quaternion[segment.chainLength];
				segment.effectBeginRot = new Quaternion[segment.chainLength];
				segment.lastRot = new Quaternion[segment.chainLength];
				tempLastTransform = segment.lastTransform;
				// Filled from the last bone upward, so index 0 holds the topmost bone of the
				// chain.
				for (int i = segment.chainLength - 1; i >= 0; i--)
				{
					segment.origRotations[i] = tempLastTransform.localRotation;
					segment.effectBeginRot[i] = tempLastTransform.localRotation;
					segment.lastRot[i] = tempLastTransform.localRotation;
					tempLastTransform = tempLastTransform.parent;
				}
			}
		}
		
		public void SetMaxBlendingAngle(float h, float v)
		{
			// Only the first segment's limits change.
			segments[0].maxBendingAngleH = h;
			segments[0].maxBendingAngleV = v;
		}
		
		void LateUpdate () //You need to change this function to match your skeleton structure
		{
			// Example: from 0 with deltaTime 0.016 the ramp becomes 0.016, so responsiveness 7
			// gives (7 + 0.016) * 0.016 ≈ 0.11.
			applyGlobalResponsiveness = Mathf.Lerp(applyGlobalResponsiveness, 1, Time.deltaTime);
			for(int z = 0; z < segments.Length; z++) {
				segments[z].adjustedForRespons = (segments[z].responsiveness + applyGlobalResponsiveness) * applyGlobalResponsiveness;
			}
			
			// With zero deltaTime, for example while paused, no bones are rotated this frame.
			if(Time.deltaTime == 0)
				return;
			
			for(int z = 0; z < segments.Length; z++)
			{
				BendingSegment segment = segments[z];
				
				float angleV = 0;
				float angleH = 0;
				
				Quaternion firstParentRotation = segment.firstTransform.parent.rotation;
				Quaternion invFirstInitRotation = Quaternion.Inverse(firstParentRotation);
				
				
				/*
				 * Common Calculation
				 */
				segment.referenceLookDir = invFirstInitRotation * (segment.transformLook.position - segment.lastTransform.transform.position).normalized;
				// The current look and up directions come from the helper objects, in the first
				// bone's parent space.
				segment.referenceUpDir = invFirstInitRotation * (segment.transformUP.position - segment.lastTransform.transform.position).normalized;
				
				// When isShow is false, both target angles stay 0, so smoothing returns the chain
				// to rest.
				if(isShow)
				{
					if(targetObj != null)
						target = targetObj.position;
					
					Vector3 cameraDir = target;
					float maxBendingAngleH = segment.maxBendingAngleH;
					float maxBendingAngleV = segment.maxBendingAngleV;
					
					// * Calculate Direction we should look at
					vHeadPosAverage = (vHeadPosAverage + segment.lastTransform.position) * .5f;
					
					Vector3 vSelfToDir = (cameraDir - vHeadPosAverage).normalized;
					cameraDir = vHeadPosAverage + vSelfToDir * 100.0f;
					
					Vector3 vDirFirstSpace = invFirstInitRotation * vSelfToDir;
					// Signed horizontal angle between the current look and the target direction,
					// measured around the up direction.
					angleH = AngleAroundAxis(segment.referenceLookDir, vDirFirstSpace, segment.referenceUpDir);
					
					Vector3 referenceHDir = Vector3.Cross(segment.referenceUpDir, vDirFirstSpace);
					Vector3 right = vDirFirstSpace - Vector3.Project(vDirFirstSpace, segment.referenceUpDir);
					// right is the target direction with its up component removed, so this angle
					// around the sideways axis gives the target's elevation.
					angleV = AngleAroundAxis(right, vDirFirstSpace, referenceHDir);
					
					// Only the part beyond the threshold remains, with its sign kept: angleH 50
					// and threshold 30 give 20, while angleH -10 gives 0.
					float thresholdComp1 = Mathf.Max(0, Mathf.Abs(angleH) - segment.thresholdAngleDifference) * Mathf.Sign(angleH);
					float thresholdComp2 = Mathf.Max(0, Mathf.Abs(angleV) - segment.thresholdAngleDifference) * Mathf.Sign(angleV);
					
					{ // this point is why the head turns backwards so much
						// Takes the larger of the threshold-reduced angle times
						// |bendingMultiplier| and the angle minus maxAngleDifference: 50, 30,
						// multiplier 1 and maxAngleDifference 0 give max(20, 50) = 50.
						angleH = Mathf.Max(Mathf.Abs(thresholdComp1) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleH) - segment.maxAngleDifference) * Mathf.Sign(angleH) * Mathf.Sign(segment.bendingMultiplier);
						angleV = Mathf.Max(Mathf.Abs(thresholdComp2) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleV) - segment.maxAngleDifference) * Mathf.Sign(angleV) * Mathf.Sign(segment.bendingMultiplier);
					}
					
					float orgAngleH = angleH;
					angleH = Mathf.Clamp(angleH, -maxBendingAngleH, maxBendingAngleH);
					angleV = Mathf.Clamp(angleV, -maxBendingAngleV, maxBendingAngleV);
					
					float rotateAngleH = 0;
					float rotateAngleV = 0;
					
					// * head angle
					Vector3 vSelfToDirHeadNub = (headNub.transform.position - vHeadPosAverage).normalized;
					
					Vector3 vDirFirstSpaceHeadNub = invFirstInitRotation * vSelfToDirHeadNub;
					rotateAngleH = AngleAroundAxis(segment.referenceDefaultLookDir, vDirFirstSpaceHeadNub, segment.referenceDefaultUpDir);
					
					Vector3 referenceHHeadNub = Vector3.Cross(segment.referenceDefaultUpDir, vDirFirstSpaceHeadNub);
					Vector3 rightHeadNub = vDirFirstSpaceHeadNub - Vector3.Project(vDirFirstSpaceHeadNub, segment.referenceDefaultUpDir);
					rotateAngleV = AngleAroundAxis(rightHeadNub, vDirFirstSpaceHeadNub, referenceHHeadNub);
					
					// Example: maxBendingAngleH 55 with the nub already at 20 leaves 35; a
					// negative rotateAngleV of -10 widens the downward limit from 40 to 50, and a
					// positive one shrinks the upward limit.
					float adjustableMaxBendingAngleH = (segment.maxBendingAngleH - Mathf.Abs(rotateAngleH));
					float adjustableMaxBendingAngleV = (segment.maxBendingAngleV);
					float adjustableMaxBendingAngleV_UP = (segment.maxBendingAngleV_UP);
					if(rotateAngleV < 0)
						adjustableMaxBendingAngleV -= rotateAngleV;
					else
						adjustableMaxBendingAngleV_UP -= rotateAngleV;
					
					if(adjustableMaxBendingAngleH < 0) adjustableMaxBendingAngleH = 0;
					if(adjustableMaxBendingAngleV < 0) adjustableMaxBendingAngleV = 0;
					if(adjustableMaxBendingAngleV_UP < 0) adjustableMaxBendingAngleV_UP = 0;
					
					angleH = Mathf.Clamp(angleH, -adjustableMaxBendingAngleH, adjustableMaxBendingAngleH);
					
					angleV = Mathf.Clamp(angleV, -adjustableMaxBendingAngleV, adjustableMaxBendingAngleV_UP);
					
					
					// Radial clamp: angleH 30 and angleV 40 with an allowance of 45 give magnitude
					// 50, which is scaled down to (27, 36).
					if(new Vector2(angleH, angleV).magnitude >= adjustableMaxBendingAngleH) {
						Vector2 adjustAngle = new Vector2(angleH, angleV).normalized * adjustableMaxBendingAngleH;
						angleH = adjustAngle.x;
						angleV = adjustAngle.y;
					}
					
					// With both target and stored angles at rest, the smoothing and the rotation
					// are skipped; otherwise a horizontal sign flip while the raw angle exceeds
					// 160 degrees keeps the previous angleH, so the head does not swing across
					// when the target passes behind.
					if(angleH == 0 && angleV == 0 && Mathf.Abs(segment.angleH) < 0.001f && Mathf.Abs(segment.angleV) < 0.001f)
						continue;
					else if(Mathf.Abs(segment.angleH) / segment.angleH != Mathf.Abs(angleH) / angleH && Mathf.Abs(orgAngleH) > 160){
						angleH = segment.angleH;
					}
					
					if(segment.locking) {
						if(Mathf.Abs(segment.angleH - angleH) < 5 && Mathf.Abs(segment.angleV - angleV) < 5) {
							segment.angleH = angleH;
							segment.angleV = angleV;
						}
					}
				}
				
				// Example: adjustedForRespons 7 and deltaTime 0.02 move each angle 14% of the way
				// toward its target.
				segment.angleH = Mathf.Lerp(segment.angleH, angleH, Time.deltaTime * segment.adjustedForRespons);
				segment.angleV = Mathf.Lerp(segment.angleV, angleV, Time.deltaTime * segment.adjustedForRespons);
				
				if(Mathf.Abs(segment.angleH - angleH) < 0.01f && Mathf.Abs(segment.angleV - angleV) < 0.01f) {
					segment.locking = true;
				}
				else {
					segment.locking = false;
				}
				
				// apply rotation
				Vector3 referenceH = Vector3.Cross(segment.referenceUpDir, segment.referenceLookDir);
				// The reference look is rotated by the smoothed angles and made orthonormal with
				// the reference up.
				Vector3 dirLook = Quaternion.AngleAxis(segment.angleH, segment.referenceUpDir) * Quaternion.AngleAxis(segment.angleV, referenceH) * segment.referenceLookDir;
				Vector3 dirUp = segment.referenceUpDir;
				Vector3.OrthoNormalize(ref dirLook, ref dirUp);
				Vector3 newDirLook = dirLook;
				// The up direction blends toward the new up at a rate of deltaTime * 5 and is then
				// made orthonormal to the look direction again.
				segment.dirUp = Vector3.Slerp(segment.referenceUpDir, dirUp, Time.deltaTime * 5.0f);
				Vector3.OrthoNormalize(ref newDirLook, ref segment.dirUp);
				
				
				
				// World rotation that carries the reference look/up frame onto the new one.
				Quaternion realDirLook = firstParentRotation * Quaternion.LookRotation(newDirLook, segment.dirUp) * Quaternion.Inverse(firstParentRotation * Quaternion.LookRotation(segment.referenceLookDir, segment.referenceUpDir));
				
				// Each bone receives 1/chainLength of the rotation in world space; rotating a
				// parent also moves its children, so with chainLength 2 the first bone turns half
				// and the last bone turns the full amount.
				Quaternion totalRotation = Quaternion.Slerp(Quaternion.identity, realDirLook, 1f / segment.chainLength);
				
				Transform currTransform = segment.lastTransform;
				for(int i = 0; i < segment.chainLength; i++)
				{
					currTransform.rotation = totalRotation * currTransform.rotation;
					currTransform = currTransform.parent;
				}
			}
			
		}
		
		// For some reason the base Quaternion.AngleAxis writes about some weird angles for my situation
		// This function seems to work better 
		// Related discussion http://answers.unity3d.com/questions/454231/anglebetween-near-180.html
		public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
			// Project A and B onto the plane orthogonal target axis 
			dirA = dirA - Vector3.Project (dirA, axis); 
			// After both directions are projected into the plane, Vector3.Angle gives 0 to 180
			// degrees, and the cross product's direction along the axis sets the sign: forward to
			// right around up gives +90.
			dirB = dirB - Vector3.Project (dirB, axis);
			
			// find (positive) angle between A and B
			float angle = Vector3.Angle (dirA, dirB);
			
			// return angle multiplied with 1 or -1 
			return angle * (Vector3.Dot (axis, Vector3.Cross (dirA, dirB)) < 0 ? -1 : 1); 
		}
	}
}
