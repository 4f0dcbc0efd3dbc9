// Working replacement for the iTween tweening library, which no package registry serves: MoveTo and
// RotateTo move or turn a transform to the target, evenly, over that many seconds of scaled frame time.
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool rotate;
    Vector3 from, to;
    float seconds, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time) { Add(target, false, target.transform.position, position, time); }

    public static void RotateTo(GameObject target, Vector3 angles, float time) { Add(target, true, target.transform.rotation.eulerAngles, angles, time); }

    /// <summary>
    /// A new tween replaces the one of the same kind still running on that object, unless that one
    /// already goes to the same target: then it runs on, so a call made every frame turns or moves.
    /// </summary>
    static void Add(GameObject target, bool rotate, Vector3 from, Vector3 to, float time)
    {
        foreach (Component running in target.components.ToArray())
        {
            if (!(running is iTween tween) || tween.rotate != rotate) continue;
            if (tween.to.Equals(to)) return;
            Destroy(tween);
        }
        iTween added = target.AddComponent<iTween>();
        added.rotate = rotate;
        added.from = from;
        added.to = to;
        added.seconds = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float done = System.Math.Min(1, elapsed / seconds);
        Vector3 now = from + (to - from) * done;
        if (rotate) transform.rotation = Quaternion.Euler(now.x, now.y, now.z);
        else transform.position = now;
        if (done >= 1) Destroy(this);
    }
}
