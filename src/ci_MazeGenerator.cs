/*
 * Builds a grid of MazeTileInfo cells and carves passages with a randomized depth-first walk. Each
 * step knocks down the shared walls between the current cell and an unvisited neighbour and
 * records in previousTile where it came from. When a cell has no unvisited neighbours,
 * GetRandomNeighbourForPossibleTile backtracks along previousTile links and may open a wall into
 * an already visited cell, creating loops. After carving, each cell's remaining walls are counted
 * and turned into wall and corner labels. Neighbour lists must be filled before carving, because
 * the walk reads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MazeGenerator	
{
	public MazeTileInfo currentTile;
	public int sizeX;
	public int sizeY;
	

	[HideInInspector]
	public MazeTileInfo[,] maze;
	Texture2D tex;
	
	public int drawSize = 10;
	public int borderSize = 1;
	
	public float time = 0.1f;
	/// <summary>
	/// Carving stops once visitedTiles reaches sizeX * sizeY or no unvisited cell can be reached.
	/// </summary>
	int totalTiles;
	int visitedTiles = 0;

	public Color visitedColor = Color.white;
	public Color unvisitedColor = Color.red;
	public Color wallColor = Color.black;

	/// <summary>
	/// Percent chance, compared against Random.Range(0, 100), of opening one extra wall at a dead
	/// end; 0 never opens one, 100 or more always does.
	/// </summary>
	public int breakWallChance = 30;
	
	public MazeTileInfo[,] GenerateMaze (int _sizeX, int _sizeY, int _breakWallChance)
	{
		breakWallChance = _breakWallChance;

		// SETUP
		sizeX = _sizeX;
		sizeY = _sizeY;
		totalTiles = sizeX * sizeY;
		
		// init maze
		maze = new MazeTileInfo[sizeX, sizeY];
		for(int x = 0; x < sizeX; x++)
		{
			for(int y = 0; y < sizeY; y++)
			{
				maze[x, y] = new MazeTileInfo(x, y);
			}
		}
		
		// Neighbours are found in a second pass because every cell must exist before any cell can
		// reference the ones beside it.
		for(int x = 0; x < sizeX; x++)
		{
			for(int y = 0; y < sizeY; y++)
			{
				maze[x, y].FindNeighbours(maze);
			}
		}
		
		// pick a random tile to start
		currentTile = FindRandomTile();
		currentTile.visited = true;
		visitedTiles = 1;
		
		while (visitedTiles < totalTiles) 
		{
			// This call also moves currentTile back along the backtrack path, so the wall knocked
			// down next joins the neighbour to the cell it was actually found from.
			MazeTileInfo neighbour = GetRandomNeighbourForPossibleTile(currentTile);
			
			if(neighbour != null)
			{
				// pick neighbour and break walls down
				KnockDownWallsBetween(currentTile, neighbour);
				// remember where the neighbour was reached from
				neighbour.previousTile = currentTile;
				// continue as current tile
				currentTile = neighbour;
				currentTile.visited = true;
			}
			else
			{
				// Null means backtracking reached the starting cell, whose previousTile is null,
				// without finding an unvisited cell.
				break;
			}
			visitedTiles++;
		}
		
		for(int x = 0; x < sizeX; x++)
		{
			for(int y = 0; y < sizeY; y++)
			{
				 // Called once per cell, since GetWallCount appends to the label lists on every
				 // call.
				 maze[x, y].GetWallCount();
			}
		}
		
		return maze;
	}
	
	
	/// <summary>
	/// Same walk as GenerateMaze as a coroutine, waiting `time` seconds before each step; it relies
	/// on sizeX, sizeY and totalTiles already being set.
	/// </summary>
	IEnumerator _Generate ()
	{
		// init maze
		maze = new MazeTileInfo[sizeX, sizeY];
		for(int x = 0; x < sizeX; x++)
		{
			for(int y = 0; y < sizeY; y++)
			{
				maze[x, y] = new MazeTileInfo(x, y);
			}
		}

		for(int x = 0; x < sizeX; x++)
		{
			for(int y = 0; y < sizeY; y++)
			{
				maze[x, y].FindNeighbours(maze);
			}
		}

		// pick a random tile to start
		currentTile = FindRandomTile();
 		currentTile.visited = true;
		visitedTiles = 1;
		
		while (visitedTiles < totalTiles) 
		{
			yield return new WaitForSeconds(time);

			MazeTileInfo neighbour = GetRandomNeighbourForPossibleTile(currentTile);
			
			if(neighbour != null)
			{
				// pick neighbour and break walls down
				KnockDownWallsBetween(currentTile, neighbour);
				// remember where the neighbour was reached from
				neighbour.previousTile = currentTile;
				// continue as current tile
				currentTile = neighbour;
				currentTile.visited = true;
			}
			else
			{
				break;
			}
			visitedTiles++;
		}
	}

	public MazeTileInfo FindRandomTile ()
	{
		// Integer Random.Range excludes the upper bound, so x runs from 0 to sizeX - 1.
		int x = Random.Range(0, sizeX);
		int y = Random.Range(0, sizeY);
		
		return maze[x, y];
	}
	
	public MazeTileInfo PickRandomNeighbourForTile (MazeTileInfo tile)
	{
		MazeTileInfo radomNeighbour = null;
		// get list of not visited neighbours
		List<MazeTileInfo> notVisitedNeighbours = tile.GetNotVisitedNeighbours();
		if(notVisitedNeighbours != null && notVisitedNeighbours.Count > 0)
		{
			// pick random
			radomNeighbour = notVisitedNeighbours[Random.Range(0, notVisitedNeighbours.Count)];
		}
		return radomNeighbour;
	}
	
	public MazeTileInfo GetRandomNeighbourForPossibleTile (MazeTileInfo tile)
	{
		MazeTileInfo targetTile = null;
		
		MazeTileInfo visitedTile = tile;
		
		// Walks back along previousTile from the given cell until some cell has an unvisited
		// neighbour; returns null when the chain ends.
		while(targetTile == null)
		{
			if(visitedTile == null)
			{
				break;
			}

			currentTile = visitedTile;
			
			MazeTileInfo candidate = PickRandomNeighbourForTile(visitedTile);
			
			//unvisited neighbours found
			if(candidate != null)
			{
				targetTile = candidate;
			}
			else
			{
				List<MazeTileInfo> neighboursBehindWalls = visitedTile.GetVisitedNeighboursBehindWalls();
				
				// For a cell with four neighbours, all visited, three behind walls means exactly
				// one side is open; with breakWallChance 30, a roll of 0 to 29 opens a wall to one
				// of the three at random, adding a loop.
				if(neighboursBehindWalls.Count == 3)
				{
					int breakWall = Random.Range(0, 100);
					
					if(breakWall < breakWallChance)
					{
						int rand = Random.Range(0, neighboursBehindWalls.Count);
						
						KnockDownWallsBetween(visitedTile, neighboursBehindWalls[rand]);
					}
				}
				
				// no luck on next step, go back:
				visitedTile = visitedTile.previousTile;
			}
		}
		return targetTile;
	}
	
	public void KnockDownWallsBetween (MazeTileInfo _from, MazeTileInfo _to)
	{
		// relative positions determine directions
		if(_to.x < _from.x)
		{
			_from.wallLeft = false;
			_to.wallRight = false;
		}
		else if(_to.x > _from.x)
		{
			_from.wallRight = false;
			_to.wallLeft = false;
		}
		else if(_to.y < _from.y)
		{
			_from.wallTop = false;
			_to.wallBottom = false;
		}
		else if(_to.y > _from.y)
		{
			_from.wallBottom = false;
			_to.wallTop = false;
		}
	}
}

public class MazeTileInfo
{
	/// <summary>
	/// Cell this one was carved from; null for the starting cell, which ends backtracking.
	/// </summary>
	public MazeTileInfo previousTile; 

	public bool visited;
	public int x = 0;
	public int y = 0;
	
	public bool wallTop = true;
	public bool wallBottom = true;
	public bool wallLeft = true;
	public bool wallRight = true;
	
	public List<MazeTileInfo> neighbours;
	public int walls = 0;
	
	public List<string> externalWalls = new List<string>();//used for generating the maze design, saves re-calcing the borders
	public List<string> availableWalls = new List<string>(); //used to save re-calculation for placing items on walls
	public List<string> corners = new List<string>(); //used to say if two walls meet

	public bool alcove; //used to say if the tile is a place in the maze where there is only one entrance
	public bool hasObject; //used for the number of placable objects
	public bool hasDoor;
	public bool hasRoomDoor;

	public MazeTileInfo (int _x, int _y)
	{
		x = _x;
		y = _y;
	}
	
	public int GetWallCount ()
	{
		int _walls = 0;
		if(wallTop)
		{
			_walls ++;
			// Each wall flag adds a fixed letter label (wallTop adds "S"), and consumers must use
			// the same mapping. Every call appends again, so repeated calls duplicate labels and
			// skew random picks.
			availableWalls.Add("S");
		}
		if(wallBottom)
		{
			_walls ++;
			availableWalls.Add("N");
		}
		if(wallRight)
		{
			_walls ++;
			availableWalls.Add("E");
		}
		if(wallLeft)
		{
			_walls ++;
			availableWalls.Add("W");
		}
		// A corner label is added wherever two perpendicular walls both stand.
		if(wallRight && wallTop)
		{
			corners.Add ("ES");
		}
		if(wallLeft && wallTop)
		{
			corners.Add ("WS");
		}
		if(wallLeft && wallBottom)
		{
			corners.Add ("WN");
		}
		if(wallBottom && wallRight)
		{
			corners.Add ("NE");
		}

		walls = _walls;
		return _walls;
	}

	public string GetRandomAvailableWall()
	{
		// Returns the empty string when the tile has no wall labels.
		string randomWall = string.Empty;
		if (availableWalls.Count>0)
						randomWall = availableWalls [Random.Range (0, availableWalls.Count)];
		return randomWall;
	}

	public string GetRandomAvailableCorner()
	{
		string randomCorner = string.Empty;
		if (corners.Count > 0)
			randomCorner = corners[Random.Range (0, corners.Count)];
		return randomCorner;
	}
	
	public List<MazeTileInfo> GetNotVisitedNeighbours ()
	{
		List<MazeTileInfo> notVisited = new List<MazeTileInfo>();
		for(int i = 0; i < neighbours.Count; i++)
		{
			if(!neighbours[i].visited)
			{
				notVisited.Add(neighbours[i]);
			}
		}
		return notVisited;
	}
	
	public List<MazeTileInfo> GetVisitedNeighboursBehindWalls ()
	{
		List<MazeTileInfo> behindWalls = new List<MazeTileInfo>();
		
		for(int i = 0; i < neighbours.Count; i++)
		{
			if(neighbours[i].visited)
			{
				// At most one branch matches a neighbour, since each neighbour differs from this
				// tile on one axis only.
				if(neighbours[i].x == x - 1 && wallLeft)
				{
					behindWalls.Add(neighbours[i]);
				}
				else if(neighbours[i].x == x + 1 && wallRight)
				{
					behindWalls.Add(neighbours[i]);
				}
				else if(neighbours[i].y == y - 1 && wallTop)
				{
					behindWalls.Add(neighbours[i]);
				}
				else if(neighbours[i].y == y + 1 && wallBottom)
				{
					behindWalls.Add(neighbours[i]);
				}
			}
		}
		
		return behindWalls;
	}
	
	public void FindNeighbours (MazeTileInfo[,] maze)
	{
		neighbours = new List<MazeTileInfo>();
		
		// Cells on the grid edge get fewer than four neighbours and instead record which border
		// they touch; e.g. the cell at (0,0) gets two neighbours and the labels "left" and "top".
		if(x - 1 >= 0)
		{
			neighbours.Add(maze[x - 1, y]);
		} 
				else 
						externalWalls.Add ("left");
		
		if(x + 1 <= maze.GetUpperBound(0))
		{
			neighbours.Add(maze[x + 1, y]);
		}
				else 
						externalWalls.Add ("right");
		
		if(y - 1 >= 0)
		{
			neighbours.Add(maze[x, y - 1]);
		} 
				else 
						externalWalls.Add ("top");
		
		if(y + 1 <= maze.GetUpperBound(1))
		{
			neighbours.Add(maze[x, y + 1]);
		}
				else 
						externalWalls.Add ("bottom");
	}
}
