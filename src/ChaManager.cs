/*
 * Manages the player character and a helper skill character in a basketball shooting scene. It
 * spawns them from asset bundles, attaches an animated ball to a bone, places the player at a
 * random spot around the rim and moves the main camera to matching preset views. SetRandValue must
 * run before SetRandPos, because it measures the distance range from the rim, spawns the character
 * through CharacterSetting and looks up the scene cameras, collider and buildings by name.
 * Shooting, dribbling and dunk methods play legacy Animation clips by name. Once a dunk sets an
 * attach flag, Update keeps the main camera on a dunk camera dummy, with rimPos, cameraPosIndex
 * and the dunk indices linking these steps.
 */
using UnityEngine;
using System;
using Talmeria.Up; 
using Camera = UnityEngine.Camera;

/// <summary>
/// Reached through the Singleton's Instance by other managers; SkillDunk even reads its own
/// skillChaObj through ChaManager.Instance.
/// </summary>
public class ChaManager : Singleton<ChaManager> {

    /// <summary>
    /// Horizontal distance range from the rim to the min and max marker objects, set by
    /// SetRandValue and sampled by SetRandPos.
    /// </summary>
    private float       randDistanceMin;
    private float       randDistanceMax;
    /// <summary>
    /// Placement angle range in degrees; SetRandValue fixes it at 0 to 90, and SetRandPos mirrors
    /// it to 0 to -90 for the second side.
    /// </summary>
    private float       randAngleMin;
    private float       randAngleMax;
    /// <summary>
    /// Rim position flattened to y = 0; the character is placed relative to it and turned to face
    /// it.
    /// </summary>
    public Vector3      rimPos;
    public GameObject   chaObj;
    /// <summary>
    /// Scene object found by name in SetRandValue; SetRandPos moves and turns it together with the
    /// character.
    /// </summary>
    private GameObject  ch_collider;
    /// <summary>
    /// Preset camera anchors found by name; the main camera copies their position and rotation,
    /// with the _a variants used in Challenge mode.
    /// </summary>
    private GameObject  camera1;
    private GameObject  camera2;
    private GameObject  camera1Dribble;
    private GameObject  camera2Dribble;
    /// <summary>
    /// Building objects found by name; SetRandPos, Dunk and SkillDunk switch them on.
    /// </summary>
    private GameObject  leftBuilding;
    private GameObject  rightBuilding;

    /// <summary>
    /// Bone under the character that carries the ball; AniBallActive and AniBallFxActive treat its
    /// first child as the ball.
    /// </summary>
    public GameObject   ballAniBone;
    /// <summary>
    /// 0 selects the first (left) camera pair and 1 the second (right); SetRandPos picks it at
    /// random and DribbleCamera and ShotCameraChange reuse it.
    /// </summary>
    public int          cameraPosIndex;

    // 덩크
    public int          dunkIdx = 1;
    /// <summary>
    /// Ball spawned by BallAttach, kept so BallDestroy can remove it before the character is
    /// replaced.
    /// </summary>
    private GameObject  ballInst;
    /// <summary>
    /// While true, Update copies the pose of the dunk camera dummy onto the main camera every
    /// frame.
    /// </summary>
    public bool         attachDunkCamera = false;
    public bool         attachSkillDunkCamera = false;

    public GameObject   skillChaObj;
    /// <summary>
    /// 1 or 2, chosen in SkillDunk; it selects both the alley-oop clip and the matching camera
    /// dummy.
    /// </summary>
    public int          skillDunkIdx = 1;

    void Start () {}

