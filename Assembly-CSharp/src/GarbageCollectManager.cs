/*
 * Forces System.GC.Collect on each frame whose count is a multiple of frameFreq, which must not be
 * zero.
 */
using UnityEngine;

public class GarbageCollectManager : MonoBehaviour {
	
	public int frameFreq=30;
	
	private void Update()
	{       
		if (Time.frameCount % frameFreq == 0 )
		{
			System.GC.Collect();
		}
	}
}
