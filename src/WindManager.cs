/*
 * Rolls a random wind for the game and keeps it in one Wind field that GetWindInfo returns.
 * SetWindInfo first checks a mode-specific threshold from DataManager: TimeAttack needs a shoot
 * count of at least 3, Challenge a goal point above 10, and Match a shoot count above 6. Once met,
 * wind stays unlocked until SetDefault clears it. The setWindEvent listeners are notified only
 * after a new wind is rolled.
 */
using UnityEngine;


public class WindManager : Talmeria.Up.Singleton<WindManager>
{
    public float power;
    /// <summary>
    /// Latch: once set true, SetWindInfo never sets it back to false; only SetDefault clears it.
    /// </summary>
    private bool CanWind;

    Wind wind = new Wind();


    public delegate void OnSetWindInfoDelegate();

    public event OnSetWindInfoDelegate setWindEvent;
    // Use this for initialization
    void Start()
    {
       
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void SetDefault()
    {
        wind.windPower = 0;
        wind.step = 0;
        wind.bFront = false;
        CanWind = false;
    }
    public void SetWindInfo()
    {
        // Power and step are cleared before any early return, so a blocked call leaves calm wind,
        // while bFront keeps its previous value.
        wind.windPower = 0;
        wind.step = 0;
        if(Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
        {
            if(CanWind == false)
            {
                if(Talmeria.Up.Singleton<DataManager>.Instance.GetShootCount() >= 3)
                {
                    CanWind = true;
                }
            }
        }
        else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge){
            if (CanWind == false)
            {
                if (Talmeria.Up.Singleton<DataManager>.Instance.GetGoalPoint() > 10)
                {
                    CanWind = true;
                }
            }
        }
        else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
        {
            if (CanWind == false)
            {
                if (Talmeria.Up.Singleton<DataManager>.Instance.GetShootCount() > 6)
                {
                    CanWind = true;
                }
            }
        }

        // The buff blocks wind even after the latch above has been set.
        if (Talmeria.Up.Singleton<FileGameData>.Instance.windBreakBuff == true)
        {
            return;
        }

        if (CanWind == false)
        {
            return;
        }
         
        // The index RandomSwitch returns picks a case below; power index 0 means calm, and
        // direction index 0 means front wind.
        float[] powerWeights = { 25, 25, 25, 25 };
        float[] directionWeights = { 50, 50 };

        int powerLevel = Talmeria.Up.Util.RandomSwitch(powerWeights);
        int direction = Talmeria.Up.Util.RandomSwitch(directionWeights);

        switch (powerLevel)
        {
            case 0:
                wind.windPower = 0;
                wind.step = 0;
                break;
            case 1:
                wind.windPower = HighArcWindSetting.Instance.frontWind1;
                wind.step = 1;
                break;
            case 2:
                wind.windPower = HighArcWindSetting.Instance.frontWind2;
                wind.step = 2;
                break;
            case 3:
                wind.windPower = HighArcWindSetting.Instance.frontWind3;
                wind.step = 3;
                break;
        }

        switch (direction)
        {
            case 0:
                wind.bFront = true;
                break;
            case 1:
                wind.bFront = false;
                break;
        }
        setWindEvent.Invoke();
    }
    public Wind GetWindInfo()
    {
        return wind;
    }
}