	/// <summary>
	/// Runs every frame but does nothing until a character exists; then it follows the dunk and
	/// skill dunk camera dummies whose flags are set.
	/// </summary>
	void Update ()
    {
        if (null == chaObj)
            return;

        // 덩크
        if (true == attachDunkCamera)
        {
            Transform dunkCamDummy = null;
            // dunkIdx picks the dummy that matches the clip Dunk started, so clip 'shot_dunk02'
            // pairs with 'dunk02_cam_dummy'; any other index leaves the dummy null.
            if (1 == dunkIdx)
            { 
                dunkCamDummy = chaObj.transform.FindChild("dunk_cam_dummy");
            }
            else if (2 == dunkIdx)
            {
                dunkCamDummy = chaObj.transform.FindChild("dunk02_cam_dummy");
            }
            else if(3 == dunkIdx)
            {
                dunkCamDummy = chaObj.transform.FindChild("dunk03_cam_dummy");
            }

            // A missing dummy skips the copy, so the camera simply stays where it was.
            if (null != dunkCamDummy)
            {
                Camera.main.transform.position = dunkCamDummy.position;
                Camera.main.transform.eulerAngles = dunkCamDummy.eulerAngles;
            }
        }

        if (true == attachSkillDunkCamera)
        {
            // Same following logic for the skill character, keyed by skillDunkIdx with two
            // dummies.
            Transform dunkCamDummy = null;
            if (1 == skillDunkIdx)
            {
                dunkCamDummy = skillChaObj.transform.FindChild("ally-oop_cam_dummy01");
            }
            else if (2 == skillDunkIdx)
            {
                dunkCamDummy = skillChaObj.transform.FindChild("ally-oop_cam_dummy02");
            }

            if (null != dunkCamDummy)
            {
                Camera.main.transform.position = dunkCamDummy.position;
                Camera.main.transform.eulerAngles = dunkCamDummy.eulerAngles;
            }
        }
    }

    /// <summary>
    /// Destroys only the ball tracked in ballInst; nothing happens if none was attached.
    /// </summary>
    public void BallDestroy()
    {
        if (null != ballInst)
            Destroy(ballInst);
    }

