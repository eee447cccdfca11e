// Stand-in for the iTween animation plug-in: MoveTo with "path" and "time" moves an object
// through the path's points over that time, one straight stretch after another.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3[] path;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.path = (Vector3[])args["path"];
        tween.time = Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float along = Math.Min(elapsed / time, 1) * (path.Length - 1);
        int i = Math.Min((int)along, path.Length - 2);
        transform.position = path[i] + (path[i + 1] - path[i]) * (along - i);
        if (elapsed >= time)
        {
            Destroy(this);
        }
    }
}
