/*
 * Keeps a list of Trail strips that grows as strips start and shrinks as they die. NewTrail
 * finishes the strip being drawn and starts another, and EndTrail finishes it. Update advances
 * every strip each frame and drops those that report Dead.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Trails
{
/// <summary>
/// Skid-mark emitter: starts Trail strips behind its transform, updates them every frame and drops
/// the dead ones.
/// </summary>
public class TrailEmitter : MonoBehaviour
{
	public Material TrailMaterial;
	public float LifeTime = 1f;
	public int Roughness = 0;
	public bool SoftSourceEdges = false;
	public float Width = 0.1f;

	private List<Trail> trails = new List<Trail>();
	private Trail currentTrail;

	public void NewTrail(float length, float xOffset)
	{
		// A finished strip stays in trails, and keeps being updated, until it reports Dead.
		EndTrail();
		currentTrail = new Trail(transform, TrailMaterial, LifeTime, Roughness, SoftSourceEdges, Width, length, xOffset);
		trails.Add(currentTrail);
	}

	public bool IsEmitting()
	{
		return currentTrail != null && !currentTrail.Finished;
	}

	public void EndTrail()
	{
		if (currentTrail != null)
		{
			currentTrail.Finish();
			currentTrail = null;
		}
	}

	void Update()
	{
		// Walks backwards so that RemoveAt does not shift the strips still to be visited.
		for (int i = trails.Count - 1; i >= 0; i--)
		{
			trails[i].Update();
			if (trails[i].Dead)
			{
				trails.RemoveAt(i);
			}
		}
	}
}
}