    /// <summary>
    /// Spawns the currently selected ball from the 'ball' bundle and parents it to ballAniBone. Its
    /// local offset and rotation are zeroed so it sits exactly on the bone while the animation
    /// moves it.
    /// </summary>
    public void BallAttach()
    {
        ballInst = AssetBundleManager.Instance.AssetInstantiate("ball", FileGameData.Instance.currentBall);
        ballInst.transform.SetParent(ballAniBone.transform);
        ballInst.transform.localPosition = Vector3.zero;
        ballInst.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Shows or hides the ball by toggling the first child of ballAniBone rather than using the
    /// ballInst field.
    /// </summary>
    public void AniBallActive(bool active)
    {
        Debug.Log("BallActive : " + active);
        Transform ballInstTransform = ballAniBone.transform.GetChild(0);
        if (null != ballInstTransform)
            ballInstTransform.gameObject.SetActive(active);
    }

    /// <summary>
    /// Adds or removes the score trail on the animated ball. Turning it off destroys the child
    /// named 'fx'. Turning it on spawns the TAIL_SCORE_60 asset from the current ball's table row
    /// and names it 'fx', so the off path can find it later.
    /// </summary>
    public void AniBallFxActive(bool bActive)
    {
        Transform ballInstTransform = ballAniBone.transform.GetChild(0);
        if (null == ballInstTransform)
            return;

        // 비활성화
        if (false == bActive)
        {
            Transform fxTransform = ballInstTransform.FindChild("fx");
            if (null != fxTransform)
                Destroy(fxTransform.gameObject);
        }
        else
        {
            // Without a table row for the current ball the effect is skipped, and the ball stays
            // without a trail.
            BallTableData.Data ballData = BallTableData.Instance.GetData(FileGameData.Instance.currentBall);
            if (null == ballData)
                return;

            GameObject tailScoreChild = AssetBundleManager.Instance.AssetInstantiate("ball", ballData.TAIL_SCORE_60);
            tailScoreChild.name = "fx";
            tailScoreChild.transform.SetParent(ballInstTransform);
            tailScoreChild.transform.localPosition = Vector3.zero;
            tailScoreChild.transform.localEulerAngles = Vector3.zero;
            tailScoreChild.SetActive(true);
        }
    }

    /// <summary>
    /// Creates or removes the ball held by the skill character's Ball_ani_bone. The child names
    /// 'ballInst' and 'fx' are the lookup keys for removal, so creation must keep them. The local
    /// ballInst here shadows the field, which this method never touches.
    /// </summary>
    public void SkillBallActive(bool active)
    {
        if (null == skillChaObj)
            return;

        Transform ballInstTransform = skillChaObj.transform.FindChild("Ball_ani_bone");
        if (null == ballInstTransform)
            return;

        // 비활성화
        if (false == active)
        {
            Transform ballInstChild = ballInstTransform.FindChild("ballInst");

            if (null == ballInstChild)
                return;

            GameObject ballInst = ballInstChild.gameObject;

            Transform fxTransform = ballInst.transform.FindChild("fx");
            if (null != fxTransform)
                Destroy(fxTransform.gameObject);

            // The fx child is destroyed on its own first, then the ball itself.
            Destroy(ballInst);
        }
        // 활성화
        else
        {
            GameObject ballInst = AssetBundleManager.Instance.AssetInstantiate("ball", FileGameData.Instance.currentBall);
            if (null == ballInst)
                return;

            ballInst.name = "ballInst";
            ballInst.transform.SetParent(ballInstTransform);
            ballInst.transform.localPosition = new Vector3(0, 0, 0);

            // With no table row the new ball stays in place without its effect.
            BallTableData.Data ballData = BallTableData.Instance.GetData(FileGameData.Instance.currentBall);
            if (null == ballData)
                return;

            GameObject tailScoreChild = AssetBundleManager.Instance.AssetInstantiate("ball", ballData.TAIL_SCORE_60);
            tailScoreChild.name = "fx";
            tailScoreChild.transform.SetParent(ballInst.transform);
            tailScoreChild.transform.localPosition = Vector3.zero;
            tailScoreChild.transform.localEulerAngles = Vector3.zero;
            tailScoreChild.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces the player character. The old ball and character are destroyed first, then the
    /// selected character is spawned, its blob shadow shader refreshed, an animation event
    /// component ensured and a new ball attached to its bone.
    /// </summary>
    public void CharacterSetting()
    {
        BallDestroy();

        if (null != chaObj)
            Destroy(chaObj);

        chaObj = AssetBundleManager.Instance.AssetInstantiate("character", FileGameData.Instance.currentCharacter);

        if (null != chaObj)
        {
            // 캐릭터의 쉐터가 서로 다른 캐릭터를 받아들일 수 있도록 수정합니다
            Transform projectorTransform = chaObj.transform.FindChild("Bip001");
            if (null != projectorTransform)
            {
                projectorTransform = projectorTransform.FindChild("Point007");
                if (null != projectorTransform)
                {
                    projectorTransform = projectorTransform.FindChild("BlobShadowProjector");
                    if (null != projectorTransform)
                    {
                        Projector shadowProjector = projectorTransform.GetComponent<Projector>();
                        if (null != shadowProjector)
                        {
                            if (null != shadowProjector.material.shader)
                            {
                                string shaderName = shadowProjector.material.shader.name;

                                // Looks the shader up again by its own name and reassigns it, so
                                // the projector material uses the shader that Shader.Find resolves
                                // by that name in the running build.
                                Shader shader = Shader.Find(shaderName);
                                if (null != shader)
                                    shadowProjector.material.shader = shader;
                            }
                        } // if (null != shadowProjector)
                    } // if (null != projectorTransform) 
                } // if (null != projectorTransform)
            } // if (null != projectorTransform)

            // 캐릭터의 이벤트 기능이 없다면 이벤트 적용
            ChaAnimationEvent aniEvent = chaObj.GetComponent<ChaAnimationEvent>();
            // Added only when missing, so a prefab that already carries the component does not get
            // a second one.
            if (null == aniEvent)
            {
                Debug.Log("aniEvent Add");
                chaObj.AddComponent<ChaAnimationEvent>();
            }

            // 캐릭터가 가지고 있는 공의 위치와 바인딩 공을 붙임.
            ballAniBone = chaObj.transform.FindChild("Ball_ani_bone").gameObject;
            // BallAttach parents to ballAniBone, so it is only called once the bone is set.
            if (null != ballAniBone)
            {
                BallAttach();
            }
        }
    }

    /// <summary>
    /// Must run before SetRandPos. Measures placement ranges from the background's rim, min and max
    /// markers, spawns the character and caches scene objects by name; a missing object is only
    /// logged.
    /// </summary>
    public void SetRandValue()
    {
        // A missing background instance is only logged, and the following lines still read
        // BackgroundManager.Instance.
        if (true != BackgroundManager.CheckInstance())
            Debug.Log("Inst false");

        rimPos = BackgroundManager.Instance.rimnetObj.transform.position;
        // y is flattened to 0 on all three points so each range is a ground distance. Example: a
        // rim at (0, 30, 0) and a min marker at (0, 0, -100) give 100 instead of about 104.4.
        rimPos.y = 0.0f;

        Vector3 minPos = BackgroundManager.Instance.minObj.transform.position;
        minPos.y = 0.0f;

        Vector3 maxPos = BackgroundManager.Instance.maxObj.transform.position;
        maxPos.y = 0.0f;

        randDistanceMin = Vector3.Distance(rimPos, minPos);
        randDistanceMax = Vector3.Distance(rimPos, maxPos);

        randAngleMax = 90.0f;
        randAngleMin = 0.0f;

        CharacterSetting();

        ch_collider = GameObject.Find("ch_collider");
        if (null == ch_collider)
            Debug.Log("null == ch_collider");

        camera1 = GameObject.Find("L1-C1");
        if (null == camera1)
            Debug.Log("null == camera1");

        camera2 = GameObject.Find("L1-C2");
        if (null == camera2)
            Debug.Log("null == camera2");

        camera1Dribble = GameObject.Find("L1-C1_a");
        if (null == camera1Dribble)
            Debug.Log("null == camera1Dribble");

        camera2Dribble = GameObject.Find("L1-C2_a");
        if (null == camera2Dribble)
            Debug.Log("null == camera2Dribble");

        leftBuilding = GameObject.Find("Left_building");
        if (null == leftBuilding)
            Debug.Log("null == leftBuilding");

        rightBuilding = GameObject.Find("Right_building");
        if (null == rightBuilding)
            Debug.Log("null == rightBuilding");
    }

    /// <summary>
    /// Returns the world position of the ball bone with y raised to at least 20: a bone at y = 12
    /// yields y = 20, and one at y = 35 is returned unchanged.
    /// </summary>
    public Vector3 GetBallPos()
    {
        Vector3 ballPos = ballAniBone.transform.position;
        if( 20.0f > ballPos.y)
        {
            ballPos.y = 20.0f;
        }
        return ballPos;
    }

    /// <summary>
    /// Places the character at a random point around the rim and picks the left or right camera
    /// preset. It then regenerates coins and re-enables the rim collider. It relies on the ranges
    /// and objects that SetRandValue cached.
    /// </summary>
    public void SetRandPos()
    {
        if (null == chaObj)
            return;

        Vector3 pos;

        float angle = UnityEngine.Random.Range(randAngleMin, randAngleMax);

        // 왼쪽 오른쪽
        cameraPosIndex = UnityEngine.Random.Range(0, 2);
        // Index 1 mirrors the angle to the other side, so a roll of 40 degrees becomes -40.
        if (cameraPosIndex == 1)
        {
            angle = -angle;
        }

        // Util.GetPosition receives the flattened rim, Vector3.back, a random distance between
        // randDistanceMin and randDistanceMax, and the signed angle.
        pos = Util.GetPosition(rimPos, Vector3.back, UnityEngine.Random.Range(randDistanceMin, randDistanceMax), angle);

        chaObj.transform.position = pos;
        // The character and ch_collider get the same position and both face the rim, which keeps
        // them aligned.
        chaObj.transform.LookAt(rimPos);
        ch_collider.transform.position = pos;
        ch_collider.transform.LookAt(rimPos);

        leftBuilding.SetActive(true);
        rightBuilding.SetActive(true);

        // Challenge mode uses the _a camera presets and other modes the plain ones; DribbleCamera
        // repeats the same choice.
        if (0 == cameraPosIndex)    // < 왼쪽
        {
            // 왼쪽 카메라
            if (GameMode.Challenge == DataManager.Instance.GetGameMode())
            {
                Debug.Log("Camera Reposition");
                Camera.main.transform.position = camera1Dribble.transform.position;
                Camera.main.transform.rotation = camera1Dribble.transform.rotation;
            }
            else
            {
                Debug.Log("Camera Reposition");
                Camera.main.transform.position = camera1.transform.position;
                Camera.main.transform.rotation = camera1.transform.rotation;
            }
        }
        else
        {
            // 오른쪽 카메라
            if (GameMode.Challenge == DataManager.Instance.GetGameMode())
            {
                Debug.Log("Camera Reposition");
                Camera.main.transform.position = camera2Dribble.transform.position;
                Camera.main.transform.rotation = camera2Dribble.transform.rotation;
            }
            else
            {
                Debug.Log("Camera Reposition");
                Camera.main.transform.position = camera2.transform.position;
                Camera.main.transform.rotation = camera2.transform.rotation;
            }

        }
        CoinManager.Instance.CoinRegen();
        BackgroundManager.Instance.RimnetColliderActive();
    }

    /// <summary>
    /// Restores the camera preset for the side chosen by the last SetRandPos, using the same mode
    /// rule but without moving the character.
    /// </summary>
    public void DribbleCamera()
    {
        if (0 == cameraPosIndex)
        {
            // 왼쪽 카메라
            if (GameMode.Challenge == DataManager.Instance.GetGameMode())
            {
                Camera.main.transform.position = camera1Dribble.transform.position;
                Camera.main.transform.rotation = camera1Dribble.transform.rotation;
            }
            else
            {
                Camera.main.transform.position = camera1.transform.position;
                Camera.main.transform.rotation = camera1.transform.rotation;
            }
        }
        else
        {
            // 오른쪽 카메라
            if (GameMode.Challenge == DataManager.Instance.GetGameMode())
            {
                Camera.main.transform.position = camera2Dribble.transform.position;
                Camera.main.transform.rotation = camera2Dribble.transform.rotation;
            }
            else
            {
                Camera.main.transform.position = camera2.transform.position;
                Camera.main.transform.rotation = camera2.transform.rotation;
            }
        }
    }
    
    /// <summary>
    /// Switches to the plain preset for the current side whatever the game mode, so in Challenge
    /// mode it leaves the _a dribble view.
    /// </summary>
    public void ShotCameraChange()
    {
        if (0 == cameraPosIndex)
        {
            // 왼쪽 카메라
            Camera.main.transform.position = camera1.transform.position;
            Camera.main.transform.rotation = camera1.transform.rotation;
            
        }
        else
        {
            // 오른쪽 카메라
            Camera.main.transform.position = camera2.transform.position;
            Camera.main.transform.rotation = camera2.transform.rotation;
            
        }
    }


    // ============================================================ //
    // 캐릭터 동작
    // ============================================================ //

    public void ShootMotion()
    {
        // Plays the ready clip, then queues the hold clip with CompleteOthers so the hold starts
        // only after the ready clip finishes.
        Animation anim = chaObj.GetComponent<Animation>(); 
        if (null != anim)
        {
            anim.Play("shot_ready01");
            anim.PlayQueued("shot_hold01", QueueMode.CompleteOthers);
        }
    }

    /// <summary>
    /// Plays the release clip and queues a dribble clip. The integer Random.Range excludes its
    /// upper bound, so idx is 1, 2 or 3, giving 'dribble_01' to 'dribble_03'.
    /// </summary>
    public void ShootEndMotion()
    {
        if (null == chaObj)
            return;

        Animation anim = chaObj.GetComponent<Animation>(); 
        if (null != anim)
        {
            anim.Play("shot_shot01");

            int idx = UnityEngine.Random.Range(1, 4);
            anim.PlayQueued("dribble_0" + idx, QueueMode.CompleteOthers);
        }
    }

    /// <summary>
    /// True while any of the three dribble clips is playing; false when there is no character or no
    /// Animation component.
    /// </summary>
    public bool IsDribble()
    {
        if (null == chaObj)
            return false;

        Animation anim = chaObj.GetComponent<Animation>();
        if (null != anim)
        {
            bool isDribble = false;
            if (anim.IsPlaying("dribble_01"))
            {
                isDribble = true;
            }
            else if(anim.IsPlaying("dribble_02"))
            {
                isDribble = true;
            }
            else if(anim.IsPlaying("dribble_03"))
            {
                isDribble = true;
            }

            return isDribble;
        }

        return false;
    }
    
    /// <summary>
    /// Starts a random dribble clip and hides the ball that BallManager holds ready for shooting,
    /// resetting its state to Ready. It then shows the animated ball on the bone, so only the
    /// dribbled ball is visible.
    /// </summary>
    public void DribbleMotion()
    {
        if (null == chaObj)
            return;
        
        Animation anim = chaObj.GetComponent<Animation>(); 
        if (null != anim)
        {
            int idx = UnityEngine.Random.Range(1, 4);
            anim.Play("dribble_0" + idx);
        }

        GameObject departShotBall = BallManager.Instance.GetShootReadyBall();
        if( null != departShotBall)
        {
            departShotBall.SetActive(false);
            Ball departBall = departShotBall.GetComponent<Ball>();
            departBall.state_ = BallState.Ready;
        }

        AniBallActive(true);
    }

    // 덩크
    public bool Dunk()
    {
        // Returns false with no other effect when dunking is not active; otherwise starts the dunk
        // and returns true.
        if (false == DataManager.Instance.IsDunkActive())
        {
            Debug.Log("Dunk false");
            return false;
        }

        Debug.Log("Dunk");

        // 미스한경우 덩크가 미스했을 경우 카운터를 다시 세지 않도록 미스 카운트 초기화.
        DataManager.Instance.MissCount = 0;
        // Collection progress for both Challenge and Match is reset, and the collection tween is
        // stopped, before the dunk plays.
        DataManager.Instance.ChallengeCollectionReset();
        DataManager.Instance.MatchCollectionReset();

        GamePlayManager.Instance.CollectionTweenStop();

        // 덩크 바람
        GameUIManager.Instance.DunkWindDefault();

        // 초기화.
        chaObj.transform.position = Vector3.zero;
        // The dunk is played with the character at the world origin, facing the rim.
        chaObj.transform.LookAt(rimPos);
        BackgroundManager.Instance.BallStandDefaultMove();

        // idx, from 1 to 3, chooses the clip 'shot_dunk0' + idx and is stored in dunkIdx so that
        // Update follows the matching camera dummy.
        int idx = UnityEngine.Random.Range(1, 4);

        Animation anim = chaObj.GetComponent<Animation>();
        if (null != anim)
        {
            anim.Play("shot_dunk0" + idx);
        }

        WindManager.Instance.SetDefault();

        leftBuilding.SetActive(true);
        rightBuilding.SetActive(true);

        dunkIdx = idx;
        attachDunkCamera = true;

        // The animated ball is shown together with its score trail for the dunk.
        AniBallActive(true);
        AniBallFxActive(true);

        // In Match mode the dunk is also reported through PhotonManager.
        if( GameMode.Match == DataManager.Instance.GetGameMode())
        {
            PhotonManager.Instance.MatchDunk();
        }

        return true;
    }

    // ============================================================ //
    // Skill 캐릭터 기능 구현
    // ============================================================ //

    // SkillCharacter 생성
    public void CreateSkillCharacter()
    {
        // Acts only when a skill character is selected. The UI picture is changed before the
        // spawn, so it changes even if instantiation returns null.
        if (!string.IsNullOrEmpty(FileGameData.Instance.selectSkillCha))
        {
            GameUIManager.Instance.gameSkillChaUI.ChangePicture(FileGameData.Instance.selectSkillCha);
            skillChaObj = AssetBundleManager.Instance.AssetInstantiate("skillcharacter", FileGameData.Instance.selectSkillCha);

            if (null != skillChaObj)
            {
                GameUIManager.Instance.GameSkillChaUIActive(true);

                // 캐릭터의 이벤트 기능이 없다면 이벤트 적용
                SkillChaAnimationEvent aniEvent = skillChaObj.GetComponent<SkillChaAnimationEvent>();
                if (null == aniEvent)
                {
                    Debug.Log("SkillCha Event Add");
                    skillChaObj.AddComponent<SkillChaAnimationEvent>();
                }
                
                // 캐릭터의 쉐터가 서로 다른 캐릭터를 받아들일 수 있도록 수정합니다
                Transform projectorTransform = skillChaObj.transform.FindChild("Bip001");
                // The skill character's projector sits deeper, under Bip001, Bip001 Pelvis and
                // Point001, and gets the same shader re-lookup as the player's.
                if (null != projectorTransform)
                {
                    projectorTransform = projectorTransform.FindChild("Bip001 Pelvis");
                    if (null != projectorTransform)
                    {
                        projectorTransform = projectorTransform.FindChild("Point001");

                        if (null != projectorTransform)
                        {
                            Debug.Log("Shadow Set");
                            projectorTransform = projectorTransform.FindChild("BlobShadowProjector");
                            if (null != projectorTransform)
                            {
                                Debug.Log("Shadow Set");
                                Projector shadowProjector = projectorTransform.GetComponent<Projector>();
                                if (null != shadowProjector)
                                {
                                    if (null != shadowProjector.material.shader)
                                    {
                                        string shaderName = shadowProjector.material.shader.name;

                                        Shader shader = Shader.Find(shaderName);
                                        if (null != shader)
                                            shadowProjector.material.shader = shader;
                                    }
                                } // if (null != shadowProjector)
                            } // if (null != projectorTransform)
                        } // if (null != projectorTransform)
                    } // if (null != projectorTransform)
                } // if (null != projectorTransform)

                Animation anim = skillChaObj.GetComponent<Animation>();
                // The skill character starts in the seated idle clip.
                anim.Play("idle_seat");
                Debug.Log("Seat Play");

                // Fixed spot with a -180 degree yaw for the seated pose.
                skillChaObj.transform.position = new Vector3(180.0f, 0.0f, 560.0f);
                skillChaObj.transform.eulerAngles = new Vector3(0.0f, -180.0f, 0.0f);
            } // if (null != skillChaObj)
        } // if(!string.IsNullOrEmpty(FileGameData.Instance.selectSkillCha))
    }

    // 선택한 SkillCharacter 제거
    public void DestroySkillCharacter()
    {
        // Hides the skill UI and destroys the object, then clears the field so that
        // SkillBallActive and SkillDunk see no skill character.
        if (null != skillChaObj)
        {
            GameUIManager.Instance.GameSkillChaUIActive(false);
            Destroy(skillChaObj);
            skillChaObj = null;
        }
    }

    // 스킬 덩크
    public void SkillDunk()
    {
        // Does nothing without a skill character. Otherwise it runs the alley-oop at the world
        // origin, hides all pooled balls, gives the skill character its own ball, attaches the
        // camera and spends one skill use.
        if (null == ChaManager.Instance.skillChaObj)
            return;

        // 초기화.
        skillChaObj.transform.position = Vector3.zero;
        skillChaObj.transform.LookAt(rimPos);
        BackgroundManager.Instance.BallStandDefaultMove();

        // The integer range 1 to 3 excludes 3, so idx is 1 or 2, matching the two 'alley-oop_0'
        // clips and the two camera dummies that Update knows.
        int idx = UnityEngine.Random.Range(1, 3);

        Animation anim = ChaManager.Instance.skillChaObj.GetComponent<Animation>();
        Debug.Log("skill : alley-oop_0" + idx);

        if (null != anim)
        {
            anim.Play("alley-oop_0" + idx);
        }

        GameUIManager.Instance.WindDefault();
        WindManager.Instance.SetDefault();

        leftBuilding.SetActive(true);
        rightBuilding.SetActive(true);

        // All BallManager balls are disabled so that only the skill character's ball is seen.
        BallManager.Instance.AllDisable();

        skillDunkIdx = idx;

        Debug.Log("Dunk");
        attachSkillDunkCamera = true;

        SkillBallActive(true);

        GameUIManager.Instance.gameSkillChaUI.btSkillDunk.SetActive(false);

        // The use count is decremented and clamped at 0, then 4 or more skill points turn into one
        // new use. Example: a count of 1 and 5 points give a count of 0, then 0 points and a count
        // of 1.
        DataManager.Instance.CanUseSkillCount--;

        if (0 > DataManager.Instance.CanUseSkillCount)
            DataManager.Instance.CanUseSkillCount = 0;

        if (DataManager.Instance.SkillPoint >= 4)
        {
            DataManager.Instance.SkillPoint = 0;
            DataManager.Instance.CanUseSkillCount++;
        }

        // Called only after both counters have been settled.
        GameUIManager.Instance.gameSkillChaUI.SkillPointUpdate();

        // In Match mode this is reported through the same MatchDunk call as a normal dunk.
        if( GameMode.Match == DataManager.Instance.GetGameMode())
        {
            PhotonManager.Instance.MatchDunk();
        }

    }
}
