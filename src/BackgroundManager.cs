/*
 * Builds the court scene from bundled prefabs and moves the backboard parts. Load runs from Awake
 * only on the instance the singleton keeps, and it reads bundles through AssetBundleManager, so
 * LoadBundle must already have succeeded. It creates the ball stand, the dunk effect parented to
 * the ring, the background named by FileGameData, the rim net and the min and max objects, then
 * sets the matching skybox. The other methods move the stand and net between default and random
 * heights, re-enable net children, report goal-check state and toggle the fever effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Talmeria.Up;

public class BackgroundManager : Singleton<BackgroundManager>
{
    GameObject ballStandObj;
    GameObject backGroundObj;
    public GameObject rimnetObj;
    public GameObject minObj;
    public GameObject maxObj;
    public GameObject ringObj;
    /// <summary>
    /// World y of the rim net just after instantiation. Both move methods use it as the baseline.
    /// </summary>
    float rimnetDefaultHeight;
    GameObject FeverFx;

    public GameObject dunkEffect;
    public List<ParticleSystem> dunkEffectParticle = new List<ParticleSystem>();

    protected override void Awake()
    {
        base.Awake();

        // A duplicate instance returns here, so scene objects are built only once.
        if (this != instance_)
        {
            return;
        }

        Load();
    }

    public void Load()
    {
        ballStandObj = AssetBundleManager.Instance.AssetInstantiate("background", "ballstand_01");
        if(null != ballStandObj)
        {
            // The stand must have a "Fever_Fx" child; FindChild returns null otherwise and
            // .gameObject throws. The effect stays hidden until FeverFxActive turns it on.
            FeverFx = ballStandObj.transform.FindChild("Fever_Fx").gameObject;
            FeverFx.SetActive(false);
        }

        dunkEffect = AssetBundleManager.Instance.AssetInstantiate("background", "DunkEffect_01");
        if (null != dunkEffect && null != ballStandObj)
        {
            // The effect is attached to the ring part at a fixed local offset. Its direct-child
            // particle systems are stopped and collected for later playback.
            ringObj = ballStandObj.transform.FindChild("ballstand_03").gameObject;
            dunkEffect.transform.parent = ringObj.transform;
            dunkEffect.transform.localPosition = new Vector3(0.0f, 300.0f, 373.0f);

            dunkEffectParticle.Clear();
            for (int i = 0; i < dunkEffect.transform.childCount; i++)
            {
                ParticleSystem particleTemp = dunkEffect.transform.GetChild(i).GetComponent<ParticleSystem>();
                if (null != particleTemp)
                {
                    particleTemp.Stop();
                    dunkEffectParticle.Add(particleTemp);
                }
            }
        }

        // The same background name selects the skybox at the end of Load.
        backGroundObj = AssetBundleManager.Instance.AssetInstantiate("background", FileGameData.Instance.currentBackground);

        if (null != backGroundObj)
        {
            for (int i = 0; i < backGroundObj.transform.childCount; i++)
            {
                Transform thisTransform = backGroundObj.transform.GetChild(i);
                SetLightmapsManually lightmaps = thisTransform.GetComponent<SetLightmapsManually>();
                if (null != lightmaps)
                {
                    // Only direct children carrying SetLightmapsManually get these flags.
                    lightmaps.m_setLightmapArray = true;
                    lightmaps.m_setLightmapValues = true;
                }
            }
        }

        rimnetObj = AssetBundleManager.Instance.AssetInstantiate("background", "Rimnet");
        if (null != rimnetObj)
        {
            rimnetDefaultHeight = rimnetObj.transform.position.y;
        }

        minObj = AssetBundleManager.Instance.AssetInstantiate("background", "L1-min");
        maxObj = AssetBundleManager.Instance.AssetInstantiate("background", "L1-max");

        //배경설정
        MenuUIManager.Instance.SetSkyBox(FileGameData.Instance.currentBackground);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Requires ballStandObj and rimnetObj to be loaded. The three named stand parts go to y = 0,
    /// and the net returns to its recorded height.
    /// </summary>
    public void BallStandDefaultMove()
    {
        Vector3 posTemp;
        for (int i = 0; i < ballStandObj.transform.childCount; i++)
        {
            Transform thisTransform = ballStandObj.transform.GetChild(i);
            posTemp = thisTransform.position;
            posTemp.y = 0f;
            if ("ballstand_02" == thisTransform.name)
            {
                thisTransform.position = posTemp;
            }
            else if("ballstand_03" == thisTransform.name)
            {
                thisTransform.position = posTemp;
            }
            else if("ballstand_backboard" == thisTransform.name)
            {
                thisTransform.position = posTemp;
            }
        }
        posTemp = rimnetObj.transform.position;
        posTemp.y = rimnetDefaultHeight;
        rimnetObj.transform.position = posTemp;
    }

    public void BallStandRandomMove()
    {
        if (null == ballStandObj)
            return;

        // Float Random.Range includes both ends. For example, a value of 1.5 puts the three parts
        // at y = 1.5 and the net at rimnetDefaultHeight + 1.5.
        float randomHeight = UnityEngine.Random.Range(HighArcBackBoardSetting.Instance.minHeight, HighArcBackBoardSetting.Instance.maxHeight);

        Vector3 posTemp;
        for (int i = 0; i < ballStandObj.transform.childCount; i++)
        {
            Transform thisTransform = ballStandObj.transform.GetChild(i);
            posTemp = thisTransform.position;
            posTemp.y = randomHeight;
            if ("ballstand_02" == thisTransform.name)
            {
                thisTransform.position = posTemp;
            }
            else if ("ballstand_03" == thisTransform.name)
            {
                thisTransform.position = posTemp;
            }
            else if ("ballstand_backboard" == thisTransform.name)
            {
                thisTransform.position = posTemp;
            }
        }
        posTemp = rimnetObj.transform.position;
        posTemp.y = rimnetDefaultHeight + randomHeight;
        rimnetObj.transform.position = posTemp;
    }

    /// <summary>
    /// Re-activates every direct child of the net, restoring any that were switched off, such as
    /// the goal-check objects read below.
    /// </summary>
    public void RimnetColliderActive()
    {
        for (int i =0; i < rimnetObj.transform.childCount; i++)
        {
            Transform child = rimnetObj.transform.GetChild(i);
            if (null != child)
            {
                child.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Index 1 maps to GoalCheck1 and index 2 to GoalCheck2. Any other index, or a missing child,
    /// gives false.
    /// </summary>
    public bool GetRimnetActiveState(int idx)
    {
        if (idx == 1)
        {
            Transform check1 = rimnetObj.transform.FindChild("GoalCheck1");
            if (null != check1)
            {
                return check1.gameObject.activeSelf;
            }
        }

        if (idx == 2)
        {
            Transform check2 = rimnetObj.transform.FindChild("GoalCheck2");
            if (null != check2)
            {
                return check2.gameObject.activeSelf;
            }
        }

        return false;
    }

    public void FeverFxActive(bool bActive)
    {
        if (null != FeverFx)
        {
            FeverFx.SetActive(bActive);
        }
    }
}
