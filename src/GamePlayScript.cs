/*
 * Runs one round of a shake-and-tilt team fight. OnEnable fills the ten fighter images and ten
 * face thumbnails from the sprite-name lists held statically in GameManagerScript, and it lights
 * the stars each team has already won. Start then gives each fighter a mass based on its sprite,
 * plays two audio cues, shows a round banner, and finally starts the music and the collider timer.
 * Once startGame is set, Update turns device acceleration into forces on all fighters each frame
 * through movePlayer. Round and match endings freeze the fighters' bodies and show banners or end
 * screens. ChangeRoundImage reloads the scene, so the next round begins again in OnEnable with the
 * updated star counts.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

public class GamePlayScript : MonoBehaviour {
	
	private GameManagerScript gameManagerScript;
	
	public int myTeamCount = 5; //fighters of my team still in the ring
	public int opponentTeamCount = 5; //fighters of opponent team still in the ring
	/// <summary>
	/// Indices 0 to 4 hold the user's fighters and 5 to 9 the opponent's. Each entry needs an Image
	/// and a Rigidbody2D, and Update also reads its BoxCollider2D.
	/// </summary>
	public List<GameObject> players;
	/// <summary>
	/// Uses the same split as players: the user's faces are at 0 to 4 and the opponent's at 5 to 9.
	/// </summary>
	public List<GameObject> thumbNails;
	public Sprite[]         starsArray;
	public GameObject       roundImage;
	public GameObject       winnerImage;
	public GameObject       winnerScreen;
	public GameObject       loserScreen;
	public AudioClip		winnersMusic;
	public AudioSource		test;
	public Text				txt;
	public Text				txt1;
	public Text				forceText;
	
	private float min; 
	private float max;
	private int opponentCharacterIndex = 0;
	private int opponentThumbnailIndex = 0;

	/// <summary>
	/// Set only in Start, when a round banner is chosen. Until then Update ignores all device
	/// input.
	/// </summary>
	private bool startGame = false;
	/// <summary>
	/// Set by OnUserWon after the win cue. Update starts DisplayWinningStarsAnimation on every
	/// frame while this stays true.
	/// </summary>
	private bool showStars = false;
	
	void OnEnable()
	{
		// Forces time back to normal speed, whatever it was before, so that physics runs and the
		// WaitForSeconds delays below, which use scaled time, actually elapse.
		Time.timeScale = 1;
	
		//CHECKING WHAT CHARACTERS ARE DISPLAYED TO US...
		for (int i =0; i <GameManagerScript.dispSpritesName.Count; i++)
		{
			players[i].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Characters/" + GameManagerScript.dispSpritesName[i]);
			Debug.Log ("disp name " + i + ".. " + Resources.Load<Sprite> ("Characters/" + GameManagerScript.dispSpritesName[i]));
		}
		//SETTING UP THE COM TEAM INSIDE THE FIRST SCENE
		for (int i =5; i <10; i++) //SETTING OPPONENT TEAM
		{
			players[i].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Characters/" + GameManagerScript.allCharctersSpritesName[opponentCharacterIndex]);
			
			Debug.Log ("oll charcters names " + i + ".. " + Resources.Load<Sprite> ("Characters/" + GameManagerScript.allCharctersSpritesName[opponentCharacterIndex]));
			opponentCharacterIndex++;
		}
		
		// Faces load from a separate Resources folder under the same names, so every character
		// needs a sprite in both Characters and CharactersFaceImages.
		for (int i = 0; i <5; i++)
		{
			thumbNails[i].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("CharactersFaceImages/" + GameManagerScript.dispSpritesName[i]);
		}
		for (int i =5; i <10; i++) //SETTING OPPONENT TEAM
		{
			Debug.Log ("cccccc " + Resources.Load<Sprite> ("CharactersFaceImages/" + GameManagerScript.dispSpritesName[opponentThumbnailIndex]));
			thumbNails[i].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("CharactersFaceImages/" + GameManagerScript.allCharctersSpritesName[opponentThumbnailIndex]);
			opponentThumbnailIndex++;
		}
		
		// Star icons are found by tag and sorted by name, and the first N in that order are lit,
		// where N is the stored count. N must not exceed the number of tagged objects, or the
		// index runs past the array.
		if (GameManagerScript.myTeamStarsCount > 0)
		{
			GameObject[] stars = GameObject.FindGameObjectsWithTag ("MyTeam").OrderBy (go => go.name).ToArray ();//alphabetical order
			for (int i =0; i <GameManagerScript.myTeamStarsCount; i++)
			{
				{
					stars[i].GetComponent<Image>().enabled = true;
				}
			}
		}
		
		if (GameManagerScript.opponentTeamStarsCount > 0)
		{
			GameObject[] stars = GameObject.FindGameObjectsWithTag ("OpponentTeam").OrderBy (go => go.name).ToArray ();//alphabetical order
			for (int i = 0; i <GameManagerScript.opponentTeamStarsCount; i++)
			{
				stars[i].GetComponent<Image>().enabled = true;
			}
		}
	}
	// Use this for initialization
	IEnumerator Start ()
	{
		// Masses depend on the sprites OnEnable assigned, which runs before Start. They must be
		// set before Update applies any force.
		SetCharactersMass ();
	
		// Both cues play on the object named "Audio Source", two seconds apart, before the banner
		// appears.
		GameObject.Find("Audio Source").GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/GameSounds/Sound_GetReadytoShake") as AudioClip;
		GameObject.Find("Audio Source").GetComponent<AudioSource> ().Play ();
		
		yield return new WaitForSeconds (2);
		
		GameObject.Find("Audio Source").GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/GameSounds/Round_Start") as AudioClip;
		GameObject.Find("Audio Source").GetComponent<AudioSource> ().Play ();
		
		// Picks the banner from the two star counts. For example, 1 to 0 shows Round2, 2 to 1
		// shows Round4 and 1 to 1 shows Round3. Equal counts other than 1 or 2 use count plus one,
		// so 0 to 0 gives Round1. Pairs outside these branches, such as 3 to 0, show no banner and
		// leave startGame false.
		if (GameManagerScript.myTeamStarsCount > GameManagerScript.opponentTeamStarsCount)
		{
			if (GameManagerScript.myTeamStarsCount == 1)
			{
				roundImage.SetActive (true);
				roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round2");
					startGame = true;
			}
			else if (GameManagerScript.myTeamStarsCount == 2)
			{
				if (GameManagerScript.opponentTeamStarsCount == 0)
				{
					roundImage.SetActive (true);
					roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round3");
					startGame = true;
				}
				else if (GameManagerScript.opponentTeamStarsCount == 1)
				{
					roundImage.SetActive (true);
					roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round4");
					startGame = true;
				}
			}
		}
		
		else if (GameManagerScript.myTeamStarsCount < GameManagerScript.opponentTeamStarsCount)
		{
			if (GameManagerScript.opponentTeamStarsCount == 1)
			{
				roundImage.SetActive (true);
				roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round2");
				startGame = true;
			}
			else if (GameManagerScript.opponentTeamStarsCount == 2)
			{
				if (GameManagerScript.myTeamStarsCount == 0)
				{
					roundImage.SetActive (true);
					roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round3");
					startGame = true;
				}
				else if (GameManagerScript.myTeamStarsCount == 1)
				{
					roundImage.SetActive (true);
					roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round4");
					startGame = true;
				}
			}
		}
		else if (GameManagerScript.myTeamStarsCount == GameManagerScript.opponentTeamStarsCount)
		{
			if (GameManagerScript.myTeamStarsCount == 1)
			{
				roundImage.SetActive (true);
				roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round3");
				startGame = true;
			}
			else if (GameManagerScript.myTeamStarsCount == 2)
			{
				roundImage.SetActive (true);
				roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round5");
				startGame = true;
			}
			
			else
			{
				string roundString  = (GameManagerScript.myTeamStarsCount + 1).ToString ();
				roundImage.SetActive (true);
				roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Round" + roundString);
				startGame = true;
			}
		}
		// The banner stays for two seconds. Then this object's own audio starts and the ten-second
		// collider timer begins.
		yield return new WaitForSeconds (2);
		
		roundImage.SetActive (false);
		
		GetComponent<AudioSource> ().audio.Play ();
		StartCoroutine (ShowRandomColliders ());
	}
	
	void SetCharactersMass ()
	{
		// Each fighter's mass is chosen by exact sprite name, and a name that matches none keeps
		// its existing mass. Under the same force from movePlayer, a heavier body moves less; for
		// example, 3.4 responds about four times less than 0.8.
		foreach (GameObject character in players)
		{
			if (character.GetComponent<Image>().sprite.name == "Lil_Flash")
			{
				character.rigidbody2D.mass = 1;
			}
			
			if (character.GetComponent<Image>().sprite.name == "Big_Tex_rough1")
			{
				character.rigidbody2D.mass = 3.2f;
			}
			
			if (character.GetComponent<Image>().sprite.name == "Combat_kim_rough_1")
			{
				character.rigidbody2D.mass = 0.8f;
			}   

			if (character.GetComponent<Image>().sprite.name == "Street_King_rough_1")
			{
				character.rigidbody2D.mass = 3.4f;
			}
			
			if (character.GetComponent<Image>().sprite.name == "Ghettoaman")
			{
				character.rigidbody2D.mass = 1.8f;
			}
			
			if (character.GetComponent<Image>().sprite.name == "Goliath")
			{
				character.rigidbody2D.mass = 3.3f;
			}

			if (character.GetComponent<Image>().sprite.name == "Legion")
			{
				character.rigidbody2D.mass = 2.5f;
			}

			if (character.GetComponent<Image>().sprite.name == "luchador")
			{
				character.rigidbody2D.mass = 2.2f;
			}

			if (character.GetComponent<Image>().sprite.name == "Mandy_Meurte_rough_1")
			{
				character.rigidbody2D.mass = 0.9f;
			}

			if (character.GetComponent<Image>().sprite.name == "Samson")
			{
				character.rigidbody2D.mass = 2.9f;
			}

			if (character.GetComponent<Image>().sprite.name == "Beyond")
			{
				character.rigidbody2D.mass = 2;
			}
			
			if (character.GetComponent<Image>().sprite.name == "Bruise")
			{
				character.rigidbody2D.mass = 3.3f;
			}
			
			if (character.GetComponent<Image>().sprite.name == "MrRox")
			{
				character.rigidbody2D.mass = 3;
			}

			if (character.GetComponent<Image>().sprite.name == "Wound")
			{
				character.rigidbody2D.mass = 3.5f;
			}
			
			if (character.GetComponent<Image>().sprite.name == "Mammoth")
			{
				character.rigidbody2D.mass = 2.8f;
			}
		}
	}
	
	IEnumerator ShowRandomColliders ()
	{
		// After ten seconds, enables the test component on the object named Players. This runs
		// once per Start.
		yield return new WaitForSeconds (10);
		GameObject.Find ("Players").GetComponent<test> ().enabled = true;
	}

	// Update 
	void Update ()
	{
		if (showStars)
		{
			StartCoroutine (DisplayWinningStarsAnimation ());
		}
	
		if (startGame)
		{	
			// Shaking
			if (Input.acceleration.magnitude > 1.5f)
			{
				txt.text = "Shaking " + Input.acceleration.magnitude;
				movePlayer (Vector3.up *20);
				foreach (GameObject player in players)
				{
					if (!player.gameObject.GetComponent<BoxCollider2D> ().isTrigger)
					{
						player.rigidbody2D.isKinematic = false;
					}
				}
			}	
			else
			{
				txt.text = string.Empty;
				// Tilting
				if (Input.acceleration.y > 0.5f)
				{
					movePlayer (Vector3.up);
					txt.text = "Up >> " + Input.acceleration.y;
				}
				else if (Input.acceleration.x < -0.7f)
				{
					movePlayer (Vector3.left);
					txt.text = "Left >> " + Input.acceleration.x;
				}
				else if (Input.acceleration.x > 0.7f)
				{
					movePlayer (Vector3.right);
					txt.text = "Right >> " + Input.acceleration.x;
				}
				else if (Input.acceleration.y < -0.5f)
				{
					movePlayer (Vector3.down);
					txt.text = "Down >> " + Input.acceleration.y;
				}
			}
		}
	}
	public void movePlayer (Vector3 vector)
	{
		// The force is the direction scaled by 1000 and is added to every fighter on each call. A
		// shake gives (0,20000,0) and an up tilt (0,1000,0). Only a y above 800 sets the "more
		// force" label, so up tilts and shakes set it and the other directions do not.
		Vector3 force = vector * 1000;
		
		foreach (GameObject player in players)
		{
			if (force.y > 800)
			{
				txt1.text = "more force";
			}
			player.rigidbody2D.AddForce (force);
			forceText.text = force.ToString ();	// To know the values of the V3 of the gameobject
		}
		
		// Directions are tested through the printed component: Vector3.left prints x as "-1",
		// right prints "1", and down prints y as "-1". Left rotates fighters to 60 degrees on z
		// and right to -60, each over five seconds through iTween. Down snaps them upright at
		// once.
		if (vector.x.ToString() == "-1")
		{
			foreach (GameObject player in players)
			{
				iTween.RotateTo(player, new Vector3 (0, 0, 60), 5);
			}
		}
		if (vector.x.ToString() == "1")
		{
			foreach (GameObject player in players)
			{
				iTween.RotateTo(player, new Vector3 (0, 0, -60), 5);
			}
		}
		
		if (vector.y.ToString() == "-1")
		{
			foreach (GameObject player in players)
			{
				player.transform.rotation = Quaternion.Euler (0,0,0);
			}
		}
	}
	
	/// <summary>
	/// Freezes every fighter by making it kinematic, putting it to sleep and stopping its spin, and
	/// stops this object's music. It then shows the win or loss banner and the stars for that team
	/// from the current counts, which must already be updated. After six seconds in total it
	/// reloads GamePlayScene.
	/// </summary>
	IEnumerator ChangeRoundImage (string roundDetails)//when a round ends
	{
		roundImage.SetActive (true);
		foreach (GameObject obj in players)
		{
			obj.rigidbody2D.isKinematic = true;
			obj.rigidbody2D.Sleep ();
			obj.rigidbody2D.angularVelocity= 0f;
		}
		GetComponent<AudioSource> ().audio.Stop ();
		
		if (roundDetails == "RoundWon")
		{  
			roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/RoundWin");
			GameObject[] allStars = GameObject.FindGameObjectsWithTag ("MyTeam").OrderBy (go => go.name).ToArray ();//alphabetical order
			for (int i =0; i <GameManagerScript.myTeamStarsCount; i++)
			{
				{
					allStars[i].GetComponent<Image>().enabled = true;
				}
			}
		}
		
		else if (roundDetails == "RoundLoss")
		{
			roundImage.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/RoundLoss");
			GameObject[] allStars = GameObject.FindGameObjectsWithTag ("OpponentTeam").OrderBy (go => go.name).ToArray ();//alphabetical order
			for (int i =0; i <GameManagerScript.opponentTeamStarsCount; i++)
			{
				allStars[i].GetComponent<Image>().enabled = true;
			}
		}
		
		yield return new WaitForSeconds(2);
		
		yield return new WaitForSeconds (4);
		Application.LoadLevel ("GamePlayScene");
	}
	
	/// <summary>
	/// Lights the user's stars, freezes the fighters and plays the win cue. After one second it
	/// switches to winnersMusic and sets showStars for Update. After six more seconds it replaces
	/// winnerImage with winnerScreen.
	/// </summary>
	IEnumerator OnUserWon ()//when user wins
	{
		GameObject[] allStars = GameObject.FindGameObjectsWithTag ("MyTeam").OrderBy (go => go.name).ToArray ();//alphabetical order
		for (int i =0; i <GameManagerScript.myTeamStarsCount; i++)
		{
			{
				allStars[i].GetComponent<Image>().enabled = true;
			}
		}
		winnerImage.SetActive (true);
		foreach (GameObject obj in players)
		{
			obj.rigidbody2D.isKinematic = true;
		}
		GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/GameSounds/Sound_PlayerWin") as AudioClip;
		GetComponent<AudioSource> ().Play ();
		
		yield return new WaitForSeconds (1);
		GetComponent<AudioSource> ().clip = winnersMusic;
		GetComponent<AudioSource> ().Play ();
		showStars = true;
		
		yield return new WaitForSeconds (6);
		
		winnerImage.SetActive (false);
		
		///Display final screen with star details
		winnerScreen.SetActive (true);
	}
	
	IEnumerator DisplayWinningStarsAnimation ()
	{
		Debug.Log ("testStrs");
		GameObject[] objStars= GameObject.FindGameObjectsWithTag ("Stars");
		Debug.Log(objStars.Length);
		// The upper bound is exclusive, so flashCount can be 0 and show nothing. For example, with
		// 3 stars flashCount is 0, 1 or 2.
		int flashCount = Random.Range (0, objStars.Length);
		Debug.Log ("s1 " + flashCount);
		for (int i =0; i <flashCount; i++)
		{
			// rnd is drawn below flashCount, not below the star count, so only the first
			// flashCount stars found can flash, and the same star may repeat. For example, with 5
			// stars and flashCount 3, there are three two-second flashes among the first three
			// stars.
			int rnd = Random.Range (0, flashCount);
			objStars[rnd].GetComponent<Image>().enabled = true;
			Debug.Log ("objStars[rnd] " + objStars[rnd].GetComponent<Image>().sprite.name);
			yield return new WaitForSeconds (2);
			objStars[rnd].GetComponent<Image>().enabled = false;
		}
	}
	
	/// <summary>
	/// Lights the opponent's stars, plays the lose sound once, freezes the fighters and shows
	/// loserScreen immediately. The single yield lets the coroutine end on the next frame.
	/// </summary>
	IEnumerator OnUserLose ()//when user loses
	{
		GameObject[] allStars = GameObject.FindGameObjectsWithTag ("OpponentTeam").OrderBy (go => go.name).ToArray ();//alphabetical order
		for (int i =0; i <GameManagerScript.opponentTeamStarsCount; i++)
		{
				allStars[i].GetComponent<Image>().enabled = true;
		}
		GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/GameSounds/Sound_PlayerLoses") as AudioClip;
		GetComponent<AudioSource> ().PlayOneShot (Resources.Load ("Sounds/GameSounds/Sound_PlayerLoses") as AudioClip);
		foreach (GameObject obj in players)
		{
			obj.rigidbody2D.isKinematic = true;
		}
		loserScreen.SetActive (true);
		yield return null;
	}
}
