/*
 * Attaches animation events to this character's clips at start and handles them when the clips
 * reach those times. Start adds events only to clips that have none. Dunk times come from a
 * per-character table row found by the object's name, or from fixed defaults, and dunk clips
 * holding exactly two events also get a slow-motion pair. Unity calls the method named by each
 * event on this object. The shot-ready and dribble events bring balls back, the dribble events
 * play a bounce sound, and the dunk events show the reward, slow and restore global time, then
 * score and reposition the character.
 */
using UnityEngine;
using Talmeria.Up;

public class ChaAnimationEvent : MonoBehaviour {
	void Start () {

		Debug.Log("Event Start : " + gameObject.name);

		// Every state indexed below must exist on this Animation, since a missing name gives null
		// and the following .clip access throws.
		Animation ani = GetComponent<Animation>();
		
		Debug.Log("ani : " + ani.clip.events.Length);
		
		// A clip that already has any event is left as it is, so running Start again for a
		// character using the same clip does not stack a duplicate event.
		if (ani["shot_shot01"].clip.events.Length <= 0)
		{
			Debug.Log ("DribbleBallRegen ");
			AnimationEvent event_DribbleBallRegen = new AnimationEvent();
			
			// At 0.98 s into the shot clip, DribbleBallRegen turns the character's animated ball
			// back on through EnableBall.
			event_DribbleBallRegen.time = 0.98f;
			event_DribbleBallRegen.functionName = "DribbleBallRegen";
			ani["shot_shot01"].clip.AddEvent( event_DribbleBallRegen );
		}
		
		if (ani["dribble_01"].clip.events.Length <= 0)
		{
			AnimationEvent event_dribble_01 = new AnimationEvent();
			
			// Each dribble clip gets one bounce sound 0.09 s in, and the three blocks differ only
			// in the clip name.
			event_dribble_01.time = 0.09f;
			event_dribble_01.functionName = "BallBoundAudio";
			ani["dribble_01"].clip.AddEvent(event_dribble_01);
		}
		
		if (ani["dribble_02"].clip.events.Length <= 0)
		{
			AnimationEvent event_dribble_02 = new AnimationEvent();
			
			event_dribble_02.time = 0.09f;
			event_dribble_02.functionName = "BallBoundAudio";
			ani["dribble_02"].clip.AddEvent( event_dribble_02);
		}
		
		if (ani["dribble_03"].clip.events.Length <= 0)
		{
			AnimationEvent event_dribble_03 = new AnimationEvent();
			
			event_dribble_03.time = 0.09f;
			event_dribble_03.functionName = "BallBoundAudio";
			ani["dribble_03"].clip.AddEvent(event_dribble_03 );
		}
		
		// The table row is looked up by this object's name. With no row, the fixed defaults in the
		// else branch are used instead.
		ChaTableData.Data data = Singleton<ChaTableData>.Instance.GetData (gameObject.name);
		if (data != null)
		{
			if(ani["shot_dunk01"].clip.events.Length <= 0)
			{
				// On an empty clip both DunkEffect and DunkEnd are added, which leaves exactly two
				// events and lets the slow-motion check below add its pair.
				AnimationEvent event_DunkEffect = new AnimationEvent ();
				event_DunkEffect.time = (float)data.DUNK_FX_TIME_1;
				event_DunkEffect.functionName = "DunkEffect";
				ani["shot_dunk01"].clip.AddEvent (event_DunkEffect);
				
				AnimationEvent event_DunkEnd = new AnimationEvent ();
				event_DunkEnd.time = (float)data.DUNK_END_TIME_1;
				event_DunkEnd.functionName = "DunkEnd";
				ani["shot_dunk01"].clip.AddEvent (event_DunkEnd);
			}
			else
			{
				// events hands out a copy: the times are set on it and the copy is put back.
				AnimationEvent[] events = ani["shot_dunk01"].clip.events;
				// Only events named DunkEffect or DunkEnd are retimed, so DunkSlow and DunkSlowEnd
				// keep the times they were given when first added.
				for(int count = 0; count < events.Length; ++count)
				{
					if(string.Compare(events[count].functionName, "DunkEffect") == 0)
					{
						events[count].time = (float)data.DUNK_FX_TIME_1; 
					}
					else if(string.Compare(events[count].functionName, "DunkEnd") == 0)
					{
						events[count].time = (float)data.DUNK_END_TIME_1;
					}
				}
				ani["shot_dunk01"].clip.events = events;
			}
			
			// These are the same add-or-retime steps as shot_dunk01, using the table's second pair
			// of times.
			if(ani["shot_dunk02"].clip.events.Length <= 0)
			{
				AnimationEvent event_DunkEffect = new AnimationEvent ();
				event_DunkEffect.time = (float)data.DUNK_FX_TIME_2;
				event_DunkEffect.functionName = "DunkEffect";
				ani["shot_dunk02"].clip.AddEvent (event_DunkEffect);
				
				AnimationEvent event_DunkEnd = new AnimationEvent ();
				event_DunkEnd.time = (float)data.DUNK_END_TIME_2;
				event_DunkEnd.functionName = "DunkEnd";
				ani["shot_dunk02"].clip.AddEvent (event_DunkEnd);
			}
			else
			{
				AnimationEvent[] events = ani["shot_dunk02"].clip.events;
				for(int count = 0; count < events.Length; ++count)
				{
					if(string.Compare(events[count].functionName, "DunkEffect") == 0)
					{
						events[count].time = (float)data.DUNK_FX_TIME_2; 
					}
					else if(string.Compare(events[count].functionName, "DunkEnd") == 0)
					{
						events[count].time = (float)data.DUNK_END_TIME_2;
					}
				}
				ani["shot_dunk02"].clip.events = events;
			}
			
			// These are the same steps again, using the table's third pair of times.
			if(ani["shot_dunk03"].clip.events.Length <= 0)
			{
				AnimationEvent event_DunkEffect = new AnimationEvent ();
				event_DunkEffect.time = (float)data.DUNK_FX_TIME_3;
				event_DunkEffect.functionName = "DunkEffect";
				ani["shot_dunk03"].clip.AddEvent (event_DunkEffect);
				
				AnimationEvent event_DunkEnd = new AnimationEvent ();
				event_DunkEnd.time = (float)data.DUNK_END_TIME_3;
				event_DunkEnd.functionName = "DunkEnd";
				ani["shot_dunk03"].clip.AddEvent (event_DunkEnd);
			}
			else
			{
				AnimationEvent[] events = ani["shot_dunk03"].clip.events;
				for(int count = 0; count < events.Length; ++count)
				{
					if(string.Compare(events[count].functionName, "DunkEffect") == 0)
					{
						events[count].time = (float)data.DUNK_FX_TIME_3; 
					}
					else if(string.Compare(events[count].functionName, "DunkEnd") == 0)
					{
						events[count].time = (float)data.DUNK_END_TIME_3;
					}
				}
				ani["shot_dunk03"].clip.events = events;
			}
		}
		else
		{				
			// Without a table row, existing events are left untouched, and empty clips get
			// DunkEffect at 0.9 s and DunkEnd at 2.14 s.
			if(ani["shot_dunk01"].clip.events.Length <= 0)
			{
				AnimationEvent event_DunkEffect = new AnimationEvent ();
				event_DunkEffect.time = 0.9f;
				event_DunkEffect.functionName = "DunkEffect";
				ani["shot_dunk01"].clip.AddEvent (event_DunkEffect);
				
				AnimationEvent event_DunkEnd = new AnimationEvent ();
				event_DunkEnd.time = 2.14f;
				event_DunkEnd.functionName = "DunkEnd";
				ani["shot_dunk01"].clip.AddEvent (event_DunkEnd);
			}
			
			if(ani["shot_dunk02"].clip.events.Length <= 0)
			{
				AnimationEvent event_DunkEffect = new AnimationEvent ();
				event_DunkEffect.time = 0.9f;
				event_DunkEffect.functionName = "DunkEffect";
				ani["shot_dunk02"].clip.AddEvent (event_DunkEffect);
				
				AnimationEvent event_DunkEnd = new AnimationEvent ();
				event_DunkEnd.time = 2.14f;
				event_DunkEnd.functionName = "DunkEnd";
				ani["shot_dunk02"].clip.AddEvent (event_DunkEnd);
			}
			
			if(ani["shot_dunk03"].clip.events.Length <= 0)
			{
				AnimationEvent event_DunkEffect = new AnimationEvent ();
				event_DunkEffect.time = 0.9f;
				event_DunkEffect.functionName = "DunkEffect";
				ani["shot_dunk03"].clip.AddEvent (event_DunkEffect);
				
				AnimationEvent event_DunkEnd = new AnimationEvent ();
				event_DunkEnd.time = 2.14f;
				event_DunkEnd.functionName = "DunkEnd";
				ani["shot_dunk03"].clip.AddEvent (event_DunkEnd);
			}
		}
		
		// Exactly two events means only the dunk pair is present. For example, a fresh clip goes
		// from 0 to 2 events above, gets the slow pair here and reaches 4. A later Start sees 4
		// and skips, so slow times are set once per clip.
		if(ani["shot_dunk01"].clip.events.Length == 2)
		{
			AnimationEvent event_DunkSlow = new AnimationEvent ();
			event_DunkSlow.time = HighArcDunkSetting.Instance.slowStartTime1;
			event_DunkSlow.functionName = "DunkSlow";
			ani["shot_dunk01"].clip.AddEvent (event_DunkSlow);
			
			AnimationEvent event_DunkSlowEnd = new AnimationEvent ();
			event_DunkSlowEnd.time = HighArcDunkSetting.Instance.slowEndTime1;
			event_DunkSlowEnd.functionName = "DunkSlowEnd";
			ani["shot_dunk01"].clip.AddEvent (event_DunkSlowEnd);
		}
		
		if(ani["shot_dunk02"].clip.events.Length == 2)
		{
			AnimationEvent event_DunkSlow = new AnimationEvent ();
			event_DunkSlow.time = HighArcDunkSetting.Instance.slowStartTime2;
			event_DunkSlow.functionName = "DunkSlow";
			ani["shot_dunk02"].clip.AddEvent (event_DunkSlow);
			
			AnimationEvent event_DunkSlowEnd = new AnimationEvent ();
			event_DunkSlowEnd.time = HighArcDunkSetting.Instance.slowEndTime2;
			event_DunkSlowEnd.functionName = "DunkSlowEnd";
			ani["shot_dunk02"].clip.AddEvent (event_DunkSlowEnd);
		}
		
		if(ani["shot_dunk03"].clip.events.Length == 2)
		{
			AnimationEvent event_DunkSlow = new AnimationEvent ();
			event_DunkSlow.time = HighArcDunkSetting.Instance.slowStartTime3;
			event_DunkSlow.functionName = "DunkSlow";
			ani["shot_dunk03"].clip.AddEvent (event_DunkSlow);
			
			AnimationEvent event_DunkSlowEnd = new AnimationEvent ();
			event_DunkSlowEnd.time = HighArcDunkSetting.Instance.slowEndTime3;
			event_DunkSlowEnd.functionName = "DunkSlowEnd";
			ani["shot_dunk03"].clip.AddEvent (event_DunkSlowEnd);
		}
		
		// BallRegen fires 0.1 s into the shot-ready clip.
		if (ani["shot_ready01"].clip.events.Length <= 0)
		{
			AnimationEvent event_shotReady = new AnimationEvent();
			
			event_shotReady.time = 0.1f;
			event_shotReady.functionName = "BallRegen";
			ani["shot_ready01"].clip.AddEvent(event_shotReady);
		}
	}
	
