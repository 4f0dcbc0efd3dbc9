/*
 * Runs the character selection screen, where the player ticks exactly five fighters. Each pick is
 * written into the shared GameManagerScript lists. On start, the first five characters still left
 * in allCharacters become the opposing team. OnEnable binds the manager and applies any stored
 * purchase. OnBtnClick handles every UI button by the clicked object's name, selectedCount tracks
 * how many ticks are on, and OpenGameStartPanel shows the start panel at five. The buttons for
 * characters 11 to 15 open a purchase panel while their Lock child is active, and Update maps
 * Escape to closing that panel or going back to the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterSelectionScript : MonoBehaviour {
		private GameManagerScript gameManagerScript;
		public GameObject characterSelectionPanel;
		public GameObject charcterSelectionPanelFree;
		public GameObject charcterSelectionPanelPaid;
		public GameObject startGamePanel;
		public GameObject purchasePanel;
		/// <summary>
		/// Objects hidden by OnPurchaseSuccess once a purchase is stored.
		/// </summary>
		public List<GameObject> lockedImages;
		/// <summary>
		/// Tick objects switched on by OnPurchaseSuccess once a purchase is stored.
		/// </summary>
		public List<GameObject> lockedCharacterTicks;

		public GameObject bgImageSection1;
		public GameObject bgImageSection2;
		public GameObject startBtn;
		public GameObject backBtn;

		private GameObject[] tickBtns;
		private GameObject[] characterImg;

		/// <summary>
		/// Number of ticked characters. The tick guard stops it from going above 5, and it doubles
		/// as the next slot written in displaySprites.
		/// </summary>
		private int selectedCount;
		private int index;
		private int testPurchaseValue=1;
		
		// Use this for initialization
		void OnEnable () {

			Debug.Log ("start");
					// Looked up again on every enable. The MainCamera-tagged object must carry
					// GameManagerScript, or later tick and StartBtn clicks throw on a null
					// manager.
					gameManagerScript = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<GameManagerScript> ();
					this.tickBtns = GameObject.FindGameObjectsWithTag ("Tick");
					characterImg = GameObject.FindGameObjectsWithTag ("CharacterImage");

					// Every enable opens on the free page, whichever page was showing before.
					charcterSelectionPanelFree.SetActive (true);
		charcterSelectionPanelPaid.SetActive (false);


				// Applies a purchase saved in PlayerPrefs by an earlier session, so unlocked
				// characters show as unlocked again on entry.
				OnPurchaseSuccess ();
					
				}

		/// <summary>
		/// Reads the PlayerPrefs key PurchasedItem. Only when it equals 1 does it close an open
		/// purchase panel back to the selection panel, hide every locked image and show every
		/// locked-character tick. Any other value, including the 0 that GetInt returns for a
		/// missing key, leaves the UI as it is, so this never locks anything again.
		/// </summary>
		public void OnPurchaseSuccess(){

			DEBUG.Log("android "+PlayerPrefs.GetInt("PurchasedItem") + ".... "+PlayerPrefs.GetInt("Purchased"));


			if(PlayerPrefs.GetInt("PurchasedItem") == 1){
				DEBUG.Log("here");

				if(purchasePanel.activeSelf){
					purchasePanel.SetActive(false);
					characterSelectionPanel.SetActive(true);
				}

				foreach(GameObject go in lockedImages){
					go.SetActive(false);
				}

				foreach(GameObject go in lockedCharacterTicks){
					go.SetActive(true);
				}

			}
		}

					/// <summary>
					/// Shows the start panel only at exactly five ticks and hides it otherwise. It
					/// runs after each tick and untick, so going from 4 to 5 shows it and going
					/// from 5 back to 4 hides it.
					/// </summary>
					void OpenGameStartPanel() {
							Debug.Log ("x1 "+selectedCount);
							if (selectedCount==5) {
							startGamePanel.SetActive(true);
							}else{
							startGamePanel.SetActive(false);
						}
					}
			/// <summary>
			/// Escape first closes the purchase panel back to the selection panel. Only when that
			/// panel is already closed does Escape load MenuScene, so one press never does both.
			/// </summary>
			void Update () {
		
					if (purchasePanel.activeSelf) {
										if (Input.GetKeyDown (KeyCode.Escape)) {

												DEBUG.Log ("purchgase...................");
							purchasePanel.SetActive (false);
												characterSelectionPanel.SetActive (true);
										}
								} else {
										if (Input.GetKeyDown (KeyCode.Escape)) {

												DEBUG.Log ("chhchcchhcchchchhcchhchc");
												Application.LoadLevel ("MenuScene");

										}
								}
					
			}

		/// <summary>
		/// The checks are separate ifs rather than else-ifs, so each name is tested against every
		/// branch. A name that matches no branch does nothing.
		/// </summary>
		public void OnBtnClick(GameObject btnObj) {

			if (btnObj.name == "PurchaseButton") {

				DEBUG.Log("purchase btn");
				// Needs a scene object named InApp that carries InAppPurchaseScript, or this line
				// throws.
				GameObject.Find("InApp").GetComponent<InAppPurchaseScript>().InitializeProduct();

			}

			// Back and Next swap the free and paid pages, leaving exactly one of the two active.
			if (btnObj.name == "BackCharacterButton") {
								charcterSelectionPanelPaid.SetActive(false);
								charcterSelectionPanelFree.SetActive(true);
						}

			if (btnObj.name == "NextButton") {
								charcterSelectionPanelFree.SetActive(false);
								charcterSelectionPanelPaid.SetActive(true);
						}

			if (btnObj.name == "CrossButton") {
				purchasePanel.SetActive(false);
				characterSelectionPanel.SetActive(true);
			}

			#region Tick CommonAll
						// The tick's sprite is its state: Selection_Recovered means unticked and
						// Selection means ticked. A tick showing any other sprite is ignored.
						if (btnObj.name == "TickMark") {
								if (btnObj.GetComponent<Image> ().sprite.name == "Selection_Recovered") {
					Debug.Log("xxxxxxxxxxxxxxxxxx "+selectedCount);

						// With five already picked, the selection is left alone. The background
						// checks below still run, so the preview changes anyway.
						if(selectedCount<5)
						{
						Debug.Log("x1 < 5");
										btnObj.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Selection");
						btnObj.transform.parent.FindChild("CharacterSelection").gameObject.SetActive(true);

									Debug.Log (". . "+gameManagerScript.displaySprites[selectedCount]);

								// Writes into slot selectedCount, so displaySprites must already hold at
								// least five entries.
								gameManagerScript.displaySprites[selectedCount] = btnObj.transform.parent.FindChild ("CharacterImage").gameObject;
						Debug.Log("x1 "+selectedCount +"... "+gameManagerScript.displaySprites[selectedCount].GetComponent<Image> ().sprite.name);


						// Each picked sprite name is kept once. CollisionScript counts a wrestler
						// as the player's team when its name is in this list.
						if (!GameManagerScript.dispSpritesName.Contains(gameManagerScript.displaySprites[selectedCount].GetComponent<Image> ().sprite.name)) {
								Debug.Log("not contains");
									GameManagerScript.dispSpritesName.Add(gameManagerScript.displaySprites[selectedCount].GetComponent<Image> ().sprite.name);
							
							}
						else{
							Debug.Log("contains");
							}

						// After this removal, allCharacters holds only unpicked characters, and
						// StartBtn takes the opposing team from the front of that list.
						gameManagerScript.allCharacters.Remove(gameManagerScript.displaySprites[selectedCount]);
						selectedCount++;
						Debug.Log("x1++ "+selectedCount);
						OpenGameStartPanel();
						}
						// Parents Character1 to Character12 set the first background section and
						// Character13 to Character15 set the second. A parent matching none of
						// these leaves both sections unchanged.
						if (btnObj.transform.parent.name == "Character1") {
							Debug.Log("chhhhhh1");
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_1");

									}
									if (btnObj.transform.parent.name == "Character2") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_2");
										
									}
									if (btnObj.transform.parent.name == "Character3") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_3");
										
									}
									if (btnObj.transform.parent.name == "Character4") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_4");
										
									}
									if (btnObj.transform.parent.name == "Character5") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_5");
										
									}
									if (btnObj.transform.parent.name == "Character6") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_6");
										
									}
									if (btnObj.transform.parent.name == "Character7") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_7");
										
									}
									if (btnObj.transform.parent.name == "Character8") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_8");
										
									}
									if (btnObj.transform.parent.name == "Character9") {
						Debug.Log("////////////////")
;
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_9");
										
									}
									if (btnObj.transform.parent.name == "Character10") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_10");
										
									}
									if (btnObj.transform.parent.name == "Character11") {
						Debug.Log("1111");
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_11");
										
									}

									if (btnObj.transform.parent.name == "Character12") {
											bgImageSection1.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_12");

									}
									if (btnObj.transform.parent.name == "Character13") {
					Debug.Log("13131313");
											bgImageSection2.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_13");
										
									}
									if (btnObj.transform.parent.name == "Character14") {
						Debug.Log("14141414");
											bgImageSection2.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_14");
										
									}
									if (btnObj.transform.parent.name == "Character15") {
						Debug.Log("15151515");
											bgImageSection2.GetComponent<Image>().sprite = Resources.Load<Sprite>("BackgroundSprites/ch_15");
										
									}


								} 

			else if (btnObj.GetComponent<Image> ().sprite.name == "Selection") {

						// Untick: selectedCount drops first, then the picked fighter goes back to the
						// opponent pool.
						selectedCount -= 1;
						Debug.Log("x1-- "+selectedCount);
						OpenGameStartPanel();
										btnObj.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("OtherSprites/Selection_Recovered");

						btnObj.transform.parent.Find("CharacterSelection").gameObject.SetActive(false);								

						Debug.Log("else x1 ..."+btnObj.transform.parent.FindChild ("CharacterImage").gameObject.GetComponent<Image> ().sprite.name);

								// Returning the image to allCharacters and dropping its name
								// reverses the tick branch, so the character can be an opponent
								// again.
								gameManagerScript.allCharacters.Add(btnObj.transform.parent.FindChild ("CharacterImage").gameObject);
								Debug.Log("ddd "+btnObj.transform.parent.FindChild ("CharacterImage").GetComponent<Image> ().sprite.name);
								GameManagerScript.dispSpritesName.Remove(btnObj.transform.parent.FindChild ("CharacterImage").GetComponent<Image> ().sprite.name);
								// Removing the pick and appending this object keeps displaySprites
								// the same length, with the remaining picks packed at the front.
								// Example: picks A,B,C in slots 0 to 2 and x,y in slots 3 and 4.
								// Unticking B gives A,C,x,y,self with selectedCount 2, and the
								// next tick overwrites slot 2.
								gameManagerScript.displaySprites.Remove(btnObj.transform.parent.FindChild ("CharacterImage").gameObject);
								gameManagerScript.displaySprites.Add(this.gameObject);
								
				}
						#endregion

			#region SettingBackground

						}

			// Copies the sprite names of the first five entries in allCharacters into
			// allCharctersSpritesName, which CollisionScript treats as the opposing team. At least
			// five characters must be left unpicked. The names are appended, not cleared first.
			if (btnObj.name == "StartBtn") {
			for(int i=0;i<5;i++){
								GameManagerScript.allCharctersSpritesName.Add(gameManagerScript.allCharacters[i].GetComponent<Image>().sprite.name);
							}
				Application.LoadLevel ("GamePlayScene");
						}


						// Hides the start panel only; the five ticks and selectedCount stay as
						// they are.
						if (btnObj.name == "BackBtn") {
								
								startGamePanel.SetActive (false);
					Debug.Log("x1 "+selectedCount);
								
						}

				

        	// Character1Btn to Character10Btn only change the first background preview and never
        	// check a lock.
        	if (btnObj.name == "Character1Btn") {
            		Debug.Log("ch1");

            		bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_1");
            
            }
            if (btnObj.name == "Character2Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_2");
            }

            if (btnObj.name == "Character3Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_3");
            }

            if (btnObj.name == "Character4Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_4");
            }

            if (btnObj.name == "Character5Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_5");
            }

            if (btnObj.name == "Character6Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_6");
            }

            if (btnObj.name == "Character7Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_7");
            }

            if (btnObj.name == "Character8Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_8");
            }

            if (btnObj.name == "Character9Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_9");
            }

            if (btnObj.name == "Character10Btn") {
            	bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_10");
            }

            if (btnObj.name == "Character11Btn") {
            	
				// While the sibling Lock object is active, the click swaps the selection panel for
				// the purchase panel and leaves the background alone. Otherwise it previews ch_11.
				if (btnObj.transform.parent.FindChild("Lock").gameObject.activeSelf ) {
					purchasePanel.SetActive(true);
					characterSelectionPanel.SetActive(false);
				} else {
					bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_11");
				}
            }

            if (btnObj.name == "Character12Btn") {
				Debug.Log("12");
				if (btnObj.transform.parent.FindChild("Lock").gameObject.activeSelf ) {
					purchasePanel.SetActive(true);
					characterSelectionPanel.SetActive(false);
				} else {
					bgImageSection1.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_12");
				}
            }

            // 13 to 15 follow the same lock rule but preview into the second background section,
            // matching the split used by the tick handler.
            if (btnObj.name == "Character13Btn") {
            	Debug.Log("13");
				if (btnObj.transform.parent.FindChild("Lock").gameObject.activeSelf ) {
					purchasePanel.SetActive(true);
					characterSelectionPanel.SetActive(false);
				} else {
					Debug.Log("13 eelse");
					bgImageSection2.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_13");
				}
            }

            if (btnObj.name == "Character14Btn") {
            	Debug.Log("14..");
            	if (btnObj.transform.parent.FindChild("Lock").gameObject.activeSelf ) {
					purchasePanel.SetActive(true);
					characterSelectionPanel.SetActive(false);
				} else {
					bgImageSection2.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_14");
				}
            }

            if (btnObj.name == "Character15Btn") {
            	Debug.Log("15");
				if (btnObj.transform.parent.FindChild("Lock").gameObject.activeSelf ) {
					purchasePanel.SetActive(true);
					characterSelectionPanel.SetActive(false);
				} else {
					bgImageSection2.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("BackgroundSprites/ch_15");
				}
            }
		#endregion



            // A button named Button only writes to the debug log.
            if (btnObj.name == "Button") {

            	Debug.Log("bbbbbbbbbbbb");
            }
}
}
