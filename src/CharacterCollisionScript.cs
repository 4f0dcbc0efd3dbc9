/*
 * Handles a wrestler character's 2D collisions in a knockout round and the scoring that follows.
 * OnCollisionEnter2D reacts by tag: floor hits play a sound, side hits remove the character from
 * GamePlayScript.players and set a fall flag, and a stage hit eliminates it, updates team counts
 * and thumbnails, and may settle the round. FixedUpdate reads each fall flag once to push the
 * character off one side. Round stars are kept in static counters on GameManagerScript, so every
 * character's instance shares them, and a team reaching two stars gets the match-end message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
public class CharacterCollisionScript : MonoBehaviour {
	private GamePlayScript gamePlayScript;
	private GameManagerScript gameManagerScript;
	public float maxSpeed = 15000f;
	public List<GameObject> collidingObjects;
	/// <summary>
	/// Target positions: winnerPos is where surviving characters are gathered, and the two fall
	/// transforms are where a falling character is tweened to.
	/// </summary>
	public Transform  winnerPos,fallCharactersRight,fallCharactersLeft;
	public Text colText,triggerText,charCounterText,winnrText,winnerTeamText,myTeamCountText,oppTeamCountText;
	/// <summary>
	/// Team thumbnails; the one whose sprite name matches this character's sprite is greyed out
	/// when the character is eliminated.
	/// </summary>
	public List<Image> thumbNails;
	public AudioClip winnerMusic;
	private int p1;

	/// <summary>
	/// Set by a side collision and cleared by the next FixedUpdate, so each side hit starts exactly
	/// one fall.
	/// </summary>
	private bool fallCharacterRight,fallCharacterLeft;
	void OnCollisionEnter2D(Collision2D col){

		// Both scripts are looked up again on every collision, so the references are never stale
		// or null before the branches below use them.
		gamePlayScript = GameObject.Find("GamePlayPanel").GetComponent<GamePlayScript>();
		gameManagerScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameManagerScript>();

		if(col.gameObject.tag == "FloorColliders"){
			GameObject.Find("Audio Source").GetComponent<AudioSource>().clip = Resources.Load("Sounds/GameSounds/Sound_HitMat") as AudioClip;
			GameObject.Find("Audio Source").GetComponent<AudioSource>().Play();
		}

		if(col.gameObject.tag == "RightCollision"){

			DEBUG.Log("right "+gameObject.GetComponent<Image>().sprite.name);
			gamePlayScript.players.Remove(gameObject);
		
				// Random.Range with int arguments excludes the upper bound, so this picks
				// Sound_Collision1 to Sound_Collision3.
				GameObject.Find("Audio Source").GetComponent<AudioSource>().clip = Resources.Load("Sounds/GameSounds/Sound_Collision"+Random.Range(1,4)) as AudioClip;
				GameObject.Find("Audio Source").GetComponent<AudioSource>().Play();
			colText.text = col.gameObject.name;
			fallCharacterRight = true;

			// Reparenting to OutPlayers takes the character out of its old UI hierarchy while it
			// falls.
			gameObject.transform.parent = GameObject.Find("OutPlayers").transform;

		}

		if(col.gameObject.tag == "LeftCollision"){
			DEBUG.Log("left  "+gameObject.GetComponent<Image>().sprite.name);

			gamePlayScript.players.Remove(gameObject);
			GameObject.Find("Audio Source").GetComponent<AudioSource>().clip = Resources.Load("Sounds/GameSounds/Sound_Collision"+Random.Range(1,4)) as AudioClip;
			GameObject.Find("Audio Source").GetComponent<AudioSource>().Play();
			colText.text = col.gameObject.name;

			fallCharacterLeft = true;
		gameObject.transform.parent = GameObject.Find("OutPlayers").transform;

		}
		if(col.gameObject.tag == "CharactersStage"){

			DEBUG.Log("CharactersStage collision script");
			// Reaching the stage counts as elimination: the character leaves the players list,
			// then becomes kinematic and a trigger so it stops pushing the others.
			gamePlayScript.players.Remove(gameObject);

			DEBUG.Log("count "+gamePlayScript.players.Count);
			GameObject.Find("Audio Source").GetComponent<AudioSource>().audio.PlayOneShot(Resources.Load("Sounds/GameSounds/Sound_WrestlerEliminated") as AudioClip);
			charCounterText.text = gamePlayScript.players.Count.ToString();
			gameObject.rigidbody2D.isKinematic=true;
			gameObject.GetComponent<BoxCollider2D>().isTrigger=true;
			foreach(Image img in thumbNails){
				if(img.GetComponent<Image>().sprite.name == gameObject.GetComponent<Image>().sprite.name){
				// Opaque white plus the transparent face sprite marks this thumbnail as knocked
				// out.
				img.transform.FindChild("CharacterTransparent").GetComponent<Image>().color = new Color(1,1,1,1);
				img.transform.FindChild("CharacterTransparent").GetComponent<Image>().sprite = Resources.Load<Sprite>("CharacterFaceImagesTransparent/"+img.GetComponent<Image>().sprite.name);
				}
			}
			// Team membership comes only from the sprite name: a name in dispSpritesName counts
			// for the user's team, and a name in allCharctersSpritesName counts for the opponent.
			if(GameManagerScript.dispSpritesName.Contains(gameObject.GetComponent<Image>().sprite.name)){
				gamePlayScript.myTeamCount--;
				DEBUG.Log("gamePlayScript.myTeamCount "+gamePlayScript.myTeamCount);
			}

			if(GameManagerScript.allCharctersSpritesName.Contains(gameObject.GetComponent<Image>().sprite.name))
		 {
				gamePlayScript.opponentTeamCount--;
				DEBUG.Log("gamePlayScript.opponentTeamCount "+gamePlayScript.opponentTeamCount);
			}
		// When one side has no characters left, the other side earns a star, and its remaining
		// characters are rotated upright, moved to winnerPos, scaled by two and frozen.
		if(gamePlayScript.myTeamCount==0){
				DEBUG.Log("my game ovr, opponent wins ");
				GameManagerScript.opponentTeamStarsCount++;
				foreach(GameObject go in gamePlayScript.players){
					iTween.RotateTo(go,new Vector3(0,0,0),0.1f);
					go.transform.position = winnerPos.transform.position;
					go.transform.localScale = new Vector3(2,2,2);
					go.rigidbody2D.isKinematic = true;
				}
				DEBUG.Log("opponent team count ..////////// "+GameManagerScript.opponentTeamStarsCount);
				// Two stars end the match through OnUserLose; the first star only swaps the round
				// image.
				if(GameManagerScript.opponentTeamStarsCount==2){
					DEBUG.Log("WINNER OPPONENT TEAM ");
					DEBUG.Log(gamePlayScript.roundImage.GetComponent<Image>().sprite.name);
					gamePlayScript.SendMessage("OnUserLose");
				}
				else if(GameManagerScript.opponentTeamStarsCount==1){
					gamePlayScript.SendMessage("ChangeRoundImage","RoundLoss");
				}
				// Star images are enabled in order of object name, one for each star. For example,
				// with opponentTeamStarsCount at 1 only the first name-sorted OpponentTeam object
				// is shown.
				GameObject[] arrFace= GameObject.FindGameObjectsWithTag("OpponentTeam").OrderBy(go=>go.name).ToArray();
				for(int p=0;p<GameManagerScript.opponentTeamStarsCount;p++)
				{
					arrFace[p].GetComponent<Image>().enabled=true;
				}
			}
		else if(gamePlayScript.opponentTeamCount==0){
				DEBUG.Log("GAME OVR opp , my team wins");
				GameManagerScript.myTeamStarsCount++;
				foreach(GameObject go in gamePlayScript.players){
							iTween.RotateTo(go,new Vector3(0,0,0),0.1f);
							go.transform.position = winnerPos.transform.position;
						go.transform.localScale = new Vector3(2,2,2);
						go.rigidbody2D.isKinematic = true;
						}
				if(GameManagerScript.myTeamStarsCount==2){
						DEBUG.Log("WINNER MY TEAM.......");
						DEBUG.Log(gamePlayScript.roundImage.GetComponent<Image>().sprite.name);
					gamePlayScript.SendMessage("OnUserWon");
				}
				else if(GameManagerScript.myTeamStarsCount==1){
					gamePlayScript.SendMessage("ChangeRoundImage","RoundWon");
				}
				GameObject[] arrFace= GameObject.FindGameObjectsWithTag("MyTeam").OrderBy(go=>go.name).ToArray();
				for(int p=0;p<GameManagerScript.myTeamStarsCount;p++)
				{
					arrFace[p].GetComponent<Image>().enabled=true;
				}

			}
		else if(gamePlayScript.players.Count == 1){
			iTween.RotateTo(gamePlayScript.players[0].gameObject,new Vector3(0,0,0),0.1f);
			// GameOver freezes this winner after 0.1 s, once the 0.1 s upright rotation has had
			// time to run.
			StartCoroutine(GameOver());

			gamePlayScript.players[0].transform.position = winnerPos.transform.position;

			gamePlayScript.players[0].transform.localScale = new Vector3(2,2,2);
			winnrText.text = "Winner Player";

		foreach(string str in GameManagerScript.dispSpritesName){
					if(str == gamePlayScript.players[0].GetComponent<Image>().sprite.name)
					{
						GameManagerScript.myTeamStarsCount++;
						DEBUG.Log("my team count "+GameManagerScript.myTeamStarsCount);

						if(GameManagerScript.myTeamStarsCount==2){
							DEBUG.Log("WINNER MY TEAM");
							DEBUG.Log(gamePlayScript.roundImage.GetComponent<Image>().sprite.name);
							gamePlayScript.SendMessage("OnUserWon");
						}
						else if(GameManagerScript.myTeamStarsCount==1){
							gamePlayScript.SendMessage("ChangeRoundImage","RoundWon");
				}
						winnerTeamText.text = "My team wins "+GameManagerScript.myTeamStarsCount;
						GameObject[] arrFace= GameObject.FindGameObjectsWithTag("MyTeam").OrderBy(go=>go.name).ToArray();
						for(int p=0;p<GameManagerScript.myTeamStarsCount;p++)
						{
							arrFace[p].GetComponent<Image>().enabled=true;
						}
					}
				}
			foreach(string str in GameManagerScript.allCharctersSpritesName){
				if(str == gamePlayScript.players[0].GetComponent<Image>().sprite.name)
				{
					GameManagerScript.opponentTeamStarsCount++;
					DEBUG.Log("opponent team count "+GameManagerScript.opponentTeamStarsCount);

					if(GameManagerScript.opponentTeamStarsCount==2){
						DEBUG.Log("WINNER OPPONENT TEAM ");
						DEBUG.Log(gamePlayScript.roundImage.GetComponent<Image>().sprite.name);
						gamePlayScript.SendMessage("OnUserLose");
					}
					else if(GameManagerScript.opponentTeamStarsCount==1){
						gamePlayScript.SendMessage("ChangeRoundImage","RoundLoss");
					}
					winnerTeamText.text = "Opponent team wins "+GameManagerScript.opponentTeamStarsCount;

					GameObject[] arrFace= GameObject.FindGameObjectsWithTag("OpponentTeam").OrderBy(go=>go.name).ToArray();
					for(int p=0;p<GameManagerScript.opponentTeamStarsCount;p++)
					{
						arrFace[p].GetComponent<Image>().enabled=true;
					}
				}
			}


		}}
	}

	void FixedUpdate(){

		if(fallCharacterRight){
			DEBUG.Log("fall right");
			// Random.Range(0,6) returns 0 to 5, so about one fall in six drops under heavy gravity
			// as a trigger, and the other five tween to the side target.
			int rand = Random.Range(0,6);
			DEBUG.Log("right "+rand);
			if(rand != 0){
				DEBUG.Log("not zero right");
				// The right tween lasts 0.55 s and the left one 0.4 s.
				iTween.MoveTo(gameObject,fallCharactersRight.transform.position,0.55f);
				fallCharacterRight = false;
			}
			else{
				DEBUG.Log("zero right");
				rigidbody2D.gravityScale =200;
				GetComponent<BoxCollider2D>().isTrigger = true;
				fallCharacterRight = false;
			}
		}
		else if(fallCharacterLeft){
			DEBUG.Log("fall left");
			int rand = Random.Range(0,6);
			DEBUG.Log("left "+rand);
			if(rand != 0){
				DEBUG.Log("not zero left");
				iTween.MoveTo(gameObject,fallCharactersLeft.transform.position,0.4f);
				fallCharacterLeft = false;
			}
			else{
				DEBUG.Log("zero left");
				rigidbody2D.gravityScale =200;
				GetComponent<BoxCollider2D>().isTrigger = true;
				fallCharacterLeft = false;
			}
		}
	}
	/// <summary>
	/// Reads players[0] after the wait, so it stops whichever character is first in the list at
	/// that moment: kinematic, zero linear and angular velocity, then put to sleep.
	/// </summary>
	IEnumerator GameOver(){
		yield return new WaitForSeconds(0.1f);
		gamePlayScript.players[0].rigidbody2D.isKinematic=true;
		gamePlayScript.players[0].rigidbody2D.velocity = Vector3.zero;
		gamePlayScript.players[0].rigidbody2D.angularVelocity = 0;
		gamePlayScript.players[0].rigidbody2D.Sleep();

		yield break;
	}
	IEnumerator DropCharacter(){

		yield return null;
	}
	/// <summary>
	/// Waits five seconds, then destroys this character's GameObject.
	/// </summary>
	IEnumerator DestroyCharacter(){
		yield return new WaitForSeconds(5.0f);
		Destroy(gameObject);
		yield break;
	}
}
