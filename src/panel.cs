using UnityEngine;

/// <summary>
/// Carries no logic; attaching it to an object changes nothing.
/// </summary>
public class panel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
