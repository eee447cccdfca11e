// Stand-in for iTween's path component: a named list of points set in the editor.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
        => FindObjectsOfType<iTweenPath>().FirstOrDefault(p => p.pathName == requestedName)?.nodes.ToArray();
}
