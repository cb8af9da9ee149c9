/*
 * Singleton that manages two helper cameras for effects, plus helpers that show, hide, delay-hide
 * and fade effect objects. Camera2D is an orthographic camera from RegistComponent that renders
 * only the Effect2D layer, placed with this object high above the origin. Camera3D sits on a child
 * of the main-camera-tagged object and renders only the Effect3D layer, and LateUpdate keeps its
 * projection matched to the main camera. Both cameras clear only depth, keeping the color already
 * drawn. Hidden effects are deactivated and parked far below the origin.
 */
using UnityEngine;
using System.Collections;
using Talmeria.Up;

namespace Talmeria.Up
{
// 特效管理器
public class Effect : Singleton<Effect>
{
	UnityEngine.Camera camera2D_;
    public UnityEngine.Camera Camera2D
    {
        get
        {
            if (camera2D_ == null)
            {
				camera2D_ = RegistComponent<UnityEngine.Camera>();
				camera2D_.orthographic = true;
				camera2D_.fieldOfView = 45;
				camera2D_.nearClipPlane = 0.5f;
				camera2D_.farClipPlane = 100;
                camera2D_.clearFlags = CameraClearFlags.Depth;
				camera2D_.renderingPath = RenderingPath.Forward;
                camera2D_.cullingMask = 1 << LayerMask.NameToLayer("Effect2D");
                transform.position = EFFECT_CAMERA_2D_POS;

                tag = Tags.GetTagStr(Tags.Tag.EffectCamera2D);
            }
            return camera2D_;
        }
    }

    UnityEngine.Camera camera3D_;
    public UnityEngine.Camera Camera3D
    {
        get
        {
            // 用camera多次AddComponent,引起crash
            if( camera3D_ == false )
            {
                // Unity objects convert to false when null or destroyed, so this rebuild runs
                // again after the camera is destroyed. If no main-camera-tagged object exists, the
                // getter logs and returns null, and LateUpdate then skips syncing.
                GameObject mainCamObj = GameObject.FindWithTag(Tags.GetTagStr(Tags.Tag.MainCamera));
                if (mainCamObj == null)
                {
                    Log.Error("Effect : Camera3D : mainCamObj == null");
                    return null;
                }

                // A child found under the EffectCamera3D tag string is reused. Otherwise one is
                // created with that name and tag at the parent's local origin, so it moves and
                // turns with the main camera.
                Transform effectCamTrans = Util.FindChild(mainCamObj.transform, Tags.GetTagStr(Tags.Tag.EffectCamera3D));
                if (effectCamTrans == null)
                {
                    GameObject effectCamObj = new GameObject(Tags.GetTagStr(Tags.Tag.EffectCamera3D));
                    effectCamObj.transform.parent = mainCamObj.transform;
                    effectCamObj.transform.localPosition = Vector3.zero;
                    effectCamObj.transform.localRotation = Quaternion.identity;
                    effectCamTrans = effectCamObj.transform;
                    effectCamObj.tag = Tags.GetTagStr(Tags.Tag.EffectCamera3D);
                }

                camera3D_ = effectCamTrans.GetComponent<UnityEngine.Camera>();
                if (camera3D_ == null)
                {
                    camera3D_ = effectCamTrans.gameObject.AddComponent<UnityEngine.Camera>();
                }

                // Projection settings are copied once here, and LateUpdate copies them again
                // whenever they drift.
                UnityEngine.Camera mCamera = mainCamObj.GetComponent<UnityEngine.Camera>();
                camera3D_.orthographic = mCamera.orthographic;
                camera3D_.fieldOfView = mCamera.fieldOfView;
                camera3D_.nearClipPlane = mCamera.nearClipPlane;
                camera3D_.farClipPlane = mCamera.farClipPlane;
                camera3D_.clearFlags = CameraClearFlags.Depth;
                camera3D_.renderingPath = RenderingPath.Forward;
                camera3D_.cullingMask = 1 << LayerMask.NameToLayer("Effect3D");
            }
            return camera3D_;
        }
    }

