/*
 * Queues achievement IDs whose thresholds the game data meets, then reports them one at a time
 * through GooglePlayManager. SetAchievement checks ball, background, character, dunk, miss and
 * goal-point counts. For each ID it meets, it adds an unreported entry to
 * FileGameData.SuccessAchievement, appends the ID to successList and restarts the AchivementSend
 * coroutine. The coroutine takes the head of successList, rechecks its threshold, sends it and
 * spins on isWait until OnReportResult supplies the outcome. A success marks the ID true, saves
 * and dequeues it, so the queue only advances when OnReportResult is called once per send.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Talmeria.Up;

public class AchievementManager : Singleton<AchievementManager> {

	/// <summary>
	/// IDs waiting to be reported, in the order SetAchievement queued them; only the head is ever
	/// being sent. Every add first checks Contains, so each ID appears in the list at most once.
	/// </summary>
	List<string> successList = new List<string>();

	/// <summary>
	/// Set true just before a send and cleared by OnReportResult; while it stays true the coroutine
	/// yields frame after frame.
	/// </summary>
	bool isWait = false;
	/// <summary>
	/// Outcome of the latest report, read only after isWait has gone false; each OnReportResult
	/// call overwrites it.
	/// </summary>
	bool isResult = false;

	// Use this for initialization
	void Start () {
		// Replaces the list, so anything queued through SetAchievement before Start runs is
		// dropped.
		successList = new List<string>();
	}

	/// <summary>
	/// Drains successList from the head. Each pass finds the branch matching the head and, for
	/// count-based IDs, rechecks the threshold against current data. It then sends the ID if
	/// SuccessAchievement still holds false for it. It yields only while waiting for a report, so
	/// passes that just remove or skip an ID all run within the same frame.
	/// </summary>
	IEnumerator AchivementSend(){
		// With nothing queued the coroutine ends at once and leaves isWait and isResult untouched.
		if(successList.Count <= 0)
			yield break;

		while(successList.Count > 0){
		
		// Stays false when a rechecked threshold is no longer met; that branch has already removed
		// the head, so the loop moves on to the next ID.
		bool CanTake = false;
		// Contains is a substring test on the head ID. Each branch pairs one ID with the same
		// count and threshold that SetAchievement used to queue it.
		if(successList[0].Contains("CgkIzKbXm-MREAIQAg")){
			// Example: if only 4 balls are owned when this runs, the ID queued at 5 is removed
			// unsent, and a later SetAchievement queues it again once the count reaches 5.
			if(FileGameData.Instance.ownBallList.Count >= 5){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQAg");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQBA")){
			if(FileGameData.Instance.ownBallList.Count >= 10){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQBA");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQBQ")){
			if(FileGameData.Instance.ownBallList.Count >= 30){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQBQ");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQEw")){
			if(FileGameData.Instance.ownBallList.Count >= 40){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQEw");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQCA")){
			if(FileGameData.Instance.ownBackgroundList.Count >= 2){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQCA");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQDA")){
			if(FileGameData.Instance.ownBackgroundList.Count >= 3){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQDA");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQCQ")){
			if(FileGameData.Instance.ownBackgroundList.Count >= 4){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQCQ");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQGQ")){
			if(FileGameData.Instance.ownBackgroundList.Count >= 5){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQGQ");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQGg")){
			if(FileGameData.Instance.ownBackgroundList.Count >= 6){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQGg");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQCg")){
			// Dunk IDs are rechecked against FileGameData.dunkCount, with thresholds 1 and 5
			// matching the queueing side.
			if(FileGameData.Instance.dunkCount >= 1){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQCg");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQGw")){
				// IDs queued from DataManager.MissCount are not rechecked here; reaching the queue
				// is enough to send them.
				CanTake = true;
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQHA")){
				CanTake = true;
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQCw")){
			if(FileGameData.Instance.dunkCount >= 5){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQCw");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQBg")){
			if(FileGameData.Instance.ownCharacterList.Count >= 3){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQBg");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQBw")){
			if(FileGameData.Instance.ownCharacterList.Count >= 6){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQBw");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQFA")){
			if(FileGameData.Instance.ownCharacterList.Count >= 8){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQFA");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQFQ")){
			if(FileGameData.Instance.ownCharacterList.Count >= 10){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQFQ");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQFg")){
			if(FileGameData.Instance.ownCharacterList.Count >= 12){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQFg");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQFw")){
			if(FileGameData.Instance.ownCharacterList.Count >= 14){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQFw");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQGA")){
			if(FileGameData.Instance.ownCharacterList.Count >= 16){
				CanTake = true;
			}else{
				successList.Remove("CgkIzKbXm-MREAIQGA");
			}
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQHQ")){
				// IDs that only the achievement_ID switch in SetAchievement can queue are sent
				// without any recheck.
				CanTake = true;
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQIA")){
				CanTake = true;
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQIQ")){
				CanTake = true;
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQHg")){
				CanTake = true;
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQHw")){
				CanTake = true;
		}else if(successList[0].Contains("CgkIzKbXm-MREAIQJQ")
					|| successList[0].Contains("CgkIzKbXm-MREAIQJg")
					|| successList[0].Contains("CgkIzKbXm-MREAIQJw")
					|| successList[0].Contains("CgkIzKbXm-MREAIQIg")
					|| successList[0].Contains("CgkIzKbXm-MREAIQIw")
					|| successList[0].Contains("CgkIzKbXm-MREAIQJA")
					|| successList[0].Contains("CgkIzKbXm-MREAIQKA")
					|| successList[0].Contains("CgkIzKbXm-MREAIQKQ")
					|| successList[0].Contains("CgkIzKbXm-MREAIQKg")){
			// All nine goal-point IDs, three tiers for each of three modes, share this branch and
			// are sent without rechecking goal points or mode.
			CanTake = true;
		}
		
		if(CanTake){
			// The indexer on the following line throws KeyNotFoundException for a missing key, so
			// the key is first added as false and saved.
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey(successList[0])){
				FileGameData.Instance.SuccessAchievement.Add(successList[0],false);
				FileGameData.Instance.Save();
			}
			// An ID already true was reported before, so the else branch below just dequeues it
			// without sending again.
			if(FileGameData.Instance.SuccessAchievement[successList[0]] == false){
				// isWait is set before the send, so a result that arrives during the send call
				// itself still clears it; setting it afterwards would leave the coroutine waiting.
				isWait = true;
				GooglePlayManager.Instance.SendAchievementProgress(successList[0]);
				// Yields one frame at a time until OnReportResult clears isWait; with no callback
				// the coroutine waits until the next SetAchievement starts the sending again.
				while(isWait){
					yield return 0;
				}
				// On failure the head stays where it is, so the next pass of the outer loop sends
				// the same ID again.
				if(isResult){
					FileGameData.Instance.SuccessAchievement[successList[0]] = true;
					FileGameData.Instance.Save();
					// Remove takes out the first equal element, which is the head itself because
					// IDs are never queued twice.
					successList.Remove(successList[0]);
				}else{
					Debug.Log("Result fail : "+successList[0]);
				}
			}else{
				successList.Remove(successList[0]);
			}
		}
		if(successList.Count <= 0)
			yield break;
		}
		
		yield break;
	}

	/// <summary>
	/// Completion callback for the pending send: clearing isWait resumes the waiting coroutine,
	/// which then reads success from isResult.
	/// </summary>
	public void OnReportResult(bool success){
		isWait = false;
		isResult = success;
	}
	/// <summary>
	/// Rechecks every threshold against current data on each call, whatever achievement_ID holds;
	/// the argument only adds one of the five IDs in the switch below. Example: 12 balls, 3
	/// backgrounds and no dunks queue four IDs in code order: the ball IDs at 5 and 10, then the
	/// background IDs at 2 and 3, skipping any already reported.
	/// </summary>
	public void SetAchievement(string achievement_ID = ""){
	
		// Tiers are checked independently, so a count that meets a higher tier also queues every
		// lower tier not yet reported.
		if(FileGameData.Instance.ownBallList.Count >= 5){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQAg")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQAg",false);
				// Save runs only when a new key is added, so repeated calls with no newly met
				// thresholds write nothing.
				FileGameData.Instance.Save();
			}
			// The false check keeps reported IDs out, and the Contains check keeps an ID already
			// waiting from being queued twice.
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQAg"] == false && !successList.Contains("CgkIzKbXm-MREAIQAg")){
				successList.Add("CgkIzKbXm-MREAIQAg");
			}
		}
		if(FileGameData.Instance.ownBallList.Count >= 10){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQBA")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQBA",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQBA"] == false && !successList.Contains("CgkIzKbXm-MREAIQBA")){
				successList.Add("CgkIzKbXm-MREAIQBA");
			}
		}
		if(FileGameData.Instance.ownBallList.Count >= 30){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQBQ")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQBQ",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQBQ"] == false && !successList.Contains("CgkIzKbXm-MREAIQBQ")){
				successList.Add("CgkIzKbXm-MREAIQBQ");
			}
		}
		if(FileGameData.Instance.ownBallList.Count >= 40){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQEw")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQEw",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQEw"] == false && !successList.Contains("CgkIzKbXm-MREAIQEw")){
				successList.Add("CgkIzKbXm-MREAIQEw");
			}
		}
		if(FileGameData.Instance.ownBackgroundList.Count >= 2){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQCA")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQCA",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQCA"] == false && !successList.Contains("CgkIzKbXm-MREAIQCA")){
				successList.Add("CgkIzKbXm-MREAIQCA");
			}
		}
		if(FileGameData.Instance.ownBackgroundList.Count >= 3){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQDA")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQDA",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQDA"] == false && !successList.Contains("CgkIzKbXm-MREAIQDA")){
				successList.Add("CgkIzKbXm-MREAIQDA");
			}
		}
		if(FileGameData.Instance.ownBackgroundList.Count >= 4){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQCQ")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQCQ",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQCQ"] == false && !successList.Contains("CgkIzKbXm-MREAIQCQ")){
				successList.Add("CgkIzKbXm-MREAIQCQ");
			}
		}
		if(FileGameData.Instance.ownBackgroundList.Count >= 5){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQGQ")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQGQ",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQGQ"] == false && !successList.Contains("CgkIzKbXm-MREAIQGQ")){
				successList.Add("CgkIzKbXm-MREAIQGQ");
			}
		}
		if(FileGameData.Instance.ownBackgroundList.Count >= 6){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQGg")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQGg",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQGg"] == false && !successList.Contains("CgkIzKbXm-MREAIQGg")){
				successList.Add("CgkIzKbXm-MREAIQGg");
			}
		}
		if(FileGameData.Instance.dunkCount >= 1){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQCg")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQCg",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQCg"] == false && !successList.Contains("CgkIzKbXm-MREAIQCg")){
				successList.Add("CgkIzKbXm-MREAIQCg");
			}
		}
		if(FileGameData.Instance.dunkCount >= 5){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQCw")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQCw",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQCw"] == false && !successList.Contains("CgkIzKbXm-MREAIQCw")){
				successList.Add("CgkIzKbXm-MREAIQCw");
			}
		}
		// Miss counts come from DataManager rather than the saved FileGameData, with tiers at 1
		// and 3.
		if(DataManager.Instance.MissCount >= 1){
				if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQGw")){
					FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQGw",false);
					FileGameData.Instance.Save();
				}
				if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQGw"] == false && !successList.Contains("CgkIzKbXm-MREAIQGw")){
					successList.Add("CgkIzKbXm-MREAIQGw");
				}
		}
		if(DataManager.Instance.MissCount >= 3){
				if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQHA")){
					FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQHA",false);
					FileGameData.Instance.Save();
				}
				if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQHA"] == false && !successList.Contains("CgkIzKbXm-MREAIQHA")){
					successList.Add("CgkIzKbXm-MREAIQHA");
				}
		}
		if(FileGameData.Instance.ownCharacterList.Count >= 3){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQBg")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQBg",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQBg"] == false && !successList.Contains("CgkIzKbXm-MREAIQBg")){
				successList.Add("CgkIzKbXm-MREAIQBg");
			}
		}
		if(FileGameData.Instance.ownCharacterList.Count >= 6){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQBw")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQBw",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQBw"] == false && !successList.Contains("CgkIzKbXm-MREAIQBw")){
				successList.Add("CgkIzKbXm-MREAIQBw");
			}
		}
		if(FileGameData.Instance.ownCharacterList.Count >= 8){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQFA")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQFA",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQFA"] == false && !successList.Contains("CgkIzKbXm-MREAIQFA")){
				successList.Add("CgkIzKbXm-MREAIQFA");
			}
		}
		if(FileGameData.Instance.ownCharacterList.Count >= 10){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQFQ")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQFQ",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQFQ"] == false && !successList.Contains("CgkIzKbXm-MREAIQFQ")){
				successList.Add("CgkIzKbXm-MREAIQFQ");
			}
		}
		if(FileGameData.Instance.ownCharacterList.Count >= 12){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQFg")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQFg",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQFg"] == false && !successList.Contains("CgkIzKbXm-MREAIQFg")){
				successList.Add("CgkIzKbXm-MREAIQFg");
			}
		}
		if(FileGameData.Instance.ownCharacterList.Count >= 14){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQFw")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQFw",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQFw"] == false && !successList.Contains("CgkIzKbXm-MREAIQFw")){
				successList.Add("CgkIzKbXm-MREAIQFw");
			}
		}
		if(FileGameData.Instance.ownCharacterList.Count >= 16){
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQGA")){
				FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQGA",false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQGA"] == false && !successList.Contains("CgkIzKbXm-MREAIQGA")){
				successList.Add("CgkIzKbXm-MREAIQGA");
			}
		}
		// The goal ID depends on the current mode; with no mode there is no goal ID to queue.
		if(DataManager.Instance.GetGoalPoint() >= 20 && DataManager.Instance.GetGameMode() != GameMode.None){
			// Each mode has its own ID for this tier; Challenge, TimeAttack and Match are the only
			// modes given one.
			string IDCheck = string.Empty;
			if(DataManager.Instance.GetGameMode() == GameMode.Challenge){
				IDCheck = "CgkIzKbXm-MREAIQIg";
			}else if(DataManager.Instance.GetGameMode() == GameMode.TimeAttack){
				IDCheck = "CgkIzKbXm-MREAIQJQ";
			}else if(DataManager.Instance.GetGameMode() == GameMode.Match){
				IDCheck = "CgkIzKbXm-MREAIQKA";
			}
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey(IDCheck)){
				FileGameData.Instance.SuccessAchievement.Add(IDCheck,false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement[IDCheck] == false && !successList.Contains(IDCheck)){
				successList.Add(IDCheck);
			}
		}
		// The 20, 40 and 100 tiers are separate checks. A goal point of 45 in TimeAttack therefore
		// queues that mode's 20 and 40 IDs but not its 100 ID.
		if(DataManager.Instance.GetGoalPoint() >= 40 && DataManager.Instance.GetGameMode() != GameMode.None){
			string IDCheck = string.Empty;
			if(DataManager.Instance.GetGameMode() == GameMode.Challenge){
				IDCheck = "CgkIzKbXm-MREAIQIw";
			}else if(DataManager.Instance.GetGameMode() == GameMode.TimeAttack){
				IDCheck = "CgkIzKbXm-MREAIQJg";
			}else if(DataManager.Instance.GetGameMode() == GameMode.Match){
				IDCheck = "CgkIzKbXm-MREAIQKQ";
			}
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey(IDCheck)){
				FileGameData.Instance.SuccessAchievement.Add(IDCheck,false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement[IDCheck] == false && !successList.Contains(IDCheck)){
				successList.Add(IDCheck);
			}
		}
		if(DataManager.Instance.GetGoalPoint() >= 100 && DataManager.Instance.GetGameMode() != GameMode.None){
			string IDCheck = string.Empty;
			if(DataManager.Instance.GetGameMode() == GameMode.Challenge){
				IDCheck = "CgkIzKbXm-MREAIQJA";
			}else if(DataManager.Instance.GetGameMode() == GameMode.TimeAttack){
				IDCheck = "CgkIzKbXm-MREAIQJw";
			}else if(DataManager.Instance.GetGameMode() == GameMode.Match){
				IDCheck = "CgkIzKbXm-MREAIQKg";
			}
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey(IDCheck)){
				FileGameData.Instance.SuccessAchievement.Add(IDCheck,false);
				FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement[IDCheck] == false && !successList.Contains(IDCheck)){
				successList.Add(IDCheck);
			}
		}
		// Only these five IDs are accepted by name; any other argument adds nothing here, and the
		// threshold checks above still run.
		switch(achievement_ID){
			case "CgkIzKbXm-MREAIQHQ" :
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQHQ")){
							FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQHQ",false);
							FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQHQ"] == false && !successList.Contains("CgkIzKbXm-MREAIQHQ")){
							successList.Add("CgkIzKbXm-MREAIQHQ");
			}
			break;
			case "CgkIzKbXm-MREAIQIA" :
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQIA")){
							FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQIA",false);
							FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQIA"] == false && !successList.Contains("CgkIzKbXm-MREAIQIA")){
							successList.Add("CgkIzKbXm-MREAIQIA");
			}
			break;
			case "CgkIzKbXm-MREAIQIQ" :
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQIQ")){
							FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQIQ",false);
							FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQIQ"] == false && !successList.Contains("CgkIzKbXm-MREAIQIQ")){
							successList.Add("CgkIzKbXm-MREAIQIQ");
			}
			break;
			case "CgkIzKbXm-MREAIQHw" :
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQHw")){
							FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQHw",false);
							FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQHw"] == false && !successList.Contains("CgkIzKbXm-MREAIQHw")){
							successList.Add("CgkIzKbXm-MREAIQHw");
			}
			break;
			case "CgkIzKbXm-MREAIQHg" :
			if(!FileGameData.Instance.SuccessAchievement.ContainsKey("CgkIzKbXm-MREAIQHg")){
							FileGameData.Instance.SuccessAchievement.Add("CgkIzKbXm-MREAIQHg",false);
							FileGameData.Instance.Save();
			}
			if(FileGameData.Instance.SuccessAchievement["CgkIzKbXm-MREAIQHg"] == false && !successList.Contains("CgkIzKbXm-MREAIQHg")){
							successList.Add("CgkIzKbXm-MREAIQHg");
			}
			break;
		}
		// A coroutine still sending is stopped first, so one coroutine works the list; the new one
		// sends the unreported head again.
		if(successList.Count > 0){
			// StopCoroutine with a string stops only coroutines started with that same string
			// name, which is why both calls pass the method name.
			StopCoroutine("AchivementSend");
			StartCoroutine("AchivementSend");
		}
	}

}