	void Update()
	{
	}
	
	// 슛 볼 생성
	void BallRegen()
	{
		// The shot ball is regenerated, aimed and has its spline updated, in this order, before
		// the ready ball is fetched.
		Singleton<BallManager>.Instance.BallRegen();
		Singleton<BallManager>.Instance.ShotDirection();
		Singleton<BallManager>.Instance.UpdateSpline();
		
		GameObject ball = Singleton<BallManager>.Instance.GetShootReadyBall();
		// The ready ball is activated only if BallManager returns one. The animated ball is hidden
		// and shooting is enabled either way.
		if (null != ball)
		{
			Debug.Log ("Regen Ball : " + ball.name);
			ball.SetActive (true);
		}
		
		Singleton<ChaManager>.Instance.AniBallActive(false);
		Singleton<InputManager>.Instance.CanShot = true;
	}
	
	void DunkSlow()
	{
		Animation ani = GetComponent<Animation> ();
		
		// The checks run in the order 01, 02, 03, and the first playing clip picks the slow
		// factor. If none is playing, timeScale is left unchanged.
		if( ani.IsPlaying ("shot_dunk01") )
		{
			// Time.timeScale is global, so the whole game runs slowed until DunkSlowEnd sets it
			// back.
			Time.timeScale = HighArcDunkSetting.Instance.slowValue1;
		}
		else if( ani.IsPlaying ("shot_dunk02") )
		{
			Time.timeScale = HighArcDunkSetting.Instance.slowValue2;
		}
		else if( ani.IsPlaying ("shot_dunk03") )
		{
			Time.timeScale = HighArcDunkSetting.Instance.slowValue3;
		}
	}
	
