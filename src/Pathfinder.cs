using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Finds a shortest way through the maze's waypoint graph.
/// </summary>
public static class Pathfinder
{
	/// <summary>
	/// Breadth-first search over Waypoint.neighbours; every step costs the same, so the path found
	/// is a shortest one. The result holds the waypoints from the step after start up to and
	/// including goal, and is empty when start is goal or goal cannot be reached.
	/// </summary>
	public static ArrayList GetPath(Waypoint start, Waypoint goal)
	{
		ArrayList path = new ArrayList();
		if(start == goal)
		{
			return path;
		}

		Dictionary<Waypoint, Waypoint> cameFrom = new Dictionary<Waypoint, Waypoint>();
		Queue<Waypoint> open = new Queue<Waypoint>();
		cameFrom[start] = null;
		open.Enqueue(start);
		while(open.Count > 0)
		{
			Waypoint current = open.Dequeue();
			if(current == goal)
			{
				break;
			}
			foreach(Waypoint neighbour in current.neighbours)
			{
				if(!cameFrom.ContainsKey(neighbour))
				{
					cameFrom[neighbour] = current;
					open.Enqueue(neighbour);
				}
			}
		}

		if(!cameFrom.ContainsKey(goal))
		{
			return path;
		}
		for(Waypoint step = goal; step != start; step = cameFrom[step])
		{
			path.Insert(0, step);
		}
		return path;
	}
}
