// Stand-in for the runtime decal system (a renderer): a Decal holds its sprite, and
// RuntimeDecalMaker "builds" it by recording the sprite its mesh would show.
using UnityEngine;

public class Decal : MonoBehaviour
{
	public Sprite sprite;

	/// <summary>The sprite the decal's mesh was last built with.</summary>
	public Sprite builtSprite { get; internal set; }

	public Bounds GetBounds()
	{
		return new Bounds(transform.position, transform.lossyScale);
	}
}

public class RuntimeDecalMaker
{
	private static RuntimeDecalMaker instance;

	public static RuntimeDecalMaker Instance
	{
		get { return instance ?? (instance = new RuntimeDecalMaker()); }
	}

	public void BuildDecal(Decal decal)
	{
		decal.builtSprite = decal.sprite;
	}
}
