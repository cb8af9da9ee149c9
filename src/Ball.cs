/*
 * Moves a thrown ball along a three-point spline, scores the shot, and puts the ball back to its
 * ready state. RePosition and SetWind build shootSpline from the character's ball position toward
 * the rim. After Shoot, each Update advances progress along the spline and changes speed in
 * stages. Trigger and collision callbacks record what the ball touches in collisionName. A net
 * touch switches the ball to a short falling rope curve, and a ring or other hit hands it to the
 * Rigidbody. GoalFinish then classifies the shot from the order of GoalCheck1 and GoalCheck2, and
 * DefaultSetting resets everything five seconds after the throw.
 */
using Talmeria.Up;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Baselines for the staged speed changes in Update. Each stage stores the speed it reached
    /// here, so the next stage starts from it.
    /// </summary>
    [HideInInspector]
    public float        speedOrigin2 = 0;
    [HideInInspector]
    public float        speedOrigin3 = 0;
    [HideInInspector]
    public float        speedOrigin4 = 0;
    [HideInInspector]
    public float        speedOrigin1 = 1;
    /// <summary>
    /// Update adds Time.deltaTime / speed to progress, so this is the seconds needed for the whole
    /// curve at the current value. A larger value moves the ball more slowly; for example, 2 covers
    /// 0.5 of the curve per second.
    /// </summary>
    [HideInInspector]
    public float        speed = 1;       //발사 속도

    /// <summary>
    /// Each step is both the most a stage may change speed and its rate per second. A stage whose
    /// step is zero leaves speed unchanged.
    /// </summary>
    [HideInInspector]
    public float        step1 = 0;
    [HideInInspector]
    public float        step2 = 0;
    [HideInInspector]
    public float        step3 = 0;
    [HideInInspector]
    public float        step4 = 0;
    /// <summary>
    /// Lowest value speed may take in the second half of the curve.
    /// </summary>
    private float       step4LimitMax = 1.9f;

    /// <summary>
    /// Shoot only starts from ShootReady, Update moves the ball only in Shoot, and DefaultSetting
    /// returns it to Ready.
    /// </summary>
    [HideInInspector]
    public BallState    state_;

    /// <summary>
    /// Decides whether Update places the 50 pooled trajectory markers in lineList, which are clones
    /// of the lineObj prefab.
    /// </summary>
    bool                bLineRender = false;
    List<GameObject>    lineList = null;
    GameObject          lineObj = null;
    /// <summary>
    /// Runs from 0 to 1 and is clamped at 1. It goes back to 0 once when the rope curve takes over.
    /// </summary>
    float               progress = 0.0f;       //hoop slerp rate
    /// <summary>
    /// Set once a ring or other hit hands the ball to the Rigidbody. After that, Update stops
    /// moving the ball and OnTriggerEnter skips its force step.
    /// </summary>
    private bool        bPhysics = false;
    /// <summary>
    /// Position from the previous moved frame. Vector3.zero means there is none yet, so the first
    /// frame of a shot casts no segment.
    /// </summary>
    private Vector3     beforePosition = Vector3.zero;

    /// <summary>
    /// True after the ball touches the net, which moves it along ropeCurveSpline instead of
    /// shootSpline.
    /// </summary>
    private bool        bRopeCheck = false;
    /// <summary>
    /// Makes the progress and step1 reset for the rope curve run only once.
    /// </summary>
    private bool        bProgressDefaultCheck = false;

    public GameObject   backBoard = null;

    GameObject          fxObj = null;

    /// <summary>
    /// Names of the goal checks and surfaces touched, in the order they were touched.
    /// GetGoalFinishType reads where GoalCheck1 and GoalCheck2 sit in it.
    /// </summary>
    public List<string> collisionName = null;
    /// <summary>
    /// Set by GoalFinish and DunkShoot. Update and DefaultSetting check it, so a shot is scored at
    /// most once per cycle.
    /// </summary>
    private bool        bGoalFinish = false;
    /// <summary>
    /// cvs[0] is the start, cvs[1] the raised middle point and cvs[2] the end at y -100, as
    /// RePosition and SetWind write them.
    /// </summary>
    public PoloSpline   shootSpline = new PoloSpline();
    private PoloSpline  ropeCurveSpline = new PoloSpline();  
    /// <summary>
    /// Lets StartSetting run only once.
    /// </summary>
    bool bStartSetting = false;

    /// <summary>
    /// Used when SetWind gets null. A non-null argument replaces it by reference.
    /// </summary>
    Wind wind = new Wind();

    /// <summary>
    /// While set, the ball follows the character's animation bone and skips trigger scoring and the
    /// rope switch.
    /// </summary>
    private bool bDunkState = false;

    /// <summary>
    /// Each sound plays at most once per shot. DefaultSetting turns these back on.
    /// </summary>
    bool CanRimnetAudio = true;
    bool CanBoundAudio = true;

    // Use this for initialization
    void Start()
    {
        StartSetting();
    }

    void StartSetting()
    {
        // DunkShoot also calls this, possibly before Start, so the guard stops a second marker
        // pool from being made.
        if (bStartSetting == true)
        {
            return;
        }

        lineObj = Resources.Load("ShotCurve_Effect") as GameObject;
        lineList = new List<GameObject>();
        bLineRender = true;

        // Update uses one marker for each 0.025 of LineRenderPersent, so these 50 markers cover
        // values up to 1.25.
        for (int i = 0; i < 50; ++i)
        {
            GameObject obj = Instantiate(lineObj);
            obj.name = lineObj.name + i;
            obj.SetActive(false);
            lineList.Add(obj);
            obj.transform.SetParent(this.transform);
        }
        collisionName = new List<string>();
        bGoalFinish = false;
        bStartSetting = true;
        CanRimnetAudio = true;
        CanBoundAudio = true;
    }

    /// <summary>
    /// Shows or removes the ball's trail effect. Any old trail is destroyed first, so a missing
    /// ball table entry leaves the ball with no trail.
    /// </summary>
    void FxActive(bool bActive)
    {
        int getPoint = DataManager.Instance.GetGoalPoint();

        if (bActive)
        {
            if ( null != fxObj)
            {
                fxObj.SetActive(false);
                Destroy(fxObj);
                fxObj = null;
            }

            BallTableData.Data ballData = BallTableData.Instance.GetData(FileGameData.Instance.currentBall);
            if (ballData == null)
                return;

            // The goal point picks the trail: below 20 uses TAIL_SCORE_10, 20 to 39 uses
            // TAIL_SCORE_20, 40 to 59 uses TAIL_SCORE_40, and 60 or more uses TAIL_SCORE_60. For
            // example, 35 picks TAIL_SCORE_20.
            if (getPoint < 20)
            {
                fxObj = AssetBundleManager.Instance.AssetInstantiate("ball", ballData.TAIL_SCORE_10);
                fxObj.transform.SetParent(transform);
                fxObj.transform.localPosition = Vector3.zero;
                fxObj.transform.localEulerAngles = Vector3.zero;
                fxObj.SetActive(true);
            }
            else if (getPoint >= 20 && getPoint < 40)
            {
                fxObj = AssetBundleManager.Instance.AssetInstantiate("ball", ballData.TAIL_SCORE_20);
                fxObj.transform.SetParent(transform);
                fxObj.transform.localPosition = Vector3.zero;
                fxObj.transform.localEulerAngles = Vector3.zero;
                fxObj.SetActive(true);
            }
            else if (getPoint >= 40 && getPoint < 60)
            {
                fxObj = AssetBundleManager.Instance.AssetInstantiate("ball", ballData.TAIL_SCORE_40);
                fxObj.transform.SetParent(transform);
                fxObj.transform.localPosition = Vector3.zero;
                fxObj.transform.localEulerAngles = Vector3.zero;
                fxObj.SetActive(true);
            }
            else if (getPoint >= 60)
            {
                fxObj = AssetBundleManager.Instance.AssetInstantiate("ball", ballData.TAIL_SCORE_60);
                fxObj.transform.SetParent(transform);
                fxObj.transform.localPosition = Vector3.zero;
                fxObj.transform.localEulerAngles = Vector3.zero;
                fxObj.SetActive(true);
            }
        }
        else
        {
            if (null != fxObj)
            {
                fxObj.SetActive(false);
                Destroy(fxObj);
                fxObj = null;
            }
        }
    }

    /// <summary>
    /// Hides every marker whatever the argument. The flag only decides whether Update shows them
    /// again on later frames.
    /// </summary>
    public void DisableLine( bool bLineRender_ )
    {
        bLineRender = bLineRender_;

        if (null != lineList)
        {
            for (int i = 0; i < lineList.Count; ++i)
            {
                lineList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Scores the shot once and applies the mode-specific rewards, sound and repositioning.
    /// </summary>
    void GoalFinish()
    {
        bGoalFinish = true;
        BallFinishType goalChkType = GetGoalFinishType();

        // In Match mode collections are added even on a miss, and only a clean shot is reported to
        // PhotonManager. In Challenge mode a miss adds nothing.
        if ( DataManager.Instance.GetGameMode() == GameMode.Match )
        {
            CoinManager.Instance.CollectionAdd();
            if (0 < DataManager.Instance.matchData.getCollectList.Count)
            {
                GamePlayManager.Instance.CollectionTweenPlay();
            }

            if ( goalChkType == BallFinishType.Clean )
            {
                PhotonManager.Instance.MatchClean();
            }
        }
        else if ( DataManager.Instance.GetGameMode() == GameMode.Challenge )
        {
            if (goalChkType != BallFinishType.Miss)
            {
                CoinManager.Instance.CollectionAdd();
            }
            if (0 < DataManager.Instance.challengeData.getCollectList.Count)
            {
                GamePlayManager.Instance.CollectionTweenPlay();
            }
        }

        // A miss leaves the character and the ball stand where they are.
        if ( goalChkType == BallFinishType.Clean)
        {
            Sound.Instance.PlayOnce(GamePlayManager.Instance.audioShotClean, 1.0f );
            ChaManager.Instance.SetRandPos();
            BackgroundManager.Instance.BallStandRandomMove();
        }
        else if ( goalChkType == BallFinishType.Normal )
        {
            ChaManager.Instance.SetRandPos();
            BackgroundManager.Instance.BallStandRandomMove();
        }

        // The wind and goal point are updated for every result, misses included.
        WindManager.Instance.SetWindInfo();
        GamePlayManager.Instance.UpdateGoalPoint(goalChkType);
    }
    //콜라이더 체크 
    BallFinishType GetGoalFinishType()
    {
        // The shot is counted before it is classified, so misses count too.
        DataManager.Instance.AddShootCount();

        int idx0 = collisionName.IndexOf("GoalCheck1");
        int idx1 = collisionName.IndexOf("GoalCheck2");

        // A miss is when either check was not touched or GoalCheck2 came first. For example,
        // ["GoalCheck2","GoalCheck1"] gives idx0 1 and idx1 0, which is a miss.
        if ( idx0 == -1 || idx1 == -1 || idx1 < idx0)
        {
            Debug.Log("Goal Idx : " + idx0 + " : " + idx1);
            DataManager.Instance.ResetCleanShoot();
            DataManager.Instance.MissCount ++ ;
            AchievementManager.Instance.SetAchievement(string.Empty);
            return BallFinishType.Miss;
        }

        DataManager.Instance.MissCount = 0;

        // Clean needs the two checks to be the first two entries. ["GoalCheck1","GoalCheck2"] is
        // clean, while ["Rim","GoalCheck1","GoalCheck2"] gives 1 and 2, which is Normal.
        if (idx0 == 0 && idx1 == 1)
        {
            DataManager.Instance.SetCleanShoot();
            return BallFinishType.Clean;
        }

        DataManager.Instance.ResetCleanShoot();
        return BallFinishType.Normal;
    }

    /// <summary>
    /// Records what the ball touches. While still on a spline, it changes the ball's motion: it
    /// switches to the rope curve, or hands the ball to physics with a force.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        SphereCollider spCollider = GetComponent<SphereCollider>();

        string name = collider.name;

        if (!bDunkState)
        {
            // Goal checks are stored once each and then return early, so they never start physics
            // or the rope curve.
            if (collider.gameObject.CompareTag("GoalCheck"))
            {
                Debug.Log("Ball GoalCheck : " + collider.transform.name);
                if (false == collisionName.Contains(collider.transform.name))
                {
                    FxActive(false);
                    collisionName.Add(collider.transform.name);
                }

                return;
            }
            else if (collider.gameObject.CompareTag("Coin"))
            {
                CoinManager.Instance.CoinAdd(collider.gameObject);
                return;
            }
            else if (collider.gameObject.CompareTag("Collection"))
            {
                CoinManager.Instance.CollectionReserve(collider.gameObject);
                return;
            }
            else if (!name.StartsWith("Bone"))
            {
                // Non-bone surfaces are added every time they are entered, so repeats can appear.
                // Bone (net) touches are never added, so they cannot stop a clean result.
                collisionName.Add(collider.transform.name);

                if (CanBoundAudio == true)
                {
                    CanBoundAudio = false;
                    Sound.Instance.PlayOnce(GamePlayManager.Instance.audioBound, 1.0f );
                }
            }
            else
            {
                //뼈대에 닿았을 때
                if (CanRimnetAudio == true)
                {
                    CanRimnetAudio = false;
                    Sound.Instance.PlayOnce(GamePlayManager.Instance.audioNet, 1.0f );
                }
            }
        }

        // Any trigger that reaches here removes the trail, including every trigger during a dunk.
        FxActive(false);

        if (bPhysics)
            return;

        Vector3 start = new Vector3(0f, 0f, 0f);
        Vector3 center = new Vector3(0f, 0f, 0f);
        Vector3 end = new Vector3(0f, 0f, 0f);

        // The ray starts at the point 0.1 of progress behind the ball on the active curve, so it
        // travels in the ball's direction of motion.
        if (bRopeCheck)
        {
            center = ropeCurveSpline.cvs[1];
            end = ropeCurveSpline.cvs[2];
            start = ropeCurveSpline.GetPoint(progress - 0.1f);
        }
        else
        {
            center = shootSpline.cvs[1];
            end = shootSpline.cvs[2];
            start = shootSpline.GetPoint(progress - 0.1f);
        }

        Debug.LogError(collider.name + " ball :" + this.transform.position);

        Vector3 normal = this.transform.position - start;
        float Length = Vector3.Distance(this.transform.position, start);
        Ray ray = new Ray(start, normal);
        RaycastHit hit;
        Vector3 velocity = Vector3.zero;
        // Reflects that direction off the surface normal the ray hits. The ray reaches one unit
        // past the ball to get the surface it is inside.
        if (collider.Raycast(ray, out hit, Length + 1.0f))
        {
            velocity = Vector3.Reflect(normal.normalized, hit.normal);

            Debug.DrawLine(start, start + normal.normalized * 100, Color.green, 15 );
            Debug.DrawLine(start, start + hit.normal * 100, Color.yellow, 15 );
            Debug.DrawLine(start, start + velocity * 100, Color.red, 15);
        }
        else
        {
            // Fallback: the ray aims at the nearest bounds point but still reflects the original
            // direction. If this ray also misses, velocity stays zero.
            Vector3 point = collider.ClosestPointOnBounds(start);
            Length = Vector3.Distance(point, start);
            ray = new Ray(start, point - start);
            if (collider.Raycast(ray, out hit, Length + 1.0f))
            {
                velocity = Vector3.Reflect(normal.normalized, hit.normal);

                Debug.DrawLine(start, start + normal.normalized * 100, Color.green, 15);
                Debug.DrawLine(start, start + hit.normal * 100, Color.yellow, 15);
                Debug.DrawLine(start, start + velocity * 100, Color.red, 15);
            }
        }

        // The first net touch starts a rope curve. Later net touches return early and keep the
        // curve already built.
        if (collider.transform.root.CompareTag("GoalRope") && !bDunkState)
        {
            if (bRopeCheck)
            {
                Debug.Log("Rope");
                return;
            }

            // The rope curve runs a third of the way toward the current end. For example, 300
            // units from the end gives an end 100 units on at y -100, and a middle 66.7 units on
            // and 10 units higher.
            float centerLength = Vector3.Distance(end, this.transform.position) / 3;
            Vector3 dir = end - this.transform.position;
            Vector3 rope_start = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
            Vector3 rope_center = this.transform.position + dir.normalized * (centerLength / 1.5f);
            rope_center.y = rope_center.y + 10;
            Vector3 rope_end = this.transform.position + dir.normalized * centerLength;
            rope_end.y = -100;

            // BeginSpline is called only the first time. Later shots overwrite the three points in
            // place.
            if (ropeCurveSpline.cvs == null || ropeCurveSpline.cvs.Count == 0)
            {
                List<Vector3> cv = new List<Vector3>();
                cv.Add(rope_start);
                cv.Add(rope_center);
                cv.Add(rope_end);
                ropeCurveSpline.BeginSpline( cv, 3, 1 );
            }
            else
            {
                ropeCurveSpline.cvs[0] = rope_start;
                ropeCurveSpline.cvs[1] = rope_center;
                ropeCurveSpline.cvs[2] = rope_end;
            }

            // Update sees this next frame, resets progress to 0 and sets the first speed stage
            // from the current speed.
            bRopeCheck = true;
        }
        else if (collider.gameObject.CompareTag("Ring"))
        {
            // Unfreezes the body and pushes it along the incoming direction. The push is the
            // distance to the middle control point times RingForce, capped at 200000.
            rb.constraints = RigidbodyConstraints.None;
            float length = Vector3.Distance(this.transform.position, center);

            float ForceValue = length * HighArcBallSetting.Instance.RingForce;
            if (ForceValue >= 200000f )
                ForceValue = 200000f;
            rb.AddForce(normal.normalized * ForceValue );
            bPhysics = true;
            // Turning off the trigger makes later contacts arrive in OnCollisionEnter.
            spCollider.isTrigger = false;
        }
        else
        {
            // Other surfaces push the ball along the reflected direction, with ColliderForce and
            // the same cap.
            rb.constraints = RigidbodyConstraints.None;
            float length = Vector3.Distance(this.transform.position, center);
            float ForceValue = length * HighArcBallSetting.Instance.ColliderForce;
            if (ForceValue >= 200000f)
                ForceValue = 200000f;
            rb.AddForce(velocity * ForceValue );
            bPhysics = true;
            spCollider.isTrigger = false;
        }
    }

    /// <summary>
    /// Handles contacts once the body is physical. Coins and collections return early; other
    /// contacts remove the trail, record non-bone names once each and play the sounds once per
    /// shot.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        string name = collision.transform.name;

        if (collision.gameObject.CompareTag("Coin"))
        {
            CoinManager.Instance.CoinAdd(collision.gameObject);
            return;
        }
        else if (collision.gameObject.CompareTag("Collection"))
        {
            CoinManager.Instance.CollectionReserve(collision.gameObject);
            return;
        }

        FxActive(false);

        if (!name.StartsWith("Bone"))
        {
            if (false == collisionName.Contains(collision.transform.name))
            {
                collisionName.Add(collision.transform.name);
            }

            if (CanBoundAudio == true)
            {
                CanBoundAudio = false;
                Sound.Instance.PlayOnce(GamePlayManager.Instance.audioBound, 1.0f );
            }
        }
        else if (CanRimnetAudio == true)
        {
            CanRimnetAudio = false;
            Sound.Instance.PlayOnce(GamePlayManager.Instance.audioNet, 1.0f );
        }

        if (bRopeCheck)
        {
            return;
        }
    }

    /// <summary>
    /// Five seconds after a throw, scores the shot if that has not happened yet and returns every
    /// per-shot field to its ready value.
    /// </summary>
    System.Collections.IEnumerator DefaultSetting()
    {
        yield return new WaitForSeconds(5);
        if (!bGoalFinish)
        {
            GoalFinish();
        }
        step1 = 0;
        step2 = 0;
        step3 = 0;
        step4 = 0;
        // The resets below still run in this same resume, because nothing yields after this line.
        this.gameObject.SetActive(false);
        progress = 0.0f;                   //slerp rate 초기화

        state_ = BallState.Ready;
        bLineRender = true;
        bPhysics = false;
        beforePosition = Vector3.zero;
        bRopeCheck = false;
        bProgressDefaultCheck = false;
        collisionName.Clear();
        this.transform.eulerAngles = new Vector3(0, 0, 0);
        bGoalFinish = false;
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        // Freezes the body and makes the collider a trigger again, so the next shot is driven by
        // the spline.
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        SphereCollider spCollider = GetComponent<SphereCollider>();
        spCollider.isTrigger = true;

        CanRimnetAudio = true;
        CanBoundAudio = true;
        bDunkState = false;
    }

    //hit 되는 collision 체크
    //trigger 에 잡히는 건 collider.name 으로 잡히고
    //sphereCollider 에 잡히는 건 collider.transrom.name 으로 잡힌다
    //둘 다 distance 순으로 리스트에 add
    bool ColliderListAddCheck( string name )
    {
        return collisionName.Contains(name);
    }

    /// <summary>
    /// Drives the ball each frame. It keeps the ready ball on the character, draws markers, checks
    /// for scoring, and moves the ball along the active spline with staged speed changes.
    /// </summary>
    void Update()
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        if (null != rigidbody)
        {
            rigidbody.drag = BallManager.Instance.drag;
        }

        // Runs before the spline check, so a ready ball follows the character every frame.
        ReStartPos();

        if (!ShootSplineCheck())
        {
            return;
        }

        if ( bRopeCheck && !bProgressDefaultCheck)
        {
            bProgressDefaultCheck = true;
            progress = 0.0f;
            speedOrigin1 = speed;
            step1 = speedOrigin1 * HighArcBallSetting.Instance.Step1;
        }

        if (bLineRender)
        {
            int idx = 0;
            for (float i = 0; i < GamePlayManager.Instance.LineRenderPersent; i += 0.025f)
            {
                Vector3 position = shootSpline.GetPoint(i);

                if (null != lineList[idx])
                {
                    lineList[idx].transform.position = position;
                    if (!lineList[idx].activeSelf)
                    {
                        lineList[idx].SetActive(true);
                    }
                }

                idx++;
            }
        }

        if (!bGoalFinish && collisionName.Count > 0)
        {
            // Once anything has been touched, dropping below y 200 scores the shot before the
            // five-second reset.
            if (200f > transform.position.y)
            {
                GoalFinish();
            }
        }

        if (!bPhysics && !bDunkState )
        {
            if (BallState.Shoot == state_)
            {
                this.transform.Rotate(Vector3.left, Time.deltaTime * 2.0f * 360f);
                // Progress is clamped at 1, so the ball rests at the curve's end point until
                // physics or the reset takes over.
                progress += Time.deltaTime / speed;
                if (progress > 1f)
                {
                    progress = 1f;
                }
                Vector3 start = new Vector3(0f, 0f, 0f);
                Vector3 center = new Vector3(0f, 0f, 0f);
                Vector3 end = new Vector3(0f, 0f, 0f);

                if (bRopeCheck)
                {
                    start = ropeCurveSpline.cvs[0];
                    center = ropeCurveSpline.GetPoint(0.5f);
                    end = ropeCurveSpline.GetPoint(progress);
                }
                else
                {
                    start = shootSpline.cvs[0];
                    center = shootSpline.GetPoint(0.5f);
                    end = shootSpline.GetPoint(progress);
                }

                // line is the distance from the start to the curve's midpoint. linecenter is
                // roughly how far the ball has come toward that midpoint, and the approach is
                // split into thirds of size part.
                float line = Vector3.Distance(center, start);
                float ballLength = Vector3.Distance(center, this.transform.position);
                float part = line / 3;
                float linecenter = line - ballLength;

                if ( progress <= 0.5f)
                {
                    // First third: speed drops by step1 per second, down to speedOrigin1 - step1.
                    // For example, 2 with step1 0.5 ends at 1.5 after one second. The next stage's
                    // start and step2 follow from the result.
                    if ( part > linecenter )
                    {
                        if ( !step1.Equals(0f) )
                        {
                            float tmpspeed = speedOrigin1 - (speedOrigin1 - step1);
                            speed = speed - (Time.deltaTime * tmpspeed);
                            if (speed < speedOrigin1 - step1)
                            {
                                speed = speedOrigin1 - step1;
                            }
                            speedOrigin2 = speed;
                            step2 = speed * HighArcBallSetting.Instance.Step2;
                        }
                    }
                    else if (part <= linecenter && part * 2 > linecenter)
                    {
                        // Second third, and only while the ball is not dropping: speed rises by
                        // step2 per second, up to speedOrigin2 + step2.
                        if (beforePosition.y <= end.y && !step2.Equals(0f))
                        {
                            float tmpspeed = (speedOrigin2 + step2) - (speedOrigin2);
                            speed = speed + (Time.deltaTime * tmpspeed);
                            if (speed > speedOrigin2 + step2)
                            {
                                speed = speedOrigin2 + step2;
                            }
                            speedOrigin3 = speed;
                            step3 = speed * HighArcBallSetting.Instance.Step3;
                        }
                    }
                    else if (part * 2 <= linecenter && line > linecenter)
                    {
                        // Last third: the same rise, using step3.
                        if (beforePosition.y <= end.y && !step3.Equals(0f))
                        {
                            float tmpspeed = (speedOrigin3 + step3) - (speedOrigin3);
                            speed = speed + (Time.deltaTime * tmpspeed);
                            if (speed > speedOrigin3 + step3)
                            {
                                speed = speedOrigin3 + step3;
                            }
                            speedOrigin4 = speed;
                            step4 = speed * HighArcBallSetting.Instance.Step4;
                        }
                    }
                }
                else
                {
                    // Second half: speed falls by step4 per second, down to speedOrigin4 - step4,
                    // but never below step4LimitMax.
                    if (!step4.Equals(0f))
                    {
                        float tmpspeed = speedOrigin4 - (speedOrigin4 - step4);
                        speed = speed - (Time.deltaTime * tmpspeed);
                        if (speed < speedOrigin4 - step4)
                        {
                            speed = speedOrigin4 - step4;
                        }
                        if (speed < step4LimitMax)
                        {
                            speed = step4LimitMax;
                        }
                    }
                }

                // A sampled point at the exact origin is treated as no point, and the ball is not
                // moved.
                if ( end.x == 0 && end.y == 0 && end.z == 0)
                {
                    return;
                }

                // Casts along the segment moved this frame, so a fast ball still records goal
                // checks it would pass through between frames. Each check is added once.
                if (beforePosition != Vector3.zero)
                {
                    ColliderListAddCheck("GoalCheck2");
                    RaycastHit[] hits = RayCastManager.Instance.GetSpaceObj(beforePosition, end);

                    if (null != hits)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if ("GoalCheck1" == hits[i].transform.name && !ColliderListAddCheck("GoalCheck1"))
                            {
                                collisionName.Add(hits[i].transform.name);
                                Debug.Log("ray goalcheck1");
                            }
                            if ("GoalCheck2" == hits[i].transform.name && !ColliderListAddCheck("GoalCheck2"))
                            {
                                collisionName.Add(hits[i].transform.name);
                                Debug.Log("ray goalcheck2");
                            }
                        }
                    }
                }

                this.transform.position = end;
                beforePosition = end;

            }
        }
        else if ( !bPhysics && bDunkState )
        {
            // A dunking ball is placed on the character's animation bone instead of following a
            // spline.
            Debug.Log("ballAniBone");
            transform.position = ChaManager.Instance.ballAniBone.transform.position;
        }
    }

    /// <summary>
    /// Does nothing unless the ball is in ShootReady. The reset coroutine starts here, so every
    /// shot ends with DefaultSetting.
    /// </summary>
    public void Shoot()
    {
        if (BallState.ShootReady == state_)
        {
            FxActive(true);
            DisableLine(false);
            state_ = BallState.Shoot;

            StartCoroutine(DefaultSetting());

        }
    }

    public void DunkShoot()
    {
        bDunkState = true;
        StartSetting();
        // Marked as finished up front so DefaultSetting skips GoalFinish and the dunk is not
        // scored here.
        bGoalFinish = true;
        DisableLine(false);
        state_ = BallState.Shoot;
        StartCoroutine(DefaultSetting());
    }

    /// <summary>
    /// While ShootReady, moves the ball and the spline start to the character's ball position.
    /// </summary>
    public void ReStartPos()
    {
        if (!ShootSplineCheck())
        {
            return;
        }

        if (BallState.ShootReady == state_)
        {
            Vector3 ballPos = ChaManager.Instance.GetBallPos();
            this.transform.position = ballPos;
            shootSpline.cvs[0] = ballPos;
        }
    }

    //농구대 포지션 조작
    public void RePosition()
    {
        // Each missing dependency logs and returns, leaving the spline as it was.
        if (!BackgroundManager.CheckInstance())
        {
            Debug.Log("BackgroundManager CheckInstance false");
            return;
        }
        if (null == BackgroundManager.Instance.rimnetObj)
        {
            Debug.Log("BackgroundManager rimnetObj null");
            return;
        }
        if (!ShootSplineCheck())
        {
            Debug.Log("ShootSplineCheck() false");
            return;
        }
        if (!RayCastManager.CheckInstance())
        {
            Debug.Log("RayCastManager.CheckInstance() false");
            return;
        }

        Vector3 ballPos = ChaManager.Instance.GetBallPos();
        this.transform.position = ballPos;
        Vector3 targetPosY = BackgroundManager.Instance.rimnetObj.transform.position;
        targetPosY.y = transform.position.y;
        Vector3 dirY = targetPosY - transform.position;

        shootSpline.cvs[0] = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
        // The end is 2 * GameMain.weight along the flat direction to the rim, at y -100. This
        // writes cvs[1] and cvs[2], so the list must already hold three points.
        Vector3 end = shootSpline.cvs[0] + dirY.normalized * ( 2 * GameMain.weight );
        end.y = -100;
        shootSpline.cvs[2] = end;

        Vector3 start1 = shootSpline.cvs[0];
        Vector3 end1 = shootSpline.cvs[2];
        start1.y = 0;
        end1.y = 0;

        // Flat distance from start to end. Because the direction is flat, this equals 2 *
        // GameMain.weight.
        float diffLength = Vector3.Distance(start1, end1);

        // The middle point goes Center times that distance along, at 5 * GameMain.weight high. For
        // example, weight 100 and Center 0.5 give 100 units along and height 500.
        end = shootSpline.cvs[0] + dirY.normalized * (diffLength * HighArcBallSetting.Instance.Center );
        end.y = 5 * GameMain.weight;
        shootSpline.cvs[1] = end;
    }

    /// <summary>
    /// Only checks that the start point exists. Callers that write cvs[1] or cvs[2] depend on there
    /// being three points.
    /// </summary>
    bool ShootSplineCheck()
    {
        if (null == shootSpline)
        {
            Debug.Log("shootSpline null");
            return false;
        }

        if (null == shootSpline.cvs)
        {
            Debug.Log("shootSpline.cvs null");
            return false;
        }

        if (0 >= shootSpline.cvs.Count)
        {
            Debug.Log("shootSpline.cvs.Count 0");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Draws spheres at the control points and dashed lines along both curves, each dash covering
    /// 0.01 of every 0.02 of the parameter.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (!ShootSplineCheck())
        {
            return;
        }

        for (int i = 0; i < shootSpline.cvs.Count; i++)
        {
            Gizmos.DrawSphere(shootSpline.cvs[i], 10);
        }
        for (float i = 0; i < 1f; i += 0.02f)
        {
            Vector3 start = shootSpline.GetPoint(i);
            float end_i = i + 0.01f;
            if (1f < end_i)
            {
                end_i = 1f;
            }
            else
            {
                Vector3 end = shootSpline.GetPoint(end_i);
                Gizmos.color = Color.red;
                Gizmos.DrawLine(start, end);
            }
        }

        if (null != ropeCurveSpline)
        {
            if (null == ropeCurveSpline.cvs)
            {
                return;
            }
            if (0 >= ropeCurveSpline.cvs.Count)
            {
                return;
            }
            for (float i = 0; i < 1f; i += 0.02f)
            {
                Vector3 start = ropeCurveSpline.GetPoint(i);
                float end_i = i + 0.01f;
                if (1f < end_i)
                {
                    end_i = 1f;
                }
                else
                {
                    Vector3 end = ropeCurveSpline.GetPoint(end_i);
                    Gizmos.DrawLine(start, end);
                }
            }
        }
    }



    /// <summary>
    /// Shifts the end and middle control points of shootSpline to account for wind.
    /// </summary>
    public void SetWind( Wind wind_ )
    {
        // Null keeps the current Wind object, sets its power to zero and then returns below.
        if (wind_ == null)
        {
            wind.windPower = 0.0f;
            wind.bFront = true;
        }
        else
        {
            wind = wind_;
        }

        // Zero or negative power leaves the spline unchanged.
        if (0f >= wind.windPower)
            return;

        //window force
        Vector3 start = shootSpline.cvs[0];
        // Each call starts from the current end point, so calling again without RePosition shifts
        // the end a second time.
        Vector3 end = shootSpline.cvs[2];
        start.y = 0.0f;
        end.y = 0.0f;
        float length = Vector3.Distance(start, end);
        Vector3 dir = end - start;
        // A front wind shortens the flat length and a back wind lengthens it. For example, 200
        // with power 20 in front gives 180.
        if ( wind.bFront )
        {
            length -= wind.windPower;
        }
        else
        {
            length += wind.windPower;
        }

        // The middle point keeps its height and moves to Center times the new length. For example,
        // 0.5 of 180 gives 90.
        Vector3 center = shootSpline.cvs[0] + dir.normalized * (length * HighArcBallSetting.Instance.Center);
        center.y = shootSpline.cvs[1].y;
        shootSpline.cvs[1] = center;

        end = shootSpline.cvs[0] + dir.normalized * length ;
        end.y = -100;
        shootSpline.cvs[2] = end;
    }
}
