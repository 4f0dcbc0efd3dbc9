/*
 * On the first Log call, creates a GUILogs object kept across scenes; each call appends a line to
 * its msg.
 */
using UnityEngine;
public class DEBUG : MonoBehaviour {
	static DEBUG inst = null;
	public string msg;
	public static void Log(object obj){
		if (inst == null) {
			GameObject go = new GameObject("GUILogs");
			DontDestroyOnLoad(go);
			inst = go.AddComponent<DEBUG>();
		}
		inst.msg += obj.ToString()+"\n";
	}
	void OnGUI(){
	}
}
