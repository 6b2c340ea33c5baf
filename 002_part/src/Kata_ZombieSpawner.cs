/*
 * Spawns zombies of the current Kata_Game.ZombieLevel at this spawner's position every three
 * seconds, up to the cap that m_SpawnCap sets for that level. Each zombie is registered with the
 * Kata_Map given through SetMap, which must be called before the first spawn.
 */
using UnityEngine;

public class Kata_ZombieSpawner : MonoBehaviour {

	public enum ZombieType
	{
		ZOMBIE_SMALL,
		ZOMBIE_MIDDLE,
		ZOMBIE_BIG,
		ZOMBIE_GIANT,
	}
	public GameObject[] m_ZombiePrefab;
	/// <summary>
	/// Indexed by Kata_Game.ZombieLevel, the same value that is cast to ZombieType to pick a
	/// prefab.
	/// </summary>
	public int[] m_SpawnCap = new int[3];

	const float ZOMBIE_SPAWN_TIME = 3.0f;

	Kata_Map m_Map;
	float m_SpawnTime = 0.0f;
	int m_ZombieSpawned = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// m_SpawnTime starts at 0, so the first zombie appears on the first frame. The counter is
		// never reset, so the cap counts every zombie this spawner has made.
		if(m_SpawnTime <= 0.0f && m_ZombieSpawned < m_SpawnCap[Kata_Game.ZombieLevel])
		{
			m_SpawnTime = ZOMBIE_SPAWN_TIME;
			SpawnZombie(transform.position, (ZombieType)Kata_Game.ZombieLevel);
			m_ZombieSpawned += 1;
		}
		else
		{
			m_SpawnTime -= Time.deltaTime;
		}
	}
	public void SetMap(Kata_Map map)
	{
		m_Map = map;
	}

	public void SpawnZombie(Vector3 startPosition, ZombieType zombieType)
	{
		
		GameObject zombie = (GameObject)Instantiate(m_ZombiePrefab[(int)zombieType]);
		Vector3 pos;
		pos.x = startPosition.x;
		pos.y = 47.0f;
		pos.z = startPosition.z;
		zombie.transform.position = pos;
		m_Map.AddMapEntity(zombie, Kata_Map.Map_Entity.Zombie);
	}
}
