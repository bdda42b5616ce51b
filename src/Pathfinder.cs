using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map of where the player may walk: a grid of width by depth cells from origin, a cell being
/// blocked while an enabled wall collider covers its centre. ResetMap rebuilds it after a wall
/// opens; FindPath searches it breadth first.
/// </summary>
public class Pathfinder : MonoBehaviour
{
	public Vector3 origin;
	public int width;
	public int depth;
	public float cellSize = 1;
	public Collider[] Walls;

	static Pathfinder map;
	bool[] blocked;

	void Awake ()
	{
		map = this;
	}

	public static void ResetMap ()
	{
		map.blocked = new bool[map.width * map.depth];
		for (int cell = 0; cell < map.blocked.Length; cell++) {
			Vector3 centre = map.Centre (cell);
			foreach (Collider wall in map.Walls) {
				centre.y = wall.transform.position.y;
				if (wall.enabled && wall.gameObject.activeInHierarchy && wall.bounds.Contains (centre)) {
					map.blocked [cell] = true;
				}
			}
		}
	}

	/// <summary>
	/// The centres of the cells from the one at from to the one at to, both included; null when
	/// to is off the map, walled or out of reach.
	/// </summary>
	public static List<Vector3> FindPath (Vector3 from, Vector3 to)
	{
		int start = map.Cell (from), goal = map.Cell (to);
		if (start < 0 || goal < 0 || map.blocked [goal]) {
			return null;
		}
		Dictionary<int, int> previous = new Dictionary<int, int> { { start, start } };
		Queue<int> queue = new Queue<int> ();
		queue.Enqueue (start);
		while (queue.Count > 0) {
			int cell = queue.Dequeue ();
			if (cell == goal) {
				List<Vector3> path = new List<Vector3> ();
				for (; cell != start; cell = previous [cell]) {
					path.Insert (0, map.Centre (cell));
				}
				path.Insert (0, map.Centre (start));
				return path;
			}
			int x = cell % map.width, z = cell / map.width;
			int[] next = { x > 0 ? cell - 1 : -1, x < map.width - 1 ? cell + 1 : -1, z > 0 ? cell - map.width : -1, z < map.depth - 1 ? cell + map.width : -1 };
			foreach (int n in next) {
				if (n >= 0 && !map.blocked [n] && !previous.ContainsKey (n)) {
					previous [n] = cell;
					queue.Enqueue (n);
				}
			}
		}
		return null;
	}

	int Cell (Vector3 position)
	{
		int x = (int)Mathf.Floor ((position.x - origin.x) / cellSize);
		int z = (int)Mathf.Floor ((position.z - origin.z) / cellSize);
		return x < 0 || z < 0 || x >= width || z >= depth ? -1 : x + z * width;
	}

	Vector3 Centre (int cell)
	{
		return origin + new Vector3 ((cell % width + 0.5f) * cellSize, 0, (cell / width + 0.5f) * cellSize);
	}
}
