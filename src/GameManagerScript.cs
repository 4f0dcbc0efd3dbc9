using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour {
	
		public List<GameObject> totalCharacters;
		public List<GameObject> displaySprites; 
		public List<GameObject> allCharacters;
		/// <summary>
		/// Static, so the stars carry over between round scenes until a rematch or a new match sets
		/// them to 0.
		/// </summary>
		public static int myTeamStarsCount = 0;
		public static int opponentTeamStarsCount = 0;
		public static ArrayList dispSpritesName;
		public static ArrayList allCharctersSpritesName;
		// Use this for initialization
		void Start () {
				// Recreated on every Start, which drops the names from any earlier scene; they are
				// null until then.
				dispSpritesName = new ArrayList ();
				allCharctersSpritesName = new ArrayList ();
				myTeamStarsCount = 0;
				opponentTeamStarsCount = 0;


		}

		public void OnRestartBtnClick(){

			Application.LoadLevel ("ninja");
		}


			public void OnNextRoundClick() {
			Application.LoadLevel ("TestScene");

		}

	
}
