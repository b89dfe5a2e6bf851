/*
 * Ring buffer of ints. Add overwrites the oldest slot once the buffer is full, and Contains checks
 * every slot.
 */
using UnityEngine;

public class FixedSizeIntQueue
{
	int[] array;
	int defaultVal;
	int nextInsertionIndex;
	
	public FixedSizeIntQueue(int size) : this(size, 0) { }
	public FixedSizeIntQueue(int size, int defaultValue)
	{
		// Slots hold 0, not defaultValue, until ResetArray is called.
		array = new int[size];
		this.defaultVal = defaultValue;
	}
	
	public void ResetArray() { this.ResetArray(defaultVal); }
	public void ResetArray(int resetValue)
	{
		for(int i = 0; i < array.Length; i++)
			array[i] = resetValue;
	}
	
	public bool Contains(int number)
	{
		foreach(int i in array) {
			if (number == i )
				return true;
		}
		return false;
	}
	
	public void Add(int number)
	{		
		array[nextInsertionIndex] = number;
		// Wraps to 0 after the last slot, so with size 3, adding 5, 6, 7 and 8 leaves 8, 6, 7.
		nextInsertionIndex = (nextInsertionIndex + 1) % array.Length;
	}
}
