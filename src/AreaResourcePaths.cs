/*
 * Holds the resource paths of the road tiles for four areas, 16 per array. AreaResourceManager
 * copies each array into AssetData entries in the same order. A tile's index here is therefore the
 * pos that GetAreaItem takes, and inserting or reordering entries shifts every later index.
 */
using UnityEngine;

/// <summary>
/// The arrays are static, so they are shared and can be read without any instance of this
/// component.
/// </summary>
public class AreaResourcePaths : MonoBehaviour 
{
	//this is the location of the tiles within our path
	//array that holds area tiles as this will let me locate them within the database
	public static string[] GrassArea = { 
	"Environment/Grass/Tile Grass Beach Prefab", 
	"Environment/Grass/Tile Grass Beach2Flat Prefab", 
	"Environment/Grass/Tile Grass Beach2Hills Prefab",
	"Environment/Grass/Tile Grass Beach2Seas Prefab",
	"Environment/Grass/Tile Grass Flat Prefab",
	"Environment/Grass/Tile Grass Flat2Hills Prefab",
	"Environment/Grass/Tile Grass Flat2Sea Prefab",
	"Environment/Grass/Tile Grass Hill2Flat Prefab",
	"Environment/Grass/Tile Grass Hills Prefab",
	"Environment/Grass/Tile Grass Hills2Beach",
	"Environment/Grass/Tile Grass Hills2Tunnel Prefab",
	"Environment/Grass/Tile Grass Sea Prefab",
	"Environment/Grass/Tile Grass Sea2Beachs Prefab",
	"Environment/Grass/Tile Grass Sea2Flat Prefab",
	"Environment/Grass/Tile Grass Tunnel Prefab",
	"Environment/Grass/Tile Grass Tunnel2Hills Prefab"
	};
	/// <summary>
	/// Entries are copied verbatim into AssetData paths, so each string must match its asset name
	/// exactly, including the differing endings seen here. For example, CityArea index 3 is the
	/// Centre tile, so GetAreaItem(City, 3) returns it once the area is loaded.
	/// </summary>
	public static string[] CityArea = { 
	"Environment/City/Tile City Bridge End Prefab", 
	"Environment/City/Tile City Bridge Prefab",
	"Environment/City/Tile City Bridge Start Prefab",
	"Environment/City/Tile City Centre Prefab",
	"Environment/City/Tile City Flyover Prefab",
	"Environment/City/Tile City GreenArea Exit New",
	"Environment/City/Tile City GreenArea Prefab",
	"Environment/City/Tile City Highrise Prefab",
	"Environment/City/Tile City Lowrise Prefab",
	"Environment/City/Tile City Park End Prefab",
	"Environment/City/Tile City Park Prefab",	
	"Environment/City/Tile City Park Start Prefab",
	"Environment/City/Tile City RailXing Prefab",
	"Environment/City/Tile City Tunnel End Prefab",
	"Environment/City/Tile City Tunnel Prefab",
	"Environment/City/Tile City Tunnel Start Prefab"	
	};
	/// <summary>
	/// The Desert area type maps to this array in AreaResourceManager, and its paths point into the
	/// Environment/Sand folder.
	/// </summary>
	public static string[] DesertArea = { 
	"Environment/Sand/Tile Sand Bridge Prefab", 
	"Environment/Sand/Tile Sand Bridge2Flat Prefab",
	"Environment/Sand/Tile Sand Cactus Prefabs",
	"Environment/Sand/Tile Sand Cactus2Flat Prefab",
	"Environment/Sand/Tile Sand Cactus2Rocky Prefab",
	"Environment/Sand/Tile Sand Flat Prefab",
	"Environment/Sand/Tile Sand Flat2Bridge Prefab",
	"Environment/Sand/Tile Sand Flat2Cactus Prefabs",
	"Environment/Sand/Tile Sand Flat2Rocky Prefab",
	"Environment/Sand/Tile Sand Rocky Prefab",
	"Environment/Sand/Tile Sand Rocky2Cactus Prefab",
	"Environment/Sand/Tile Sand Rocky2Flat Prefab",
	"Environment/Sand/Tile Sand Rocky2Tunnel Prefab",	
	"Environment/Sand/Tile Sand Tunnel Prefab",
	"Environment/Sand/Tile Sand Tunnel2Cactus",	
	"Environment/Sand/Tile Sand Tunnel2Rocky Prefab"
	};
	
	/// <summary>
	/// The fields are public and mutable, but AreaResourceManager reads them only in Awake, so
	/// later changes do not reach lists it has already built.
	/// </summary>
	public static string[] SnowArea = {
	"Environment/Snow/Tile Snow Bridge Prefab", 
	"Environment/Snow/Tile Snow Bridge2Flat Prefab",
	"Environment/Snow/Tile Snow Drift Prefab",
	"Environment/Snow/Tile Snow Drift2Flat Prefab",
	"Environment/Snow/Tile Snow Drift2Hillside Prefab",
	"Environment/Snow/Tile Snow Flat Prefab",
	"Environment/Snow/Tile Snow Flat2Bridge Prefabs",
	"Environment/Snow/Tile Snow Flat2Drifts Prefab",
	"Environment/Snow/Tile Snow Flat2Hillside Prefab",
	"Environment/Snow/Tile Snow Hillside Prefab",
	"Environment/Snow/Tile Snow Hillside2Bridge Prefab",
	"Environment/Snow/Tile Snow Hillside2Drift Prefab",
	"Environment/Snow/Tile Snow Hillside2Flat",	
	"Environment/Snow/Tile Snow Hillside2Tunnel Prefab",
	"Environment/Snow/Tile Snow Tunnel Prefab",	
	"Environment/Snow/Tile Snow Tunnel2Hillside Prefab"
	};
}
