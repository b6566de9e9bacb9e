/*
 * A maze graph node at grid cell (x, y). FindNeighbours links it to each adjacent waypoint
 * reachable without crossing its own tile's walls, checking grid bounds first.
 */
using System.Collections.Generic;

public class Waypoint
{
	public int x;
	public int y;
	public List<Waypoint> neighbours;
	
	public Waypoint(int _x, int _y)
	{
		x = _x;
		y = _y;
	}
	
	public void FindNeighbours(Waypoint[,] _waypoints, MazeTileInfo[,] _maze)
	{
		// neighbours stays null until this runs, and is rebuilt on each call from the current wall
		// flags.
		neighbours = new List<Waypoint>();
		
		if (x-1 >= 0 && !_maze[x,y].wallLeft)
		{
			neighbours.Add(_waypoints[x-1, y]);
		}
		if (x+1 <= _maze.GetUpperBound(0) && !_maze[x,y].wallRight)
		{
			neighbours.Add(_waypoints[x+1, y]);
		}
		if (y-1 >= 0 && !_maze[x,y].wallTop)
		{
			neighbours.Add(_waypoints[x, y-1]);
		}
		if (y+1 <= _maze.GetUpperBound(1) && !_maze[x,y].wallBottom)
		{
			neighbours.Add(_waypoints[x, y+1]);
		}
	}
}
