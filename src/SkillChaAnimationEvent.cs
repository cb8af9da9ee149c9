/*
 * Drives the skill character's dunk clips and idle loop. Start times two animation events on the
 * alley-oop_01 and alley-oop_02 clips from the SkillChaTableData row named after this object, and
 * Unity then calls DunkEffect and SkillDunkEnd by name during playback. DunkEffect plays the dunk
 * visuals, credits reserved collections and respawns the ball. SkillDunkEnd pays coins and points,
 * clears attachSkillDunkCamera and returns the character to a fixed idle pose, which lets Update
 * resume choosing idle animations.
 */
using UnityEngine;

public class SkillChaAnimationEvent : MonoBehaviour
{
	void Start()
	{
		Animation _anim = this.GetComponent<Animation> ();

		// The row is looked up by this object's name; with no matching row, the clips keep
		// whatever events they already have.
		SkillChaTableData.Data _data = Talmeria.Up.Singleton<SkillChaTableData>.Instance.GetData(this.gameObject.name);
		if (null != _data) {
			// A clip that already has events, such as from an earlier Start on the same clip, is
			// retimed instead of getting a second pair of events.
			if (0 >= _anim ["alley-oop_01"].clip.events.Length) {
				AnimationEvent _evt = new AnimationEvent();
				_evt.time = (float)_data.DUNK_FX_TIME_1;
				_evt.functionName = "DunkEffect";
				_anim["alley-oop_01"].clip.AddEvent(_evt);

				Debug.Log ("End Time : " + _data.DUNK_END_TIME_1);
				AnimationEvent _evt2 = new AnimationEvent();
				_evt2.time = (float)_data.DUNK_END_TIME_1;
				_evt2.functionName = "SkillDunkEnd";
				_anim["alley-oop_01"].clip.AddEvent(_evt2);
			} else {
				// events hands out a copy: the times are set on it and the copy is put back.
				AnimationEvent[] _events = _anim["alley-oop_01"].clip.events;
				for (int num = 0; num < _events.Length; num++) {
					if (string.Compare (_events [num].functionName, "DunkEffect") == 0) {
						_events[num].time = (float)_data.DUNK_FX_TIME_1;
					} else if (string.Compare (_events [num].functionName, "SkillDunkEnd") == 0) {
						_events[num].time = (float)_data.DUNK_END_TIME_1;
					}
				} 
				_anim["alley-oop_01"].clip.events = _events;
			}

			// Same handling for the second clip, with the _2 times.
			if (0 >= _anim ["alley-oop_02"].clip.events.Length) {
				AnimationEvent _evt = new AnimationEvent();
				_evt.time = (float)_data.DUNK_FX_TIME_2;
				_evt.functionName = "DunkEffect";
				_anim["alley-oop_02"].clip.AddEvent(_evt);

				AnimationEvent _evt2 = new AnimationEvent();
				_evt2.time = (float)_data.DUNK_END_TIME_2;
				_evt2.functionName = "SkillDunkEnd";
				_anim["alley-oop_02"].clip.AddEvent(_evt2);
			} else {
				AnimationEvent[] _events = _anim["alley-oop_02"].clip.events;
				for (int num = 0; num < _events.Length; num++) {
					if (string.Compare (_events [num].functionName, "DunkEffect") == 0) {
						_events[num].time = (float)_data.DUNK_FX_TIME_2;
					} else if (string.Compare (_events [num].functionName, "SkillDunkEnd") == 0) {
						_events[num].time = (float)_data.DUNK_END_TIME_2;
					}
				} 
				_anim["alley-oop_02"].clip.events = _events;
			}
		}
	}
	
	void Update()
	{
		if (Application.loadedLevelName.Contains ("Game")) {
			// GameMode
			if (!Talmeria.Up.Singleton<ChaManager>.CheckInstance ()) {
				return;
			}

			if (null == Talmeria.Up.Singleton<ChaManager>.Instance.skillChaObj) {
				return;
			}

			Animation _anim = Talmeria.Up.Singleton<ChaManager>.Instance.skillChaObj.GetComponent<Animation>();
			if (null == _anim) {
				return;
			}
			
			if (!Talmeria.Up.Singleton<DataManager>.CheckInstance ()) {
				return;
			}
			
			if (Talmeria.Up.Singleton<ChaManager>.Instance.skillChaObj.activeSelf == false) {
				return;
			}

			if (Talmeria.Up.Singleton<ChaManager>.Instance.attachSkillDunkCamera) {
				return;
			}

			// With no skill uses left, the character sits in idle_seat, which is restarted only
			// when it is not already playing.
			if(Talmeria.Up.Singleton<DataManager>.Instance.CanUseSkillCount <= 0)
			{
				if(!_anim.IsPlaying("idle_seat"))
				{
					_anim.Play("idle_seat");
				}
				return;
			}

			// Random.Range with ints excludes 6, so randCase is 1 to 5, naming idle_01 to idle_05.
			int randCase = Random.Range(1, 6);

			// Leaves the seat for a random idle, or starts one when nothing plays; an idle that is
			// already playing is left to finish.
			if(_anim.IsPlaying("idle_seat"))
			{
				_anim.Play("idle_0"+randCase);
			}
			else if(!_anim.isPlaying)
			{
				_anim.Play ("idle_0"+randCase);
			}
			else
			{
			}
		} else {
			Debug.Log ("No Game Scene");
		}
	}

