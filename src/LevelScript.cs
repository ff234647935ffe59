/*
 * Runs the level-select scene: it loads the section from PlayerPrefs, picks its background, builds
 * 30 level buttons locked by per-level keys, and checks the server for changed level files. Files
 * whose version differs are saved to persistent storage with their new version. Navigation changes
 * the static sectionID, then changeSection saves it and reloads the scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class LevelScript : MonoBehaviour {

	public UIGrid levelGrid;
	public GameObject[] levelButtonPrefabs;
	public static int sectionID;
	public UITexture sectionBg;
	public Texture[] bgList;
	public GameObject changeScene;
	public GameObject showScene;
	/// <summary>
	/// Static, so it survives scene reloads; Start skips the server check once 6 checks have
	/// finished.
	/// </summary>
	public static int checkLevelOnlineTime = 0;
	private string  progress;

	// Use this for initialization
	void Start () {
		sectionID = PlayerPrefs.GetInt(Constant.SECTION_ID, 1);
		// Sections 1 to 5 use bgList[sectionID - 1]; any other stored value leaves the background
		// unchanged.
		switch(sectionID){
			case 1:
				sectionBg.mainTexture = bgList[0];
				break;
			case 2:
				sectionBg.mainTexture = bgList[1];
				break;
			case 3:
				sectionBg.mainTexture = bgList[2];
				break;
			case 4:
				sectionBg.mainTexture = bgList[3];
				break;
			case 5:
				sectionBg.mainTexture = bgList[4];
				break;

		}
		initLevelButtons(sectionID);
		if (PlayerPrefs.GetInt ("remove_ads", 0) == 0) {
			GoolgeAdmob.bannerView.Hide();
		}
		if(checkLevelOnlineTime<6){
			StartCoroutine("checkServerLevel");
		}
	}
	private List<ServerLevel> needUpdateLevel;
	private IEnumerator checkServerLevel(){
		needUpdateLevel = new List<ServerLevel> ();
		WWW request = new WWW("http://www.game-levels.example/services?method=getSaveFishMap&section=" + LevelScript.sectionID);
		Debug.Log ("request url " + request.url);
		while (!request.isDone) {
			progress = "downloaded " + (request.progress * 100) + "%...";
			yield return null;
		}
		JSONObject json = new JSONObject (request.text);
		if (json.HasField ("server_level")) {
			for(int i = 0; i<json ["server_level"].Count; i++){
				// An entry is queued only when its version, with quotes stripped, differs from the
				// stored one, which defaults to "1".
				if(!json ["server_level"] [i] ["version"].ToString ().Replace ("\"", string.Empty).Equals(PlayerPrefs.GetString (Constant.LEVEL_VERSION+LevelScript.sectionID+"_"+i,"1") )){
					ServerLevel sl = new ServerLevel(json ["server_level"] [i] ["link"].ToString (),
					                                 json ["server_level"] [i] ["version"].ToString (),
					                                 json ["server_level"] [i] ["level"].ToString (),
					                                 "lv"+LevelScript.sectionID+"_"+(i+1)+".txt",
					                                 Constant.LEVEL_VERSION + LevelScript.sectionID+"_"+i);
					needUpdateLevel.Add(sl);
				}
			}
			Debug.Log("needUpdateLevel  "+ needUpdateLevel.Count);
			foreach(ServerLevel sl in needUpdateLevel){
				StartCoroutine (downloadLevel (sl));
			}
		}
		checkLevelOnlineTime ++;
	}
	
	private IEnumerator downloadLevel(ServerLevel item)
	{
		WWW request = new WWW(item.link);
		while (!request.isDone)
		{
			progress = "downloaded " + (request.progress * 100) + "%...";
			yield return null;
		}
		// On error nothing is written and the stored version is kept, so a later check queues the
		// level again.
		if (request.error != null) yield break;
		string fullPath = Application.persistentDataPath + "/" + item.fileName;
		File.WriteAllBytes(fullPath, request.bytes);
		progress = "downloaded, unzipping...  " + Application.persistentDataPath + "/" + item.fileName;
		PlayerPrefs.SetString(item.versionkey, item.version);
		PlayerPrefs.Save();

	}

	private void initLevelButtons(int section){
		// Each button gets a random prefab from the first five, since the int Random.Range
		// excludes 5, and calls playLevel with its zero-based index.
		for (int i=0; i< 30; i++) {
			int level_status = PlayerPrefs.GetInt ("level" + section + "_" + i, 0);
			int idx_button = UnityEngine.Random.Range(0, 5);
			GameObject levelItem = NGUITools.AddChild(levelGrid.gameObject, levelButtonPrefabs[idx_button]);

			UILabel labelNumber = levelItem.transform.Find("number").GetComponent<UILabel>();

			labelNumber.text = "" + (i+1);

			UIButton button = levelItem.GetComponent<UIButton>();
			EventDelegate eve = new EventDelegate(this, "playLevel");
			eve.parameters[0].value = i;
			EventDelegate.Set(button.onClick, eve);

			// Status 0 means locked: the overlay shows and the collider is off, except for the
			// first level, which stays playable.
			if(level_status ==0){
				levelItem.transform.Find("disable").gameObject.SetActive(true);
				if(i== 0){
					levelItem.transform.Find("disable").gameObject.SetActive(false);
				}
				else {
					levelItem.transform.GetComponent<BoxCollider>().enabled = false;
				}
			}else {
				levelItem.transform.Find("disable").gameObject.SetActive(false);

				// A nonzero status at index 14, the fifteenth level, marks section 2 as bought,
				// whichever section is shown.
				if(i== 14){
					PlayerPrefs.SetInt(Constant.BUY_SECTION_2,1);
					PlayerPrefs.Save();
				}
			}

			levelGrid.AddChild(levelItem.transform);
			levelItem.transform.localScale = Vector3.one;

			levelGrid.Reposition();
		}
	}
	private void playLevel(int level){
		playClickSound ();
		GameScript.selectedLevel = level;
		Application.LoadLevel("PlayScene");
	}

	public void backToSection(){
		Application.LoadLevel ("SectionScene");
	}
	public void goToHome(){
		Application.LoadLevel ("MenuScene");
	}

	/// <summary>
	/// Moves sectionID to the next unlocked section, skipping locked ones: from 1 with only
	/// BUY_SECTION_3 set it becomes 3. With none unlocked, or from section 4 up, it returns without
	/// showing changeScene.
	/// </summary>
	public void nextSection(){
		if (sectionID < 4) {
			if (sectionID == 1) {
				if (PlayerPrefs.GetInt (Constant.BUY_SECTION_2, 0) == 1) {
					sectionID++;
				} else if (PlayerPrefs.GetInt (Constant.BUY_SECTION_3, 0) == 1) {
					sectionID += 2;
				} else if (PlayerPrefs.GetInt (Constant.BUY_SECTION_4, 0) == 1) {
					sectionID += 3;
				} else {
					return;
				}
			} else if (sectionID == 2) {
				if (PlayerPrefs.GetInt (Constant.BUY_SECTION_3, 0) == 1) {
					sectionID++;
				} else if (PlayerPrefs.GetInt (Constant.BUY_SECTION_4, 0) == 1) {
					sectionID += 2;
				} else {
					return;
				}
			} else if (sectionID == 3) {
				if (PlayerPrefs.GetInt (Constant.BUY_SECTION_4, 0) == 1) {
					sectionID++;
				} else {
					return;
				}
			}

			changeScene.SetActive (true);
		}
	}

	public void changeSection(){
			setSectionID (sectionID);
			Application.LoadLevel ("LevelScene");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void disableShowScene(){
		showScene.SetActive (false);
	}

	public static void setSectionID(int id){
		sectionID = id;
		PlayerPrefs.SetInt(Constant.SECTION_ID,sectionID);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Reads the stored value, not the static field, so it can differ from sectionID after
	/// nextSection until changeSection saves it.
	/// </summary>
	public static int getSectionID(){
		return PlayerPrefs.GetInt (Constant.SECTION_ID, 1);
	}

	public void playClickSound(){
		GetComponent<AudioSource> ().Play ();
	}
}
