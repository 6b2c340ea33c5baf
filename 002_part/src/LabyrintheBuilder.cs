/*
 * Builds the maze in Awake from a level image read as TileNumber × TileNumber cells. Pixel colours
 * decide where walls, the player, zombie spawners, teleporters with their gates and collectibles
 * go. The same loop fills the static Array grid that Kata_Zombie searches. Static TileNumber and
 * m_WallSize also fix the world-to-grid mapping that Kata_Zombie uses. After the loop each
 * teleport is linked to the gate with the same blue value, and the collectible count is copied
 * into Kata_Game.totalPickable.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabyrintheBuilder : MonoBehaviour
{
	public enum MapDefinition{
		EMPTY,
		WALL
	}
	public Kata_Map m_Map;
	public GameObject m_Uchan;
	public Texture2D m_LevelMap;
	public GameObject m_WallModel;
	public GameObject m_TeleportModel;
	public GameObject m_ZombieSpawner;
	public GameObject[] m_PickableModel;
	/// <summary>
	/// Each cell is also TileNumber pixels wide in the level image, because sampling steps by j *
	/// TileNumber.
	/// </summary>
	public static int TileNumber = 21;
	private Color32 m_ColorWall = new Color32(255,255,255,255);
	private Color32 m_ColorPlayerStart = new Color32(0,255,0,255);
	private Color32 m_ColorZombieSpawner = new Color32(255,0,255,255);
	/// <summary>
	/// Same colour as m_ColorWall, but it is compared with a sample taken deeper inside the cell.
	/// </summary>
	private Color32 m_ColorPickable = new Color32(255,255,255,255);
	private Dictionary<byte,GameObject> m_Teleport = new Dictionary<byte, GameObject>();
	private Dictionary<byte,GameObject> m_TeleportGate = new Dictionary<byte, GameObject>();
	public static Vector3 m_WallSize;
	
	public static int[][] Array;
	void Awake()
	{
		Array = new int[TileNumber][];

        
		// Every tile is one wall model in size, so all spacing comes from that model's collider
		// bounds.
		m_WallSize = m_WallModel.collider.bounds.size;
		// Cell (0,0) is the positive corner; each column j or row i moves one wall size toward
		// negative x or z. Example: TileNumber 21 and a wall 10 wide put column 0 at x 105 and
		// column 20 at x -95.
		Vector3 VectorBegin = new Vector3((TileNumber / 2.0f) * m_WallSize.x, 47.23093f, (TileNumber / 2.0f) * m_WallSize.z);
		Vector3 VectorMap = Vector3.zero;
		Kata_Game.PickableToCollect = 0;
		for(int i = 0; i < TileNumber; ++i)
		{
			Array[i] = new int[TileNumber];
			for(int j = 0;j < Array[i].Length;++j)
			{
				VectorMap.x = VectorBegin.x - j * m_WallSize.x;
				VectorMap.y = VectorBegin.y;
				VectorMap.z = VectorBegin.z - i * m_WallSize.z;
				// The tile type is read 5 pixels into the cell and a collectible marker 11 pixels
				// in. With 21-pixel cells, cell row 1, column 2 has its tile read at (47, 26).
				Color32 ColorTile = m_LevelMap.GetPixel(j * TileNumber + 5, i * TileNumber + 5);
				Color32 ColorCollectible = m_LevelMap.GetPixel(j * TileNumber + 11, i * TileNumber + 11);
				// Only walls and teleports become WALL; start, spawner, gate and collectible cells
				// stay walkable for zombies.
				Array[i][j] = (int)MapDefinition.EMPTY;
				// Pure white matches here before the r = g = 255 teleport test, so a teleport
				// needs a blue value below 255.
				if(ColorTile.Equals(m_ColorWall))
				{
					Instantiate(m_WallModel, VectorMap, Quaternion.identity);
					Array[i][j] = (int)MapDefinition.WALL;
				}
				else if(ColorTile.Equals(m_ColorPlayerStart))
				{
					Vector3 VectorPlayer = Vector3.zero;
					VectorPlayer.x = VectorBegin.x - m_WallSize.x * j;
					VectorPlayer.y = 51.17941f;
					VectorPlayer.z = VectorBegin.z - m_WallSize.z * i;
					// The player is an existing object that is moved, not copied; if several cells
					// match, the last one wins.
					m_Map.AddMapEntity(m_Uchan, Kata_Map.Map_Entity.Player);
					m_Uchan.transform.position = VectorPlayer;
				}
				else if(ColorTile.Equals(m_ColorZombieSpawner))
				{
					VectorMap.y = 61.47504f;
					GameObject Spawner = (GameObject)Instantiate(m_ZombieSpawner, VectorMap, Quaternion.identity);
					Spawner.GetComponent<Kata_ZombieSpawner>().SetMap(m_Map);
					m_Map.AddMapEntity(Spawner, Kata_Map.Map_Entity.Spawner);
				}
				else if(ColorTile.r == 255 && ColorTile.g == 255)
				{
					// The blue channel names the teleport pair; Dictionary.Add throws if two
					// teleports share a blue value.
					m_Teleport.Add(ColorTile.b,(GameObject)Instantiate(m_WallModel, VectorMap, Quaternion.identity));
					m_Teleport[ColorTile.b].AddComponent<Kata_Teleport>();
					m_Teleport[ColorTile.b].collider.isTrigger = true;
					Array[i][j] = (int)MapDefinition.WALL;
				}
				else if(ColorTile.r == 50 && ColorTile.g == 50)
				{
					// The gate is an invisible, non-colliding wall copy that only marks a
					// position; the visible teleport model is placed above it.
					m_TeleportGate.Add(ColorTile.b,(GameObject)Instantiate(m_WallModel, VectorMap, Quaternion.identity));
					m_TeleportGate[ColorTile.b].collider.enabled = false;
					m_TeleportGate[ColorTile.b].renderer.enabled = false;
					VectorMap.y = 79.78839f;
					Instantiate(m_TeleportModel, VectorMap, Quaternion.identity);
				}
				else if(ColorCollectible.Equals(m_ColorPickable))
				{
					GameObject pickable = (GameObject)Instantiate(m_PickableModel[0],VectorMap,Quaternion.Euler(new Vector3(0.0f, Random.Range(0.0f,360.0f),0.0f)));
					Vector3 pos = pickable.transform.localPosition;
					// Moves the collectible 2.5 units along x and z with random signs, to one of
					// four spots around the cell centre.
					pos.x += 2.5f* (Random.Range(0,2) == 0 ? -1 : 1);
					pos.z += 2.5f* (Random.Range(0,2) == 0 ? -1 : 1);
					pickable.transform.localPosition = pos;
					m_Map.AddMapEntity(pickable, Kata_Map.Map_Entity.Collectible);
					Kata_Game.PickableToCollect++;
				}
			}
		}
		// Every teleport needs a gate with the same blue value, or the lookup throws
		// KeyNotFoundException.
		foreach(byte b in m_Teleport.Keys)
		{	
			Kata_Teleport teleport = m_Teleport[b].GetComponent<Kata_Teleport>();
			teleport.m_Gate = m_TeleportGate[b];
		}

		Kata_Game.totalPickable = Kata_Game.PickableToCollect;
	}
}