	void DunkEffect()
	{
		// Values handed to the dunk text: score 2, or 3 in Match, and coin 10, or 20 with the coin
		// buff, matching what SkillDunkEnd credits.
		int _scoreAni = 2;
		int _coin = 10;
		if (Talmeria.Up.Singleton<FileGameData>.Instance.coinIncreaseBuff) {
			_coin = 20;
		}

		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode () == GameMode.Match) {
			_scoreAni = 3;
		}
		Talmeria.Up.Singleton<GameUIManager>.Instance.DunkTextFx (_scoreAni, _coin);

		Talmeria.Up.Singleton<ChaManager>.Instance.SkillBallActive (false);

		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode () == GameMode.Match) {
			// Reserved pickups are credited at the dunk, and the tween plays only when that mode's
			// collected list is not empty.
			Talmeria.Up.Singleton<CoinManager>.Instance.CollectionAdd();
			if(0 < Talmeria.Up.Singleton<DataManager>.Instance.matchData.getCollectList.Count)
			{
				Talmeria.Up.Singleton<GamePlayManager>.Instance.CollectionTweenPlay();
			}
		} else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode () == GameMode.Challenge) {
			Talmeria.Up.Singleton<CoinManager>.Instance.CollectionAdd();
			if(0 < Talmeria.Up.Singleton<DataManager>.Instance.challengeData.getCollectList.Count)
			{
				Talmeria.Up.Singleton<GamePlayManager>.Instance.CollectionTweenPlay();
			}
		}

		// The ball respawns where this model's ball bone is at the effect moment; without the
		// bone, no ball is respawned here.
		Transform ballBone = this.transform.FindChild ("Ball_ani_bone");

		if (null != ballBone) {
			Debug.Log ("bone : " + ballBone.position);
			Talmeria.Up.Singleton<BallManager>.Instance.SkillDunkBallRegen (ballBone.position);
		}

		Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioDunk, 1.0f);

		for (int i = 0; i < Talmeria.Up.Singleton<BackgroundManager>.Instance.dunkEffectParticle.Count; i++) {
			if (null != Talmeria.Up.Singleton<BackgroundManager>.Instance.dunkEffectParticle [i]) {
				Talmeria.Up.Singleton<BackgroundManager>.Instance.dunkEffectParticle [i].Play ();
			}
		}
	}

	void SkillDunkEnd()
	{
		Debug.Log ("SkillEnd");
		
		// Clearing this flag lets Update pick idle animations again.
		Talmeria.Up.Singleton<ChaManager>.Instance.attachSkillDunkCamera = false;
		
		if (Talmeria.Up.Singleton<FileGameData>.Instance.coinIncreaseBuff) {
			Talmeria.Up.Singleton<GamePlayManager>.Instance.UpdateCoin(20);
		}else{
			Talmeria.Up.Singleton<GamePlayManager>.Instance.UpdateCoin(10);
		}
		
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode () == GameMode.Match) {
			Talmeria.Up.Singleton<GameUIManager>.Instance.ScoreDraw(Talmeria.Up.Singleton<DataManager>.Instance.UpdateGoalPoint(3));
		} else {
			Talmeria.Up.Singleton<GameUIManager>.Instance.ScoreDraw(Talmeria.Up.Singleton<DataManager>.Instance.UpdateGoalPoint(2));
		}
		
		Talmeria.Up.Singleton<ChaManager>.Instance.SetRandPos ();
		Talmeria.Up.Singleton<BackgroundManager>.Instance.BallStandRandomMove ();
		Talmeria.Up.Singleton<ChaManager>.Instance.DribbleMotion ();
		
		int randCase = Random.Range (1, 6);
		
		Animation _anim = Talmeria.Up.Singleton<ChaManager>.Instance.skillChaObj.GetComponent<Animation> ();
		if (null == _anim) {
			return;
		}
		Debug.Log ("idle_0" + randCase);

		// Puts the skill character back at a fixed spot, facing -180 degrees of yaw, before
		// idling.
		Talmeria.Up.Singleton<ChaManager>.Instance.skillChaObj.transform.position = new Vector3(180, 0, 560);
		Talmeria.Up.Singleton<ChaManager>.Instance.skillChaObj.transform.eulerAngles = new Vector3 (0, -180, 0);
		
		// Stop clears the dunk clip, so the queued random idle starts at once.
		_anim.Stop ();
		_anim.PlayQueued ("idle_0" + randCase);
		
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode () == GameMode.TimeAttack){
			// In Time Attack, the end window opens only when IsLastShotEndWait reports true.
			if(Talmeria.Up.Singleton<GamePlayManager>.Instance.IsLastShotEndWait())
			{
				Talmeria.Up.Singleton<GamePlayManager>.Instance.EndWindowOpen();
			}
		}
	}
}
