// Replaces iTweenPath (with the game's AddPath and ClearPath): a named path of nodes, held in its object's own
// space so that the path turns and moves with the block it lies on, and a table of the registered paths by name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	public void AddPath() { paths[pathName] = this; }

	public static void ClearPath() { paths.Clear(); }

	public static void ClearPath(string name) { paths.Remove(name); }

	// The nodes in world space, as the path's object stands now.
	public static Vector3[] GetPath(string name)
	{
		iTweenPath path;
		if (!paths.TryGetValue(name, out path) || path == null) {
			Debug.Log("No path with that name (" + name + ") exists!");
			return null;
		}
		Vector3[] points = new Vector3[path.nodes.Count];
		// Unlike iTween's own GetPath, nodes are transformed into world space.
		for (int i = 0; i < points.Length; i++) points[i] = path.transform.TransformPoint(path.nodes[i]);
		return points;
	}
}