    void LateUpdate()
    {
        if (Camera3D != null)
        {
            if (Singleton<Camera>.Instance.Main.fieldOfView != Camera3D.fieldOfView)
            {
                Camera3D.fieldOfView = Singleton<Camera>.Instance.Main.fieldOfView;
            }
            if (Singleton<Camera>.Instance.Main.orthographic != Camera3D.orthographic)
            {
                Camera3D.orthographic = Singleton<Camera>.Instance.Main.orthographic;
            }
            if (Singleton<Camera>.Instance.Main.nearClipPlane != Camera3D.nearClipPlane)
            {
                Camera3D.nearClipPlane = Singleton<Camera>.Instance.Main.nearClipPlane;
            }
            if (Singleton<Camera>.Instance.Main.farClipPlane != Camera3D.farClipPlane)
            {
                Camera3D.farClipPlane = Singleton<Camera>.Instance.Main.farClipPlane;
            }
        }
    }

    private Vector3 EFFECT_HIDE_POS = new Vector3(0, -500, 0);
    private Vector3 EFFECT_CAMERA_2D_POS = new Vector3(0, 500, 0);
	// 给effect挂上up.script以后,effect和它的child都要显示,但是不知道为什么美术资源没有设置以remove操作,只能这样做了
	public void ShowEffect(GameObject effect)
	{
		if( effect == null )
			return;
		effect.SetActive( true );
		// The systems are collected after SetActive(true), because GetComponentsInChildren without
		// includeInactive skips components on inactive objects.
		ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
		foreach( var ps in particleSystems )
		{
			ps.Play();
		}
	}
	
	public void HideEffect(GameObject effect)
    {
		if( effect == null )
			return;

        // The systems are gathered while the object is still active, for the same reason. Only
        // live systems are cleared and stopped, which also removes particles already emitted.
        ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        foreach (var ps in particleSystems)
        {
            if (ps != null && ps.IsAlive())
            {
                ps.Clear();
                ps.Stop();
            }
        }
        effect.SetActive(false);
		effect.transform.position = EFFECT_HIDE_POS;
	}
	
	public static bool IsPlaying(GameObject effect)
    {
		// This reports only the object's own active flag, not whether particles are still alive or
		// whether a parent is inactive.
		return effect.activeSelf;
	}

    #region delayed

    public void HideEffectDelayed(GameObject effect, float s)
    {
        // The coroutine runs on this singleton, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(_HideEffectDelayed(effect, s));
    }

    private IEnumerator _HideEffectDelayed(GameObject effect, float s)
    {
        yield return new WaitForSeconds(s);
        HideEffect(effect);
    }

    #endregion

    #region 特效渐变

    public void DestroyEffectColorOff(float s, GameObject obj)
    {
        StartCoroutine(_DestoryEffectColorOff(s, obj));
    }

    private IEnumerator _DestoryEffectColorOff(float s, GameObject obj)
    {
        float startTime = Time.time;
        ParticleSystem[] particleSystems = obj.GetComponentsInChildren<ParticleSystem>();
        // Each frame subtracts deltaTime from every start color channel, clamped at 0, so a
        // channel at 1 reaches 0 after about one second. Only newly emitted particles take the
        // darker color. The object is destroyed once s seconds have passed, however far the fade
        // has gone.
        while (startTime + s > Time.time)
        {
            foreach (ParticleSystem ps in particleSystems)
            {
                Color color = ps.startColor;
                float deltaT = Time.deltaTime;
                color.r = Mathf.Max(color.r - deltaT, 0.0f);
                color.g = Mathf.Max(color.g - deltaT, 0.0f);
                color.b = Mathf.Max(color.b - deltaT, 0.0f);
                color.a = Mathf.Max(color.a - deltaT, 0.0f);

                ps.startColor = color;
            }
            yield return 0;
        }
        Destroy(obj);
    }

    #endregion
}
}
