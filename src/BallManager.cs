/*
 * Keeps a pool of basketball objects and turns the player's drags into the arc a ball will fly
 * along. Awake fills the pool with ten balls. BallRegen hands out a Ready ball at the character's
 * ball bone and remembers it as the current shot ball. ShotDirection finds which screen side the
 * rim is on, UpdateSpline reshapes that ball's three control points from the drag, and Shoot
 * launches it with a speed taken from the arc length. The dunk methods draw balls from the same
 * pool but never become the current shot ball, and Update shows the dunk skill button only while
 * the current shot ball is well above the rim.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallManager : Talmeria.Up.Singleton<BallManager>
{
    /// <summary>
    /// Pool of balls made so far; outside Load it only grows, and a ball is reused once its Ball
    /// component is back in the Ready state.
    /// </summary>
    public List<GameObject> ballList = new List<GameObject>();
    /// <summary>
    /// Copied onto a ball's Rigidbody when it is created and again each time it is handed out, so
    /// changing these fields affects balls from their next hand-out on.
    /// </summary>
    public RigidbodyInterpolation Interpolate = RigidbodyInterpolation.Interpolate;
    public CollisionDetectionMode CollisionDetection;
    public float drag = 1f;

    /// <summary>
    /// Horizontal direction from the start control point toward the rim, rewritten by ShotDirection
    /// and UpdateSpline.
    /// </summary>
    private Vector3 direction = Vector3.zero;
    /// <summary>
    /// The ball most recently handed out by BallRegen; Update, Shoot, ShotDirection and
    /// UpdateSpline all act on it, and dunk balls never replace it.
    /// </summary>
    private GameObject regenBallObj;
    private Ball regenBall;
    /// <summary>
    /// True when the rim lies to the right of the shot ball on screen; set by ShotDirection and
    /// read by UpdateSpline to decide which drag direction counts as forward.
    /// </summary>
    private bool bLeft = true;

    protected override void Awake()
    {
        base.Awake();

        // Only the instance registered as the singleton goes on to build the pool; any other
        // returns before creating balls.
        if (instance_ != this) {
            return;
        }

        Load();
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Destroys every pooled ball, then makes ten fresh ones whose names get a suffix from 1 to 10,
    /// so calling it again rebuilds the pool from the currently selected ball asset.
    /// </summary>
    public void Load()
    {
        for (int i = 0; i < ballList.Count; i++) {
            Destroy(ballList[i]);
        }
        ballList.Clear();

        for (int i = 0; i < 10; i++) {
            GameObject ballObj = BallCreate();
            ballObj.name = ballObj.name + (i + 1);
            ballList.Add(ballObj);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each guard returns early, leaving the dunk button as it was, when something it needs is
        // missing or the skill panel is hidden.
        if (Talmeria.Up.Singleton<GameUIManager>.CheckInstance()) {
            if (null == Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI) {
                return;
            }
            if (null == Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI.pnObj) {
                return;
            }
            if (!Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI.pnObj.activeSelf) {
                return;
            }
            if (!Talmeria.Up.Singleton<BackgroundManager>.CheckInstance()) {
                return;
            }
            if (null == Talmeria.Up.Singleton<BackgroundManager>.Instance.rimnetObj) {
                return;
            }
            if (null == Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI.btSkillDunk) {
                return;
            }
            if( !Talmeria.Up.Singleton<DataManager>.CheckInstance() ) {
                return;
            }
            // With no skill uses left the button is hidden whatever the ball is doing.
            if(0 >= Talmeria.Up.Singleton<DataManager>.Instance.CanUseSkillCount) {
                Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI.btSkillDunk.SetActive(false);
            }
            else {
                // The button shows only while the current shot ball is active and at least 100
                // units above the rim; with the rim at y 200 the ball must reach y 300. A missing
                // or inactive ball hides it.
                float height = Talmeria.Up.Singleton<BackgroundManager>.Instance.rimnetObj.transform.position.y + 100;
                if (null != regenBallObj) {
                    if (!regenBallObj.activeSelf) {
                        Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI.btSkillDunk.SetActive(false);
                    }
                    else {
                        if (regenBallObj.transform.position.y >= height) {
                            Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI.btSkillDunk.SetActive(true);
                        }
                        else {
                            Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI.btSkillDunk.SetActive(false);
                        }
                    }
                }
                else {
                    Talmeria.Up.Singleton<GameUIManager>.Instance.gameSkillChaUI.btSkillDunk.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Instantiates one ball from the selected asset, adds its Ball, collider and Rigidbody, and
    /// gives it a default three-point arc from the origin toward the rim. Returns null when neither
    /// the selected asset nor the fallback can be instantiated.
    /// </summary>
    private GameObject BallCreate()
    {
        GameObject ballInst = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate("ball", Talmeria.Up.Singleton<FileGameData>.Instance.currentBall);
        if (null == ballInst) {
            Debug.Log("null BallInst : " + Talmeria.Up.Singleton<FileGameData>.Instance.currentBall);
            // The fallback name is written back into the saved selection, so later balls use it
            // directly without first trying the failing asset.
            Talmeria.Up.Singleton<FileGameData>.Instance.currentBall = "ball_001";
            ballInst = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate("ball", Talmeria.Up.Singleton<FileGameData>.Instance.currentBall);
            if (null == ballInst) {
                return null;
            }
        }
        ballInst.SetActive(false);
        ballInst.layer = 9;
        Ball ball = ballInst.AddComponent<Ball>();
        ball.backBoard = GameObject.Find("ballstand_backboard");

        SphereCollider collider = ballInst.AddComponent<SphereCollider>();
        collider.radius = 15f;
        PhysicMaterial material = Resources.Load<PhysicMaterial>("Physic Material/BasketBall");
        // Each ball gets its own copy of the shared physic material, so changing one ball's
        // material does not reach the asset or the other balls.
        collider.material = Instantiate(material);
        collider.isTrigger = true;

        Rigidbody rigidbody = ballInst.AddComponent<Rigidbody>();
        rigidbody.mass = 1f;
        rigidbody.drag = drag;
        rigidbody.interpolation = Interpolate;
        rigidbody.collisionDetectionMode = CollisionDetection;
        // Every position and rotation axis is frozen, so physics does not move the ball until
        // something clears these constraints.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

        ballInst.transform.position = Vector3.zero;

        // Default arc: start at the origin, a middle point one weight unit toward the rim at
        // height 5 weights, and an end point two weight units toward the rim at height 0. With
        // weight 10 and the rim straight along +z this gives (0,0,0), (0,50,10) and (0,0,20).
        List<Vector3> cvs = new List<Vector3>();
        Vector3 direct = Talmeria.Up.Singleton<BackgroundManager>.Instance.rimnetObj.transform.position - ballInst.transform.position;
        cvs.Add(new Vector3(ballInst.transform.position.x, ballInst.transform.position.y, ballInst.transform.position.z));
        Vector3 cvs2 = direct.normalized * (1f * GameMain.weight);
        cvs2.y = 5f * GameMain.weight;
        Vector3 cvs3 = direct.normalized * (2f * GameMain.weight);
        cvs.Add(cvs2);
        cvs3.y = 0;
        cvs.Add(cvs3);
        ball.shootSpline.BeginSpline(cvs, 3, 10);

        return ballInst;
    }

    /// <summary>
    /// Returns the first pooled ball in the Ready state; if there is none, a new ball is created,
    /// named with the next index and appended, so the pool grows instead of running out.
    /// </summary>
    private GameObject GetReadyBall()
    {
        for (int i = 0; i < ballList.Count; i++)
        {
            Ball ball = ballList[i].GetComponent<Ball>();
            if (ball.state_ == BallState.Ready)
            {
                return ballList[i];
            }
        }
        GameObject ballObj = BallCreate();
        ballObj.name = ballObj.name + (ballList.Count+1);
        ballList.Add(ballObj);
        return ballObj;
    }

    /// <summary>
    /// Returns the first ball waiting to be shot, or null when there is none.
    /// </summary>
    public GameObject GetShootReadyBall()
    {
        for (int i = 0; i < ballList.Count; i++) {
            Ball ball = ballList[i].GetComponent<Ball>();
            if (ball.state_ == BallState.ShootReady) {
                return ballList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Takes a free ball, places it at the character's ball bone with zero rotation, reapplies the
    /// Rigidbody settings and makes it the current shot ball.
    /// </summary>
    public void BallRegen()
    {
        regenBallObj = GetReadyBall();
        regenBallObj.transform.eulerAngles = Vector3.zero;
        regenBallObj.transform.position = Talmeria.Up.Singleton<ChaManager>.Instance.ballAniBone.transform.position;
        Rigidbody rigidbody = regenBallObj.GetComponent<Rigidbody>();
        rigidbody.interpolation = Interpolate;
        rigidbody.collisionDetectionMode = CollisionDetection;

        regenBall = regenBallObj.GetComponent<Ball>();
        regenBall.RePosition();
        // ShootReady keeps GetReadyBall from handing this ball out again and lets
        // GetShootReadyBall find it.
        regenBall.state_ = BallState.ShootReady;
    }

    public void Shoot()
    {
        // Unity's object test also treats a destroyed ball as missing, so nothing is shot in that
        // case.
        if (regenBallObj) {
            if (null == regenBall) {
                Debug.Log("regenBall component null");
                return;
            }

            regenBall.SetWind(Talmeria.Up.Singleton<WindManager>.Instance.GetWindInfo());

            Vector3 v1 = regenBall.shootSpline.cvs[0];
            Vector3 v2 = regenBall.shootSpline.cvs[1];
            Vector3 v3 = regenBall.shootSpline.cvs[2];
            // Speed comes from the length of the control polygon, not the curve itself. For points
            // (0,0,0), (0,50,10) and (0,0,20) each leg is about 50.99 and the total about 101.98,
            // so a Speed setting of 2 gives about 50.99; a larger setting gives a smaller value.
            float v1_v2 = Vector3.Distance(v1, v2);
            float v2_v3 = Vector3.Distance(v2, v3);
            float totalDistance = v1_v2 + v2_v3;

            Debug.Log("Shot Info : " + v1);

            float speed = totalDistance / HighArcBallSetting.Instance.Speed;
            regenBall.speed = speed;
            regenBall.speedOrigin1 = speed;
            // step1 scales with the same speed value, so it stays in proportion on both long and
            // short arcs.
            regenBall.step1 = speed * HighArcBallSetting.Instance.Step1;
            regenBall.Shoot();
            if( Talmeria.Up.Singleton<GamePlayManager>.Instance.IsLastShot() ) {
                Talmeria.Up.Singleton<GamePlayManager>.Instance.LastShotEndWait();
            }
        }
    }

    /// <summary>
    /// Points direction from the ball's start toward the rim at the start's own height and records
    /// which side of the ball the rim appears on screen. UpdateSpline relies on bLeft, which stays
    /// true until this runs.
    /// </summary>
    public void ShotDirection()
    {
        if (null == regenBallObj) {
            Debug.Log("null == regenBallObj");
            return;
        }

        if (null == regenBall) {
            Debug.Log("regenBall null");
            return;
        }

        Vector3 shootSplineScreenPosition = Camera.main.WorldToScreenPoint(regenBall.shootSpline.cvs[0]);

        if (null == Talmeria.Up.Singleton<BackgroundManager>.Instance.rimnetObj) {
            Debug.Log("GameMain rimnet null");
            // Without a rim the direction falls back to the current start-to-end vector, and bLeft
            // keeps its previous value.
            direction = regenBall.shootSpline.cvs[2] - regenBall.shootSpline.cvs[0];
        }
        else {
            var rimnetPosition = Talmeria.Up.Singleton<BackgroundManager>.Instance.rimnetObj.transform.position;
            rimnetPosition.y = regenBall.shootSpline.cvs[0].y;
            direction = rimnetPosition - regenBall.shootSpline.cvs[0];

            Vector3 rimnetScreenPosition = Camera.main.WorldToScreenPoint(rimnetPosition);
            if (rimnetScreenPosition.x > shootSplineScreenPosition.x) {
                bLeft = true;
            }
            else {
                bLeft = false;
            }
        }
    }

    /// <summary>
    /// Rebuilds the end and middle control points from the current drag: horizontal drag sets how
    /// far toward the rim the arc reaches, and vertical drag sets how high it rises.
    /// </summary>
    public void UpdateSpline()
    {
        if (null == regenBallObj) {
            Debug.Log("null == regenBallObj");
            return;
        }

        if (null == regenBall) {
            Debug.Log("regenBall null");
            return;
        }

        if (!Talmeria.Up.Singleton<BackgroundManager>.CheckInstance()) {
            Debug.Log("BackgroundManager ChekInstance false");
            return;
        }

        if (!Talmeria.Up.Singleton<InputManager>.CheckInstance()) {
            Debug.Log("false InputManager");
            return;
        }

        float x_length = 0;

        // With the rim on the right only rightward drag counts. A negative drag resets the start
        // so it reads as zero, and drag past x_MaxDrag moves the start so the value is capped.
        if (bLeft) {
            if (Talmeria.Up.Singleton<InputManager>.Instance.DragX_Length() < 0) {
                Talmeria.Up.Singleton<InputManager>.Instance.SetXStartPos();
            }
            if (Talmeria.Up.Singleton<InputManager>.Instance.DragX_Length() > HighArcBallSetting.Instance.x_MaxDrag) {
                Talmeria.Up.Singleton<InputManager>.Instance.SetXStartPos(bLeft, HighArcBallSetting.Instance.x_MaxDrag);
            }
            // Drag is scaled by 1/15 and the weight, so a drag of 150 with weight 10 gives 100
            // units.
            x_length = Talmeria.Up.Singleton<InputManager>.Instance.DragX_Length() / 15f * GameMain.weight;
        }
        else {
            // Mirrored for a rim on the left: there the forward drag is negative, so the result is
            // negated to give a positive forward distance.
            if (Talmeria.Up.Singleton<InputManager>.Instance.DragX_Length() > 0) {
                Talmeria.Up.Singleton<InputManager>.Instance.SetXStartPos();
            }
            if (Talmeria.Up.Singleton<InputManager>.Instance.DragX_Length() < -HighArcBallSetting.Instance.x_MaxDrag) {
                Talmeria.Up.Singleton<InputManager>.Instance.SetXStartPos(bLeft, HighArcBallSetting.Instance.x_MaxDrag);
            }
            x_length = -(Talmeria.Up.Singleton<InputManager>.Instance.DragX_Length() / 15f * GameMain.weight);
        }

        // A downward drag resets the vertical start, so a negative vertical drag reads as zero
        // instead of lowering the arc.
        if (Talmeria.Up.Singleton<InputManager>.Instance.DragY_Length() < 0) {
            Talmeria.Up.Singleton<InputManager>.Instance.SetYStartPos();
        }

        Vector3 rimnetPosition = Talmeria.Up.Singleton<BackgroundManager>.Instance.rimnetObj.transform.position;
        rimnetPosition.y = regenBall.shootSpline.cvs[0].y;
        direction = rimnetPosition - regenBall.shootSpline.cvs[0];

        // The end point lies x_length along the horizontal rim direction, with its height fixed at
        // -100.
        Vector3 point2 = regenBall.shootSpline.cvs[0] + direction.normalized * x_length;
        point2.y = -100;
        regenBall.shootSpline.cvs[2] = point2;

        Vector3 point1 = regenBall.shootSpline.cvs[1];

        // When the end point's z matches 0, only the middle point's z is zeroed and its x is kept;
        // otherwise the middle point moves Center times x_length along the rim direction.
        if (Talmeria.Up.Util.Same(regenBall.shootSpline.cvs[2].z, 0f)) {
            point1.z = 0;
        }
        else {
            point1 = regenBall.shootSpline.cvs[0] + direction.normalized * (x_length * HighArcBallSetting.Instance.Center);
        }

        if (Talmeria.Up.Singleton<InputManager>.Instance.DragY_Length() > HighArcBallSetting.Instance.y_MaxDrag) {
            Talmeria.Up.Singleton<InputManager>.Instance.SetYStartPos(HighArcBallSetting.Instance.y_MaxDrag);
        }
        // Rise uses the same 1/15-and-weight scaling as the horizontal drag, after the drag is
        // capped at y_MaxDrag. It is then raised to at least y_MinDistance times the weight, so
        // y_MinDistance 3 with weight 10 always gives a peak of at least 30 above the start.
        var rise = Talmeria.Up.Singleton<InputManager>.Instance.DragY_Length() / 15f * GameMain.weight;

        if(rise < HighArcBallSetting.Instance.y_MinDistance * GameMain.weight) {
            rise = HighArcBallSetting.Instance.y_MinDistance * GameMain.weight; 
        }
        

        point1.y = regenBall.shootSpline.cvs[0].y + rise;

        regenBall.shootSpline.cvs[1] = point1;
    }

    /// <summary>
    /// Hides every pooled ball but keeps it in the pool, skipping entries that have been destroyed.
    /// </summary>
    public void AllDisable()
    {
        for (int i = 0; i < ballList.Count; i++) {
            if (null != ballList[i]) {
                ballList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Launches a dunk from the character's ball bone. The ball is shown and fired at once, and
    /// since it never becomes the current shot ball, Update and Shoot ignore it.
    /// </summary>
    public void DunkBallRegen()
    {
        Debug.Log("DunkRegen");
        GameObject dunkBallObj = GetReadyBall();
        Ball dunkBall = dunkBallObj.GetComponent<Ball>();
        dunkBallObj.transform.position = Talmeria.Up.Singleton<ChaManager>.Instance.ballAniBone.transform.position;
        dunkBallObj.SetActive(true);
        Rigidbody rigidbody = dunkBallObj.GetComponent<Rigidbody>();
        rigidbody.interpolation = Interpolate;
        rigidbody.collisionDetectionMode = CollisionDetection;
        dunkBall.DunkShoot();
    }

    /// <summary>
    /// Works like DunkBallRegen but starts the ball at the given position.
    /// </summary>
    public void SkillDunkBallRegen(Vector3 pos)
    {
        Debug.Log("SkillDunkRegen");
        GameObject dunkBallObj = GetReadyBall();
        Ball dunkBall = dunkBallObj.GetComponent<Ball>();
        dunkBallObj.transform.position = pos;
        dunkBallObj.SetActive(true);
        Rigidbody rigidbody = dunkBallObj.GetComponent<Rigidbody>();
        rigidbody.interpolation = Interpolate;
        rigidbody.collisionDetectionMode = CollisionDetection;
        Debug.Log("SkillDunkBallRegen : " + dunkBallObj.transform.position);
        dunkBall.DunkShoot();
    }
}
