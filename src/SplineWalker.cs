/*
 * Moves an object along a PoloSpline once Shoot is called and eases its pace over the arc. On its
 * first collision it hands the object to physics and destroys it two seconds later.
 */
using UnityEngine;
using System.Collections;

public class SplineWalker : MonoBehaviour
{
    /// <summary>
    /// Time to cover the whole spline at the current pace; larger values move the object more
    /// slowly, and Update changes it every frame.
    /// </summary>
    public float accelerate;
    public float upValue1 = 0.01f;
    public float upValue2 = 0.02f;
    public float downValue1 = 0.01f;
    public float downValue2 = 0.03f;

    private PoloSpline spline;
    private float progress;

    private bool bPhysics;
    private bool bCollisionProcess;

    private bool bShootKey;
    private float beforeHeight;

    void Awake()
    {
        
    }

    public void SetSpline(PoloSpline poloSpline)
    {
        spline = poloSpline;
    }

    /// <summary>
    /// Any collision stops spline movement. Each contact frees the Rigidbody and pushes it along
    /// the direction from the spline point at 0.9 to the contact, reflected about the contact
    /// normal.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        bPhysics = true;
        Vector3 in_v = spline.GetPoint(0.9f);
        foreach (ContactPoint contact in collision.contacts)
        {
            Rigidbody rigidbody = this.GetComponent<Rigidbody>();
            rigidbody.constraints = RigidbodyConstraints.None;

            var dir = -(in_v - contact.point).normalized;
            Vector3 v = Vector3.Reflect(dir, contact.normal);

            Debug.DrawLine(contact.point, contact.point + dir * 10, Color.green, 15f);
            Debug.DrawLine(contact.point, contact.point + contact.normal * 10, Color.yellow, 15f);
            Debug.DrawLine(contact.point, contact.point + v * 10, Color.red, 15f);

            rigidbody.AddForce(v * 10);
        }

        // The flag keeps later collisions from starting more destroy timers.
        if (!bCollisionProcess) {
            bCollisionProcess = true;
            StartCoroutine(DefaultSetting());
        }
    }

    IEnumerator DefaultSetting()
    {
        yield return new WaitForSeconds(2f);
        Object.Destroy(gameObject);
    }

    void Update()
    {
        if (spline == null || spline.cvs == null)
        {
            return;
        }
        if (spline.cvs.Count <= 0)
        {
            return;
        }
        if (!bPhysics && bShootKey)
        {
            progress += Time.deltaTime / accelerate;
            if (progress > 1) {
                progress = 1;
            }

            // While rising, the pace slows by upValue1 below half the middle point's height and by
            // upValue2 above it. While falling, it speeds up by downValue1 down to three quarters
            // of that height and by downValue2 below it; with a middle height of 80 the thresholds
            // are 40 and 60.
            Vector3 vMid = spline.GetPoint(0.5f);
            Vector3 vPos = spline.GetPoint(progress);

            // acceleration 값 수식 
            if (beforeHeight <= vPos.y)
            {
                if( (vMid.y/2) > vPos.y )
                {
                    accelerate += upValue1;
                }
                else if( (vMid.y/2) <= vPos.y )
                {
                    accelerate += upValue2;
                }
            }
            else
            {
                if((vMid.y - (vMid.y/4)) <= vPos.y) // 포물선 의 꼭대기 부터
                {
                    accelerate -= downValue1;
                }
                else if ((vMid.y - (vMid.y / 4)) > vPos.y)
                {
                    accelerate -= downValue2;
                }              
            }

            // beforeHeight starts at 0, so on the first frame the object counts as rising whenever
            // it is at or above height 0.
            beforeHeight = vPos.y;

            transform.localPosition = vPos;
        }
    }

    public void Shoot()
    {
        bShootKey = true;
    }
}
