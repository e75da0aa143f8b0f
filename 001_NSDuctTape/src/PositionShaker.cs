/*
 * Shakes this object along x or y for duration seconds. The offset is a square wave at hertz whose
 * size falls linearly to zero. Each reactor moves by the same offset, or by its negative unless
 * reactPositive is set. Play saves rest positions, Update applies the offsets, and Finish restores
 * the positions and disables the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class PositionShaker : MonoBehaviour
{
	public	bool			reactPositive;
	public	bool			isHorizontal	= true;
	public	float		amplitude	= 40;
	public	float		duration	= 1;
	public	int			hertz		= 10;
	public	bool			playOnStart	= true;
	public	List<Transform>	reactors		= new List<Transform>();
	private	float			passSeconds;

	private Vector3[] stayPositions;

	public void Play()
	{
		// Restarting mid-shake restores positions first, so the new rest positions are not taken
		// from a shaken pose.
		if(enabled && stayPositions!=null)	Finish();
		enabled = true;
		stayPositions = new Vector3[reactors.Count+1];
		for(int i=0; i<reactors.Count; ++i)	stayPositions[i] = reactors[i].localPosition;
		// The last slot holds this object's own position, after the reactors.
		stayPositions[reactors.Count] = transform.localPosition;
		passSeconds = 0;
	}


	// Use this for initialization
	void Start ()
	{
		enabled = false;
		if(playOnStart)	Play();
	}

	// Update is called once per frame
	void Update ()
	{
		if(!enabled)	return;

		passSeconds += Time.deltaTime;

		if(duration <= passSeconds)
		{
			Finish();
			return;
		}

		float rate = passSeconds / duration;
		float present = amplitude * (1 - rate);

		// At hertz 10 the period is 0.1 s and the sign flips halfway through each period. With
		// amplitude 40 and duration 1, the offset at 0.25 s has size 30.
		float sigPeriod = 1.0f / hertz;
		float nowPeriod = passSeconds % sigPeriod;
		bool revHalf = sigPeriod / 2 <= nowPeriod;

		Vector3 offset = new Vector3();
		if(isHorizontal)	offset.x = (revHalf ? -1 : 1) * present;
		else				offset.y = (revHalf ? -1 : 1) * present;

		for(int i=0; i<reactors.Count; ++i)	reactors[i].localPosition = stayPositions[i] + ((reactPositive ? 1 : -1) * offset);
		transform.localPosition = stayPositions[reactors.Count] + offset;

	}

	void Finish()
	{
		for(int i=0; i<reactors.Count; ++i)	reactors[i].localPosition = stayPositions[i];
		transform.localPosition = stayPositions[reactors.Count];
		enabled = false;
	}
}
