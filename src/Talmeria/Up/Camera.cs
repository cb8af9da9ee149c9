/*
 * Singleton MonoBehaviour that layers temporary effects on the scene's main camera: a smooth turn
 * toward a transform or point, a random positional shake, and a smooth field-of-view change. Each
 * effect saves the original rotation or field of view when it starts. Update advances the active
 * effects each frame, and the matching Off call stops an effect and can restore the saved value.
 * Main looks up Camera.main lazily and makes sure it carries a ScreenShot component, exposed as
 * GrabScreen.
 */
using UnityEngine;
using System.Collections;
using Talmeria.Up;

namespace Talmeria.Up
{
// 游戏一般不要动主摄像机的position和rotation（lookat等）
// 就算打开shake,smooth，但是还原回来后效果不会打跳
public class Camera : Singleton<Camera>
{
	protected UnityEngine.Camera main_;
	public UnityEngine.Camera Main
    {
		get
        {
			// The lookup runs whenever the cached reference compares equal to null, so a destroyed
			// main camera is found again. GrabScreen is only set here, so it stays null until Main
			// is first read.
			if (main_ == null)
            {
				main_ = UnityEngine.Camera.main;
                GrabScreen = main_.GetComponent<ScreenShot>();
                if (GrabScreen == null)
                {
                    GrabScreen = main_.gameObject.AddComponent<ScreenShot>();
                }
			}
			return main_;
		}
	}
    public ScreenShot GrabScreen
    {
        get;
        set;
    }
    protected bool isSmoothLookAt = false;
    protected float smoothLookAtSpeed = 1f;
    protected Transform smoothLookAtTrans;
    protected Vector3 smoothLookAtPos = Vector3.zero;
    protected Quaternion originRotation = Quaternion.identity;


    protected bool isShaking = false;


    protected bool isSmoothFov = false;
    protected float smoothFovGoal;
    protected float originFov;
    protected float smoothFovSpeed = 1f;

    void Update()
    {
        if (isSmoothLookAt)
        {
            UpdateSmoothLookAt();
        }

        if (isSmoothFov)
        {
            UpdateSmoothFov();
        }
    }

    public void SmoothLookAt(Transform trans, float speed = 1f)
    {
        isSmoothLookAt = true;
        smoothLookAtTrans = trans;
        smoothLookAtSpeed = speed;
        originRotation = Main.transform.rotation;
    }

    public void SmoothLookAt(Vector3 pos, float speed = 1f)
    {
        isSmoothLookAt = true;
        smoothLookAtTrans = null;
        smoothLookAtPos = pos;
        smoothLookAtSpeed = speed;
        originRotation = Main.transform.rotation;
    }

    public void SmoothLookAtOff(bool isRestoreRotation = true)
    {
        isSmoothLookAt = false;
        smoothLookAtTrans = null;
        if (isRestoreRotation)
        {
			Main.transform.rotation = originRotation;
        }
    }

    protected void UpdateSmoothLookAt()
    {
        Vector3 goalPos = smoothLookAtPos;
        // A live transform target overrides the fixed point, so the camera keeps following it as
        // it moves.
        if (smoothLookAtTrans != null)
        {
            goalPos = smoothLookAtTrans.position;
        }
		Vector3 vec = goalPos - Main.transform.position;
		Quaternion rot = Quaternion.identity;
		// When the camera already sits at the goal, the target stays identity rather than passing
		// a zero vector to LookRotation.
		if (vec != Vector3.zero &&
			vec.sqrMagnitude > 0)
		{
        	rot = Quaternion.LookRotation(vec, Vector3.up);
		}

		// The Slerp fraction speed*deltaTime gives an eased approach that never lands exactly on
		// the goal. For example, speed 1 at 60 fps covers about 1/60 of the remaining angle each
		// frame.
		Main.transform.rotation = Quaternion.Slerp(Main.transform.rotation, rot, smoothLookAtSpeed * Time.deltaTime);
    }

    public void Shake(float range = 2f, float interval = 0.05f, float shakeTime = 0.5f)
    {
        // A second Shake call while one is still running is ignored, not queued.
        if (isShaking)
        {
            return;
        }
        isShaking = true;
        StartCoroutine(Shake_(range, interval, shakeTime));
    }

    private IEnumerator Shake_(float range, float interval, float shakeTime)
    {
        float startTime = Time.time;
        while (Time.time < startTime + shakeTime)
        {
            Vector3 newAddPos = new Vector3(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range));
            Main.transform.Translate(newAddPos);
            yield return new WaitForSeconds(interval);
            Main.transform.Translate(-newAddPos);
        }
        isShaking = false;
    }

    public void SmoothFov(float goalFov, float speed = 1f)
    {
        isSmoothFov = true;
        originFov = Main.fieldOfView;
        smoothFovGoal = goalFov;
        smoothFovSpeed = speed;
    }

    public void SmoothFovOff(bool isRestoreFov = true)
    {
        isSmoothFov = false;
        if (isRestoreFov)
        {
            Main.fieldOfView = originFov;
        }
    }

    protected void UpdateSmoothFov()
    {
        Main.fieldOfView = Util.FloatIncrease(Main.fieldOfView, smoothFovGoal, Time.deltaTime * smoothFovSpeed);
    }
}
}
