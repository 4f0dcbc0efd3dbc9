/*
 * Handles a wrestler's physics contacts during a round. Floor hits play a mat sound. The two upper
 * colliders send the wrestler through iTween to a random target from rightObjs or leftObjs.
 * Touching a FallCharacterDown object eliminates it: the wrestler leaves GamePlayScript.players,
 * the count text and its thumbnail update, and the team counter picked by its sprite name in the
 * static GameManagerScript lists goes down. That may end the round, raising the static star counts
 * and sending GamePlayScript the round result or the match win or loss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CollisionScript : MonoBehaviour {

		GamePlayScript gamePlayScript;
		public List<Image> thumbNails;
		public Text characterCount;
		public Transform winnerPos;
		public Text winnrText;
		public Text winnerTeamText;
		public GameObject fallCharacterDownRight;
		public GameObject fallCharacterDownLeft;
		public GameObject[] rightObjs;
		public GameObject[] leftObjs;
		
		


		void OnCollisionEnter2D(Collision2D col) {
				
				// Looked up again on each contact; needs an object named GamePlayPanel that
				// carries GamePlayScript.
				gamePlayScript =  GameObject.Find("GamePlayPanel").GetComponent<GamePlayScript>();
				if (col.gameObject.tag == "FloorColliders") {
			GameObject.Find ("Audio Source").GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/GameSounds/hitmat_new") as AudioClip;
			GameObject.Find ("Audio Source").GetComponent<AudioSource> ().Play ();
				}

			if (col.gameObject.name == "Collider_Up_Right") {
			// Integer Random.Range excludes its upper bound, so index runs from 0 to Length-1. An
			// empty array throws here.
			int index = Random.Range(0, rightObjs.Length);
			iTween.MoveTo(gameObject, rightObjs[index].transform.position, 1.5f);
			}

			if (col.gameObject.name == "Collider_Up_Left") {
				int index = Random.Range(0, leftObjs.Length);
				iTween.MoveTo(gameObject,leftObjs[index].transform.position , 1.5f);
			}

						if (col.gameObject.tag == "FallCharacterDown") {
				StartCoroutine( PlayWrestlerEliminationSound());
						
						gamePlayScript.players.Remove (this.gameObject);
						gameObject.transform.parent = GameObject.Find ("OutPlayers").transform;
						characterCount.text = gamePlayScript.players.Count.ToString ();
						iTween.RotateTo (this.gameObject, new Vector3 (0, 0, 0), .1f);
						// A trigger collider on a kinematic body takes the eliminated wrestler out
						// of the physics simulation, so it stops falling and pushing others.
						gameObject.GetComponent<BoxCollider2D> ().isTrigger = true;
						gameObject.rigidbody2D.isKinematic = true;
						foreach (Image n in thumbNails) {
				
								// Thumbnails are matched by sprite name. The matching thumbnail's
								// CharacterTransparent child becomes fully opaque and shows the
								// transparent face image of the same name.
								if (n.GetComponent<Image> ().sprite.name == gameObject.GetComponent<Image> ().sprite.name) {
										n.transform.FindChild ("CharacterTransparent").GetComponent<Image> ().color = new Color (1, 1, 1, 1);
										n.transform.FindChild ("CharacterTransparent").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("CharacterFaceImagesTransparent/" + n.GetComponent<Image> ().sprite.name);
								}
						}
						// Team membership comes from sprite names. A name in both lists lowers
						// both counters.
						if (GameManagerScript.dispSpritesName.Contains (gameObject.GetComponent<Image> ().sprite.name)) {
								gamePlayScript.myTeamCount--;
						} 
						if (GameManagerScript.allCharctersSpritesName.Contains (gameObject.GetComponent<Image> ().sprite.name)) {
								gamePlayScript.opponentTeamCount--;
						}
						// The player's team is checked before the opponent's, so if both reach
						// zero on one elimination the round goes to the opponent. The remaining
						// wrestlers are parked at winnerPos at double scale with physics off.
						if (gamePlayScript.myTeamCount == 0) {
								GameManagerScript.opponentTeamStarsCount += 1;
				
				
								foreach (GameObject go in gamePlayScript.players) {
										iTween.RotateTo (go, new Vector3 (0, 0, 0), .1f);
										go.transform.position = winnerPos.transform.position;
										go.transform.localScale = new Vector3 (2f, 2f, 2f);
										go.rigidbody2D.isKinematic = true;
								}
								// Example: with 2 stars before this loss, the count becomes 3 and
								// OnUserLose ends the match. At 1 or 2, only the round image
								// changes. SendMessage calls the named method on GamePlayScript's
								// object.
								if (GameManagerScript.opponentTeamStarsCount == 3) {
										gamePlayScript.SendMessage("OnUserLose");
					
								} else if (GameManagerScript.opponentTeamStarsCount == 1 || GameManagerScript.opponentTeamStarsCount == 2) {
										gamePlayScript.SendMessage ("ChangeRoundImage", "RoundLoss");
								}
				
						} else if (gamePlayScript.opponentTeamCount == 0) {
				
								GameManagerScript.myTeamStarsCount += 1;
				
								foreach (GameObject go in gamePlayScript.players) {
										iTween.RotateTo (go, new Vector3 (0, 0, 0), .1f);
										go.transform.position = winnerPos.transform.position;
										go.transform.localScale = new Vector3 (2f, 2f, 2f);
										go.rigidbody2D.isKinematic = true;
								}
								if (GameManagerScript.myTeamStarsCount == 3) {
										gamePlayScript.SendMessage("OnUserWon");
					
								} else if (GameManagerScript.myTeamStarsCount == 1 || GameManagerScript.myTeamStarsCount == 2) {
										gamePlayScript.SendMessage ("ChangeRoundImage", "RoundWon");
								}
				
						} else if (gamePlayScript.players.Count == 1) {
								iTween.RotateTo (gamePlayScript.players [0].gameObject, new Vector3 (0, 0, 0), .1f);
								gamePlayScript.players [0].transform.position = winnerPos.transform.position;
								gamePlayScript.players [0].transform.localScale = new Vector3 (2f, 2f, 2f);
								winnrText.text = "Winner Player";

						foreach (string sp in GameManagerScript.dispSpritesName) {
								
								if (sp == gamePlayScript.players [0].GetComponent<Image> ().sprite.name) {
										
					
										GameManagerScript.myTeamStarsCount += 1;
									
						if (GameManagerScript.myTeamStarsCount == 3) {
							gamePlayScript.SendMessage("OnUserWon");
					
						} else if (GameManagerScript.myTeamStarsCount == 1 || GameManagerScript.myTeamStarsCount == 2) {
							gamePlayScript.SendMessage ("ChangeRoundImage", "RoundWon");
						}
										winnerTeamText.text = "My team wins "+GameManagerScript.myTeamStarsCount;
					
								}
						}
					foreach (string sp in GameManagerScript.allCharctersSpritesName) {
							
							if (sp == gamePlayScript.players [0].GetComponent<Image> ().sprite.name) {

								GameManagerScript.opponentTeamStarsCount += 1;
								
							if (GameManagerScript.opponentTeamStarsCount == 3) {
								gamePlayScript.SendMessage("OnUserLose");
					
						} else if (GameManagerScript.opponentTeamStarsCount == 1 || GameManagerScript.opponentTeamStarsCount == 2) {
							gamePlayScript.SendMessage ("ChangeRoundImage", "RoundLoss");
						}
								winnerTeamText.text = "Opponent team wins "+GameManagerScript.opponentTeamStarsCount;
						}
					}
			}
					}
					
			}

		IEnumerator PlayWrestlerEliminationSound(){
			
			// Plays the wrestler's own clip, named after its sprite, then after one second of
			// scaled time plays the shared elimination clip.
			GameObject.Find("Audio Source").GetComponent<AudioSource>().audio.PlayOneShot(Resources.Load("Sounds/GameSounds/Sound_Menu_" + gameObject.GetComponent<Image>().sprite.name) as AudioClip);
			yield return new WaitForSeconds (1f);
			GameObject.Find("Audio Source").GetComponent<AudioSource>().audio.PlayOneShot(Resources.Load("Sounds/GameSounds/Sound_WrestlerEliminated") as AudioClip);
									
			
		}
		
		
		
}
