/*
 * Makes an object pulse between minScale and maxScale times its starting scale, growing over
 * biggerTime seconds and then shrinking over smallerTime. It can also turn to face the main camera
 * each frame.
 */
using UnityEngine;
using Talmeria.Up;

namespace Talmeria.Up
{
/// <summary>
/// 指示牌子(锥型和方型的指示)，会弹簧状变大变小
/// </summary>
public class ElasticIndicator : UpBehaviour
{
    public bool lookAtPlayer = false;

    public float minScale = 0.5f;
    public float maxScale = 3.0f;

    public float biggerTime = 2.0f;
    public float smallerTime = 2.0f;

    private Vector3 originLocalScale;
    private Vector3 minLocalScale;
    private Vector3 maxLocalScale;

    private bool bigger = true;
    private float curTime = 0.0f;

    void Start()
    {
        originLocalScale = transform.localScale;
        minLocalScale = originLocalScale * minScale;
        maxLocalScale = originLocalScale * maxScale;
    }

    void Update()
    {
        if (lookAtPlayer)
        {
            transform.LookAt(Singleton<Camera>.Instance.Main.transform);
        }
        if (bigger)
        {
            // Once curTime passes biggerTime, Lerp clamps at the end scale so the end check can
            // succeed. curTime then restarts at 0 without adding this frame's deltaTime. Example:
            // with biggerTime 2 at 60 fps, growth takes about 120 frames.
            transform.localScale = Vector3.Lerp(minLocalScale, maxLocalScale, curTime / biggerTime);
            if (Util.Same(transform.localScale, maxLocalScale))
            {
                bigger = false;
                curTime = 0.0f;
                return;
            }
        }
        else
        {
            transform.localScale = Vector3.Lerp(maxLocalScale, minLocalScale, curTime / smallerTime);
            if (Util.Same(transform.localScale, minLocalScale))
            {
                bigger = true;
                curTime = 0.0f;
                return;
            }
        }
        curTime += Time.deltaTime;
    }
}
}
