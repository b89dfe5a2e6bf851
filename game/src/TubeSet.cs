/*
 * Serializable tube set: unlock loop plus segments, empty by default.
 */
using System;
[Serializable]
public class TubeSet
{
	public string name;
	public int introduceAtLoop;
	public TubeSegment[] tubeSegments;
    
	
	public TubeSet ()
	{
		tubeSegments = new TubeSegment[0];
	}
}	
