/*
 * Holds winner and counter UI references; its empty OnTriggerEnter2D means trigger contacts change
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterTriggerScript : MonoBehaviour {

		private NewBehaviourScript script;
		public Text charCounterText;
		public Text winnrText;
		public Transform winner;
		void OnTriggerEnter2D(Collider2D obj) {

		}
}
