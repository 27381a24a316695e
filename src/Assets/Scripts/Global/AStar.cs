using System;
using System.Collections.Generic;
using UnityEngine;

public class AStar {
	public delegate float CostFunction(int fromX, int fromY, int toX, int toY, float g, float weight);
	
	/// <summary>
	/// Field so we can easily adjust data type if we want.
	/// </summary>
	protected struct Cell : IComparable<Cell> {
		public int self;
		public int parent;
		public float weight;
		
		/// <summary>
		/// The total cost up to this cell
		/// </summary>
		public float cost;
	
		/// <summary>
		/// If the cell is included in the open list
		/// </summary>
		public bool open;
	
		public int CompareTo(Cell other) {
			return cost.CompareTo(other.cost);
		}
	}
	
	protected Cell[] map;
	protected int width;
	protected int height;
	
	/// <summary>
	/// We keep this here to avoid constant resize of this list.
	/// </summary>
	protected readonly MinHeap<Cell> openList = new MinHeap<Cell>(30);
	protected List<int> cachedCellIndices = new List<int>();

	public AStar() {
		
	}
	
	public void SetMapDimensions(int w, int h) {
		// Non-positive sizes are ignored, and the previous map is kept.
		if(w <= 0 || h <= 0) return;
		this.width = w;
		this.height = h;
		
		map = new Cell[width * height];
		for(int i = 0; i < map.Length; i++) {
			map[i].self = i;
		}
	}
	
	/// <summary>
	/// return List of ints. Each path "node" is represented by two ints, representing
	/// x and y in walk coordinates.
	/// </summary>
	public List<int> GetPathFromTo(int fromX, int fromY, int toX, int toY, CostFunction heuristics = null) {
		if(map == null) return null;
		List<int> path = new List<int>();
		
		CostFunction heuristic = heuristics ?? BasicCostFunction;
		
		int goalIndex;
		int startInd;
		// Both points must lie inside the grid, because these indices are not range checked.
		CoordinatesToIndex(fromX, fromY, out startInd);
		CoordinatesToIndex(toX, toY, out goalIndex);
				
		InitializeMapForSearch();
		
		// The start cell's own weight counts toward every path cost.
		map[startInd].cost = map[startInd].weight;
		openList.Push(map[startInd]);
		
		bool foundPath = false;
		while(!foundPath && openList.Count() > 0) {
			Cell c = openList.Pop();
			// The heap holds copies and entries are never removed, so skip copies for cells
			// already closed or later pushed with a lower cost.
			if(!map[c.self].open || c.cost > map[c.self].cost) continue;
			if(c.self == goalIndex) {
				foundPath = true;
			} else {
				// The popped cell is a copy, so it is written back to mark it closed.
				c.open = false;
				map[c.self] = c;
			
				int x, y;
				IndexToCoordinates(c.self, out x, out y);
				AddEligibleNeighboursToOpenList(x, y, heuristic);
			}
		}
		
		if(foundPath) {
			//follow parent path from goal to start, and write it reversed.
			int ind = goalIndex;
			// A parent of -1 means the chain broke before reaching the start.
			while(ind != startInd && ind != -1) {
				cachedCellIndices.Add(ind);
				ind = map[ind].parent;
			}
			cachedCellIndices.Add(startInd);
			//if we didn't reach the start, we didn't found actual path (partial result.), so cancel;
			if(ind == -1) {
				cachedCellIndices.Clear();
			}
		}
		
		//Write the path in inverted order (since we traced it backwards from goal to start).
		for(int i = cachedCellIndices.Count - 1; i >= 0; i--) {
			int x, y;
			int index = cachedCellIndices[i];
			IndexToCoordinates(index, out x, out y);
			//write to path
			path.Add(x);
			path.Add(y);
		}
		
		//Clear lists for usage later
		cachedCellIndices.Clear();
		openList.Clear();

		return path;
	}
	
	/*
	 * We keep the weights of the walk grid inside this object. 
	 * This is because the search algorithm (or the cost function)
	 * needs those values at runtime. This saves time vs extracting this
	 * from the tilemap at run-time, when A* is running.
	 */
	public void SetWeight(int x, int y, float weight) {
		if(x < 0 || x >= width) return;
		if(y < 0 || y >= height) return;
		
		map[y * width + x].weight = weight;
	}
	
	public float GetWeight(int x, int y) {
		if(x < 0 || x >= width) return 0f;
		if(y < 0 || y >= height) return 0f;
		
		return map[y * width  + x].weight;
	}
	
	protected void AddEligibleNeighboursToOpenList(int cx, int cy, CostFunction heuristic) {
		int index;
		CoordinatesToIndex(cx, cy, out index);
		Cell current = map[index];
		
		// All eight surrounding cells are visited, including diagonals.
		for(int i = cy - 1; i <= cy + 1; i++) {
			if(i < 0 || i >= height) continue;
			for(int j = cx - 1; j <= cx + 1; j++) {
				if(j < 0 || j >= width) continue;
				if(cx == j && cy == i) continue;
				//get neighbour from map
				int neighInd;
				CoordinatesToIndex(j, i, out neighInd);
				Cell neighbour = map[neighInd];
				
				// Open cells are pushed again whenever their cost improves, which leaves stale
				// duplicates behind in the heap.
				if(!neighbour.open) continue;
				
				//now that we know the cell is in the openList
				//we check if we can optimize it's trajectory
				float cost = heuristic(cx, cy, j, i, current.cost, neighbour.weight);
				if(cost < neighbour.cost) {
					neighbour.cost = cost;
					neighbour.parent = index;
					map[neighInd] = neighbour;
					openList.Push(neighbour);
				} 
			}
		}
	}

	protected void InitializeMapForSearch() {
		for(int i = 0; i < map.Length; i++) {
			map[i].cost = float.MaxValue;
			map[i].open = true;
			map[i].parent = -1;
		}
	}

	/// <summary>
	/// unrolled, get x and y from a one-dimensional array of size width * height
	/// </summary>
	protected void IndexToCoordinates(int index, out int x, out int y) {
		// With width 10, index 23 gives x 3 and y 2.
		x = index % width ;
		y = index / width;
	}
	
	protected void CoordinatesToIndex(int x, int y, out int index) {
		index = y * width + x;
	}
		
	/// <summary>
	/// Basic cost function is based on a manhattan distance.
	/// </summary>
	protected float BasicCostFunction(int fromX, int fromY, int toX, int toY, float g, float weight) {
		int dxdy = Math.Abs(fromX - toX) + Math.Abs(fromY - toY);
		return 1f * dxdy + weight + g;
	}
}
