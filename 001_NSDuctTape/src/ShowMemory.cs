/*
 * Each frame writes Mono used/heap and total allocated/reserved memory to the attached GUIText, in
 * kilobytes with usage percentages.
 */
using UnityEngine;

public class ShowMemory : MonoBehaviour {
	void Update()
	{
		uint mono_used = Profiler.GetMonoUsedSize();
		uint mono_heap = Profiler.GetMonoHeapSize();
		uint total_allocated = Profiler.GetTotalAllocatedMemory();
		uint total_reserved = Profiler.GetTotalReservedMemory();
		
		// Integer division truncates kilobytes; for example, 3,000 bytes shows as 2 kb.
		string mem = string.Format("mono:{0}/{1} kb({2:f1}%)\n"
		                           +"total:{3}/{4} kb({5:f1}%)\n"
		                           , mono_used/1024, mono_heap/1024, 100.0*mono_used/mono_heap
		                           , total_allocated/1024, total_reserved/1024, 100.0*total_allocated/total_reserved);
		guiText.text = mem;
	}
}
