/*
 * Handles the in-game menu. Pause and resume toggle the pause panel, mute the GamePlayPanel audio
 * and set Time.timeScale to 0 or 1, and Escape switches between the two. The other buttons reload
 * GamePlayScene or return to MenuScene.
 */
using UnityEngine;

public class GamePlayMenuScript : MonoBehaviour {

	public GameObject pausePanel;
	public GameObject pauseBtn;
	public GameObject playBtn;
	// Use this for initialization
	void Start () {

		// Removes the scene object named GameObject and keeps the screen awake during play.
		DestroyObject (GameObject.Find ("GameObject").gameObject);
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
	}

	public void OnRestartBtnClick(){
		Application.LoadLevel ("GamePlayScene");
	}

	public void OnNxtRoundBtnClick() {
		Application.LoadLevel ("GamePlayScene");
	}

	public void test1(){
		
	}

	/// <summary>
	/// Only rematch zeroes the static star counts; restart and next round keep them.
	/// </summary>
	public void OnRematchBtnClick() {
		Application.LoadLevel ("GamePlayScene");
		GameManagerScript.myTeamStarsCount = 0;
		GameManagerScript.opponentTeamStarsCount = 0;
		
	}
	
	
	
	/// <summary>
	/// Time.timeScale carries over into the next scene, so it is restored before leaving.
	/// </summary>
	public void OnExitBtnClick() {
		Time.timeScale = 1;
		Application.LoadLevel ("MenuScene");
	}
	
	public void OnPauseBtnClick() {
		
		pauseBtn.SetActive(false);
		pausePanel.SetActive (true);
		
		GameObject.Find ("GamePlayPanel").GetComponent<AudioSource> ().audio.mute = true;
		Time.timeScale = 0;
		
	}
	
	public void OnPlayBtnClick() {
		pauseBtn.SetActive(true);
		pausePanel.SetActive (false);
		GameObject.Find ("GamePlayPanel").GetComponent<AudioSource> ().audio.mute = false;
		Time.timeScale = 1;
		
	}


		public void OnMainMenuBtnClick() {

			Time.timeScale = 1;
			Application.LoadLevel ("MenuScene");
		}

		
		// Update is called once per frame
		void Update () {
		
				if (Input.GetKeyDown (KeyCode.Escape)) {
						if (pausePanel.activeSelf) {
				
								OnPlayBtnClick();
				
						} else {
				
								OnPauseBtnClick();
				
						}
				}
		}
}