	void DunkSlowEnd()
	{
		// This restores normal speed whichever dunk clip slowed it.
		Time.timeScale = 1;
	}
	
	void BallBoundAudio()
	{
		Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioBound, 1);
	}
	
	void DribbleBallRegen()
	{
		Debug.Log ("DribbleBallRegen 2");
		EnableBall(true);
	}
	
	void DunkEffect()
	{
		Singleton<ChaManager>.Instance.AniBallFxActive(false);
		
		// Score and coin only feed the dunk text here, and DunkEnd awards the same amounts on its
		// own, so both methods must change together. For example, in Match mode with the coin buff
		// the text shows 3 and 20, and DunkEnd adds 20 coins and 3 goal points.
		int score = 2;
		int coin = 10;
		
		if(Singleton<FileGameData>.Instance.coinIncreaseBuff == true)
		{
			coin = 20;
		}
		
		if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			score = 3;
		}
		
		Singleton<GameUIManager>.Instance.DunkTextFx(score, coin);
		
		// The character's animated ball is hidden, then BallManager regenerates the dunk ball.
		EnableBall(false);
		Singleton<BallManager>.Instance.DunkBallRegen();
		
		Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioDunk, 1);
		
		// Each non-null entry of the background's dunk particle list is played, and null slots are
		// skipped.
		for(int count = 0; count < Singleton<BackgroundManager>.Instance.dunkEffectParticle.Count; ++count)
		{
			if(null != Singleton<BackgroundManager>.Instance.dunkEffectParticle[count])
			{
				Singleton<BackgroundManager>.Instance.dunkEffectParticle[count].Play();
			}
		}
	}

	void DunkEnd()
	{
		// 덩크 카메라 시간이 끝났으므로 해제.
		Singleton<ChaManager>.Instance.attachDunkCamera = false;

		if(Singleton<FileGameData>.Instance.coinIncreaseBuff == true)
		{
			Singleton<GamePlayManager>.Instance.UpdateCoin(20);
		}
		else
		{
			Singleton<GamePlayManager>.Instance.UpdateCoin(10);
		}

		if (Singleton<DataManager>.Instance.GetGameMode () == GameMode.Match)
		{
			// ScoreDraw receives whatever UpdateGoalPoint returns after adding 3 points in Match
			// mode, or 2 otherwise.
			Singleton<GameUIManager>.Instance.ScoreDraw(Singleton<DataManager>.Instance.UpdateGoalPoint (3));
		}
		else
		{
			Singleton<GameUIManager>.Instance.ScoreDraw(Singleton<DataManager>.Instance.UpdateGoalPoint (2));
		}

		// After scoring, the character moves to a random position, the ball stand moves and
		// dribbling restarts.
		Singleton<ChaManager>.Instance.SetRandPos ();
		Singleton<BackgroundManager>.Instance.BallStandRandomMove ();
		Singleton<ChaManager>.Instance.DribbleMotion();
	}
	
	void EnableBall(bool bActive)
	{
		// The dribble and dunk events use this to show or hide the character's animated ball.
		Singleton<ChaManager>.Instance.AniBallActive(bActive);
	}

}// end of class
