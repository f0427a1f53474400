/*
 * Spawns and counts the humans on the field, keeping the count and the last spawn time in
 * PlayerPrefs so humans accrue while the app is closed or paused. On start or resume one human is
 * owed per ADD_HUMAN_TIME elapsed since the saved time, up to MAX_HUMAN_CNT; while running,
 * CreateHumanObj adds one every ADD_HUMAN_TIME. Human_Obj removes itself through the static
 * SetRemoveArray, and an empty list sets GameMain.showMoreGamesFlg.
 */
using System;
using System.Collections;
using UnityEngine;
using Util;

public class Humans : MonoBehaviour {

	public GameObject parentPanel;
	public GameObject humanPrefab;

	/// <summary>
	/// 表示されているhumanGameObjectの配列
	/// 幽霊がHumanのゲームオブジェクトをタッチしたらその配列管理からHumanのゲームオブジェクトを削除する
	/// </summary>
	private static ArrayList humanList;
	private DateTime addHumanDt;
	public static bool rankupMode = false;

	// Use this for initialization
	private void Start () {
		// nodata marks a first launch, which starts with FIRST_HUMAN_CNT; a stored date that fails
		// to parse keeps the saved count as is.
		string addDtStr = PlayerPrefs.GetString(Constants.SAVE_LAST_ADD_HUMAN_DT, "nodata");
		int showHumanCnt = PlayerPrefs.GetInt(Constants.SAVE_SHOW_HUMAN_CNT, 0);
		if (addDtStr.Equals("nodata")) {
			showHumanCnt = Constants.FIRST_HUMAN_CNT;
		} else if (DateTime.TryParse(addDtStr, out addHumanDt)) {
			TimeSpan ts = DateTime.Now.Subtract(addHumanDt);
			// With ADD_HUMAN_TIME 10, 35 seconds since the last spawn floors to 3 extra humans.
			int intervalCnt = Mathf.FloorToInt((float)ts.TotalSeconds / Constants.ADD_HUMAN_TIME);	// 10は10秒
			showHumanCnt += intervalCnt;
			if (showHumanCnt > Constants.MAX_HUMAN_CNT) {
				showHumanCnt = Constants.MAX_HUMAN_CNT;
			}
		}

		humanList = new ArrayList();
		for (int i = 0; i < showHumanCnt; i++) {
			GameObject human = (GameObject)Instantiate(humanPrefab);
			human.transform.parent = parentPanel.transform;
			humanList.Add(human);
		}

		PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, showHumanCnt);
		// Kept when less than 10 s have passed, so that time still counts at the next start.
		if (showHumanCnt > 0 && DateTime.Now.Subtract(addHumanDt).TotalSeconds >= Constants.ADD_HUMAN_TIME) {
			PlayerPrefs.SetString(Constants.SAVE_LAST_ADD_HUMAN_DT, DateTime.Now.ToString());
		}
		PlayerPrefs.Save();

		// The first timed spawn is scheduled only below the cap; Update re-arms it whenever the
		// list is below the cap and no spawn is pending.
		if (showHumanCnt < Constants.MAX_HUMAN_CNT) {
			Invoke("CreateHumanObj", Constants.ADD_HUMAN_TIME);
		}
	}
	
	// Update is called once per frame
	private void Update () {
		if (!IsInvoking("CreateHumanObj") && humanList.Count < Constants.MAX_HUMAN_CNT) {
			Invoke("CreateHumanObj", Constants.ADD_HUMAN_TIME);
		}
	}

	private void CreateHumanObj () {
		// Clears any other pending spawn call before adding one.
		CancelInvoke("CreateHumanObj");
		GameObject human = (GameObject)Instantiate(humanPrefab);
		human.transform.parent = parentPanel.transform;
		humanList.Add(human);
		PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, humanList.Count);
		// Each spawn saves the count and resets the saved time, so time away is counted from the
		// latest spawn.
		PlayerPrefs.SetString(Constants.SAVE_LAST_ADD_HUMAN_DT, DateTime.Now.ToString());
		PlayerPrefs.Save();

		if (humanList.Count < Constants.MAX_HUMAN_CNT) {
			Invoke("CreateHumanObj", Constants.ADD_HUMAN_TIME);
		}
	}

	public static void SetRemoveArray (GameObject obj) {
		humanList.Remove(obj);
		PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, humanList.Count);
		PlayerPrefs.Save();
		HumanCountCheck();
	}

	/// <summary>
	/// アプリが中断・再開した時の処理(ローディング・他のアプリを開いたり・ホームに戻りから戻ってきたり)
	/// </summary>
	private void OnApplicationPause (bool pause) {
		// On pause the timer stops and the count is saved; the saved spawn time is kept, so time
		// away is credited on resume.
		if (pause) {
			// 中断時の処理
			CancelInvoke("CreateHumanObj");
			PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, humanList.Count);
			PlayerPrefs.Save();
		} else {
			// Skips resume handling if Start has not built the list yet.
			if (humanList == null) {
				return;
			}

			int showHumanCnt = 0;
			string addDtStr = PlayerPrefs.GetString(Constants.SAVE_LAST_ADD_HUMAN_DT, "nodata");
			if (addDtStr.Equals("nodata")) {
				showHumanCnt = Constants.FIRST_HUMAN_CNT;
			} else if (DateTime.TryParse(addDtStr, out addHumanDt)) {
				TimeSpan ts = DateTime.Now.Subtract(addHumanDt);
				showHumanCnt = Mathf.FloorToInt((float)ts.TotalSeconds / Constants.ADD_HUMAN_TIME);	// 10は10秒
				// Unlike Start, the owed count is capped against the humans already present: 5
				// present, a cap of 8 and 4 owed gives 3.
				if (humanList.Count + showHumanCnt > Constants.MAX_HUMAN_CNT) {
					showHumanCnt = Constants.MAX_HUMAN_CNT - humanList.Count;
				}
			}

			for (int i = 0; i < showHumanCnt; i++) {
				GameObject human = (GameObject)Instantiate(humanPrefab);
				human.transform.parent = parentPanel.transform;
				humanList.Add(human);
			}

			PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, humanList.Count);
			if (showHumanCnt > 0) {
				PlayerPrefs.SetString(Constants.SAVE_LAST_ADD_HUMAN_DT, DateTime.Now.ToString());
			}
			PlayerPrefs.Save();
		}
	}

	public static void HumanCountCheck () {
		if (humanList.Count == 0) {
			GameMain.showMoreGamesFlg = true;
		}
	}
}
