/*
 * An empty MonoBehaviour class, with no fields or methods.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

}
