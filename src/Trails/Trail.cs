/*
 * Builds a ribbon mesh that follows a parent Transform. While the trail grows, Update appends a
 * quad every maxRough+1 calls. Each quad reaches from the previous recorded position to the
 * parent's current position and is width wide along parent.right. Update then rebuilds the mesh
 * from the linked lists. Growth stops once Finish is called or the vertex count passes
 * MaxTrailLength. After that, stored colour alphas keep fading each Update, and once none has
 * alpha left the GameObject is destroyed and Dead reads true. The owner must call Update every
 * frame and can drop the trail once Dead is true.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Trails
{

public class Trail
{

	//data
	
	private Vector3 prevPos = new Vector3();
	private LinkedList<Vector3> verts = new LinkedList<Vector3>();
	private LinkedList<Vector2> uvs = new LinkedList<Vector2>();
	private LinkedList<int> tris = new LinkedList<int>();
	private LinkedList<Color> cols = new LinkedList<Color>();
	private float width, decay;
	private Material m;
	private int rough, maxRough;
	private bool softSource;
	private Transform par;
	
	//object
	
	private GameObject trail;
	private MeshFilter filter;
	private MeshRenderer render;
	private Mesh mesh;
	private bool finished = false, dead = false;
	public float MaxTrailLength = 50f;
	
	//constructor
	
	public Trail(Transform parent, Material material, float decayTime,
		int roughness, bool softSourceEdges, float wid = 0.1f, float length = 50, float xOffset = 0.0f)
	{
		MaxTrailLength = length;
		softSource = softSourceEdges;
		maxRough = roughness;
		rough = 0;
		
		decay = decayTime;
		par = parent;
		width = wid;
		m = material;
		trail = new GameObject("Trail");
		filter = trail.AddComponent(typeof(MeshFilter)) as MeshFilter;
		render = trail.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		mesh = new Mesh();
		render.material = m;
		filter.mesh = mesh;
		// The trail object has no parent and its vertices are world positions taken from par, so
		// this offset shifts the whole ribbon along world x.
		trail.transform.localPosition = new Vector3(xOffset, 0.0f, 0.0f);
	}
	
	public bool Dead
	{
		get {return dead;}
		// Any assignment, including false, marks the trail dead and destroys its GameObject.
		set
		{
			dead = true;
			GameObject.Destroy(trail);
		}
	}
	
	public void Finish()
	{
		finished = true;
	}
	
	public bool Finished
	{
		get {return finished;}
	}
	
	//main update
	
	public void Update()
	{
		// This compares the vertex count, not a distance. With length 50 the 13th quad brings it
		// to 52, and the next Update finishes the trail.
		if(verts.Count > MaxTrailLength && !finished)
		{
			finished = true;
			return;
		}
		

		if(!finished)
		{

			// rough counts down the skipped calls. With roughness 2, the first call adds a quad
			// and each later quad comes every third call.
			if(rough > 0)
				rough--;
			else
			{
				rough = maxRough;
				
				//create new verts
				
				bool changeSides = (verts.Count % 4 != 0);
				// The corners run previous-side A, previous-side B, current-side B, current-side
				// A. Indices count-4 to count-1 therefore go round the quad, and the triangles
				// (0,1,2) and (0,2,3) below cover it.
				verts.AddLast(prevPos + (changeSides ? -1 : 1) * par.right * width / 2);
				verts.AddLast(prevPos + (changeSides ? 1 : -1) * par.right * width / 2);
				verts.AddLast (par.position + (changeSides ? 1 : -1) * par.right * width / 2);
				verts.AddLast(par.position + (changeSides ? -1 : 1) * par.right * width / 2);
				prevPos = par.position;
				
				if(softSource)
				{
					if(cols.Count >= 4)
					{
						// Soft source edges: the previous newest pair turns white and the new pair
						// is clear, so only the leading edge stays transparent.
						cols.Last.Value = Color.white;
						cols.Last.Previous.Value = Color.white;
					}
					cols.AddLast(Color.clear);
					cols.AddLast(Color.clear);
				}
				else
				{
					// Hard edges: only the very first pair is clear, and every later pair is
					// white.
					if(cols.Count >= 2)
					{
						cols.AddLast(Color.white);
						cols.AddLast(Color.white);
					}
					else
					{
						cols.AddLast(Color.clear);
						cols.AddLast(Color.clear);
					}
				}
				
				//counter-clockwise by default - can always change it with a bool if need be
				if(!changeSides)
				{
					uvs.AddLast(new Vector2(1,0));
					uvs.AddLast(new Vector2(0,0));
					uvs.AddLast(new Vector2(0,1));		
					uvs.AddLast(new Vector2(1,1));
				}
				else
				{
					uvs.AddLast(new Vector2(0,1));
					uvs.AddLast(new Vector2(1,1));
					uvs.AddLast(new Vector2(1,0));
					uvs.AddLast(new Vector2(0,0));
				}
				
				//lets generate some triangles...
							
				if(verts.Count < 4)
					return;
				
				//creates 2 faces from 4 verts - i.e. uses 6 tris - one for each triangle in the rectangle face
				
				int count = verts.Count;
				
				// Indices refer to positions in the whole vertex list, so they stay valid because
				// vertices are only ever appended.
				tris.AddLast(count-4);//counter-clockwise creation
				tris.AddLast(count-3);
				tris.AddLast(count-2);
				tris.AddLast(count-4);
				tris.AddLast(count-2);
				tris.AddLast(count-1);
				
				// The arrays are rebuilt in full for each new quad, so this work grows with the
				// trail's length.
				Vector3[] newVerts = new Vector3[count];
				Vector2[] newUVs = new Vector2[count];
				int[] newTris = new int[tris.Count];
				
				verts.CopyTo(newVerts, 0);
				uvs.CopyTo(newUVs, 0);
				tris.CopyTo(newTris, 0);
				
				mesh.vertices = newVerts;
				mesh.triangles = newTris;
				mesh.uv = newUVs;
								
				mesh.RecalculateBounds();
				
			}
			
		}
		
		int colCount = cols.Count;
		if(colCount == 0)
			return;

		// anyAlphaLeft records whether any colour still had alpha. Alpha drops by deltaTime/decay
		// and is clamped at zero, so a fully opaque colour fades out in decay seconds.
		bool anyAlphaLeft = false;
		LinkedListNode<Color> node = cols.First;
		do
		{
			if(node.Value.a > 0)
			{
				Color col = node.Value;
				anyAlphaLeft = true;
				col.a -= Mathf.Min(Time.deltaTime / decay, col.a);
				node.Value = col;
			}
			node = node.Next;
		}while(node != null);

		// anyAlphaLeft was set before this frame's decrement, so a finished trail is destroyed on
		// the Update after its last alpha reaches zero.
		if(!anyAlphaLeft && finished)
			Dead = true;
		else if(colCount == mesh.vertices.Length)
		{
			Color[] newCols = new Color[colCount];
			cols.CopyTo(newCols, 0);
			mesh.colors = newCols;
		}
	}
}
} //namespace
