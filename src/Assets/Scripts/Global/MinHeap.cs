using UnityEngine;
using System.Collections.Generic;

public class MinHeap<T> where T : System.IComparable<T> {
	private readonly List<T> data;
	public MinHeap(int initialDataSize = 30) {
		data = new List<T>(initialDataSize);
	}
	
	public void Push(T obj) {
		data.Add(obj);
		BubbleUp(data.Count - 1);
	}
	
	public T Peek() {
		return data[0];
	}
	
	public T Pop() {
		T v = data[0];
		if(data.Count > 1) {
			Swap(0, data.Count - 1);
		}
		data.RemoveAt(data.Count - 1);
		BubbleDown(0);
		return v;
	}
	
	public void Clear() {
		data.Clear();
	}
	
	public int Count() {
		return data.Count;
	}
	
	protected void BubbleUp(int index) {
		if(index == 0) return;
		int parentIndex = GetParentIndex(index);	
		
		while(IsFirstBetter(index, parentIndex)) {
			Swap(index, parentIndex);
			
			//update current and parent indices
			index = parentIndex;
			parentIndex = GetParentIndex(index);
			if(index == 0) return; //break when we reach top of list.
		}
	}
	
	protected void BubbleDown(int index) {
		//use this to check attempts to go to a leaf that doesnt exist yet.
		int dataCount = data.Count - 1;
		
		while(true) {
			int leftLeafIndex = GetLeftLeaf(index);
			int rightLeafIndex = GetRightLeaf(index);
			
			if(leftLeafIndex > dataCount) return; //something went wrong..
			
			//keep track of the best leaf to compare current parent with. default is left.
			int bestLeaf = leftLeafIndex;
			//the right leaf might not exist in this case.
			if(rightLeafIndex <= dataCount && IsFirstBetter(rightLeafIndex, leftLeafIndex)) {
				bestLeaf = rightLeafIndex;
			} 
			
			if(!IsFirstBetter(bestLeaf, index)) {
				return;
			}
			Swap(bestLeaf, index);
			index = bestLeaf;
		}
		
	}
	
	/*
		INDEX HELPERS
	*/
	protected int GetParentIndex(int index) {
		//In this heap, it looks like this
		//             0
		//      1             2 
		//   3    4       5      6 
		//  7 8  9 10  11 12  13 14
		//
		//Remember that a / b truncates values ie 3/ 2 == 1
		//the partents of the i'th index is (i-1)/2, there should be
		//no concerns about truncation bugs since half of an odd number 
		//always lies below the exact half point.
		//
		//Parent of 1 == 0
		//Parent of 9 == 4
		
		if(index == 0) return 0;
		return (index -1) / 2;
	}
	
	protected int GetLeftLeaf(int index) {
		//the left leaf of the i'th index is simply 2i + 1
		return index * 2 + 1;
	}
	
	protected int GetRightLeaf(int index) {
		//the right leaf of the i'th index is simply 2i + 2
		return index * 2 + 2;
	}
	
	/*
		ACTUAL HEAP LOGIC/IMPLEMENTATION
	*/
	protected bool IsFirstBetter(int a, int b) {
		//we did a min heap in this case. The implementation is hidden behind the generic type.
		return data[a].CompareTo(data[b]) < 0;
	}

	protected void Swap(int ind1, int ind2) {
		T tmp = data[ind1];
		data[ind1] = data[ind2];
		data[ind2] = tmp;
	}
}
