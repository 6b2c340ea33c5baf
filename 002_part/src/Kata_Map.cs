/*
 * Builds a minimap from LabyrintheBuilder's tile grid under m_MapStart and keeps a marker for each
 * registered entity at its scaled world position. Each frame it hides the markers of absorbed
 * entities, turns the map with the character's heading, and updates the progress, hint and timer
 * texts. Once collection reaches 100 percent it reveals the exit and submits the elapsed time as a
 * score, just once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Kata_Map : MonoBehaviour {
    public enum Map_Entity {
        Zombie,
        Player,
        Collectible,
        Spawner
    }

    public Sprite m_WallSprite;
    public Sprite m_EmptySprite;

    public Sprite m_PlayerSprite;
    public Sprite m_ZombieSprite;
    public Sprite m_CollectibleSprite;
    public Sprite m_ExitSprite;

    public GameObject m_MapStart;

    /// <summary>
    /// Width of one map tile in world units, taken from the wall sprite's bounds.
    /// </summary>
    private float m_Size;
    /// <summary>
    /// These are parallel lists: m_entity[i] is tracked by marker m_entityMap[i].
    /// </summary>
    private List<GameObject> m_entityMap = new List<GameObject>();
    private List<GameObject> m_entity = new List<GameObject>();

    public TextMesh m_PercentageText;

    public TextMesh m_SmallRoll;
    public TextMesh m_BigRoll;
    public TextMesh m_Exit;

    public GameObject m_uChan;

    private int m_ExitIndex;
    public TextMesh m_TimeText;
    private bool m_bScoreSubmitted;

    private float m_Timer;

    private void Start () {
        // Doubling bounds.max.x gives the full width of a sprite centred on its pivot.
        m_Size = m_WallSprite.bounds.max.x * 2;

        // Top-left corner of the grid, half the tile count left and up from m_MapStart. For
        // example, 10 tiles of 0.32 shift it by 1.6 each way.
        var start = m_MapStart.transform.position + new Vector3(-m_Size * (LabyrintheBuilder.TileNumber / 2.0f), m_Size * (LabyrintheBuilder.TileNumber / 2.0f));

        for (var i = 0; i < LabyrintheBuilder.Array.Length; ++i) {
            for (var j = 0; j < LabyrintheBuilder.Array[i].Length; ++j) {
                // Columns run right and rows run down from that corner; only EMPTY and WALL cells
                // get a tile.
                var pos = start + new Vector3(j * m_Size, -i * m_Size);
                switch ((LabyrintheBuilder.MapDefinition)LabyrintheBuilder.Array[i][j]) {
                case LabyrintheBuilder.MapDefinition.EMPTY:
                   new GameObject("Map_Block_Empty") {transform = { position = pos, parent = m_MapStart.transform } }.AddComponent<SpriteRenderer>().sprite = m_EmptySprite;
                    break;
                case LabyrintheBuilder.MapDefinition.WALL:
                    new GameObject("Map_Block_Wall") {transform = { position = pos, parent = m_MapStart.transform } }.AddComponent<SpriteRenderer>().sprite = m_WallSprite;
                    break;
                }
            }
        }
    }

    private void Update () {
        for (var i = 0; i < m_entity.Count; i++) {
            // Entities turned into SimpleObject have been absorbed; their marker is hidden once,
            // and a hidden marker still follows its entity.
            if (m_entity[i].layer == Kata_Game.SimpleObjectLayerIndex && m_entityMap[i].activeInHierarchy) {
                m_entityMap[i].SetActive(false);
            }
            else {
                SetEntityMapPosition(i);
            }
        }

        //map rotation
        var ea = m_MapStart.transform.rotation.eulerAngles;
        // Copying the character's yaw into z spins the map with its heading.
        ea.z = m_uChan.transform.rotation.eulerAngles.y;
        m_MapStart.transform.rotation = Quaternion.Euler(ea);

        m_PercentageText.text = "Level : " + Kata_Game.PickablePercentage + "%";

        if (Kata_Game.ZombieLevel >= 1) {
            m_SmallRoll.renderer.enabled =true;
            if (Kata_Game.ZombieLevel >= 2) {
                m_BigRoll.renderer.enabled = true;
            }
        }

        if (Kata_Game.PickablePercentage >= 100) {
            m_Exit.renderer.enabled = true;
            m_entityMap[m_ExitIndex].renderer.enabled = true;

            if (!m_bScoreSubmitted) {
                // The score packs minutes and two-digit seconds into one integer. For example,
                // 125.7 seconds gives 2 and 5, the text 205, and a score of 205.
                var minutes = Mathf.FloorToInt(m_Timer / 60f);
                var seconds = Mathf.FloorToInt(m_Timer - minutes * 60);
                var format = string.Format("{0:0}{1:00}", minutes, seconds);

                int result = System.Convert.ToInt32(format);
                // The flag keeps the score to a single submission, even though this branch runs
                // every frame after 100 percent.
                m_bScoreSubmitted = true;
                KAPI.Instance.SubmitScore(result);
            }
        }

        if (!Kata_Game.GameOver) {
            // The timer stops once GameOver is set, by either a win or a death.
            m_Timer += Time.deltaTime;
            
            var minutes = Mathf.FloorToInt(m_Timer / 60f);
            var seconds = Mathf.FloorToInt(m_Timer - minutes * 60);     

            m_TimeText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        }

    }

    public void AddMapEntity (GameObject entity, Map_Entity entityType) {
        m_entity.Add(entity);

        switch (entityType) {
        case Map_Entity.Player:
            // Player and zombie markers start at the map origin and are placed on the next Update;
            // collectible and spawner markers are placed at once.
            var playerMarker = new GameObject("Map_Player");
            playerMarker.transform.position = m_MapStart.transform.position;
            playerMarker.transform.parent = m_MapStart.transform;

            var playerImage = playerMarker.AddComponent<SpriteRenderer>();
            playerImage.sprite = m_PlayerSprite;
            playerImage.sortingOrder = 1;
            m_entityMap.Add(playerMarker);
            break;

        case Map_Entity.Zombie:
            var zombieMarker = new GameObject("Map_Player");
            zombieMarker.transform.position = m_MapStart.transform.position;
            zombieMarker.transform.parent = m_MapStart.transform;

            var zombieImage = zombieMarker.AddComponent<SpriteRenderer>();
            zombieImage.sprite = m_ZombieSprite;
            zombieImage.sortingOrder = 1;
            m_entityMap.Add(zombieMarker);
            break;
        case Map_Entity.Collectible:
            var collectibleMarker = new GameObject("Map_Collectible");
            collectibleMarker.transform.position = m_MapStart.transform.position;
            collectibleMarker.transform.parent = m_MapStart.transform;

            var collectibleImage = collectibleMarker.AddComponent<SpriteRenderer>();
            collectibleImage.sprite = m_CollectibleSprite;
            collectibleImage.sortingOrder = 1;
            m_entityMap.Add(collectibleMarker);
            SetEntityMapPosition(m_entity.Count - 1);
            break;
        case Map_Entity.Spawner:
            var exitMarker = new GameObject("Map_Exit");
            exitMarker.transform.position = m_MapStart.transform.position;
            exitMarker.transform.parent = m_MapStart.transform;

            var exitImage = exitMarker.AddComponent<SpriteRenderer>();
            exitImage.sprite = m_ExitSprite;
            exitImage.sortingOrder = 1;
            // The exit marker stays hidden until Update reveals it at 100 percent; m_ExitIndex
            // remembers the last spawner registered.
            exitImage.enabled =false;
            m_entityMap.Add(exitMarker);
            SetEntityMapPosition(m_entity.Count - 1);
            m_ExitIndex = m_entity.Count - 1;
            break;
        }
    }

    /// <summary>
    /// Maps world x and z to local map x and y by the ratio of tile size to wall size, shifted one
    /// tile left. For example, x 20 with wall size 4 and tile 0.32 gives 1.6 minus 0.32, which is
    /// 1.28. Because the positions are local to m_MapStart, the markers rotate with the map.
    /// </summary>
    public void SetEntityMapPosition (int index) {
        var pos = Vector3.zero;
        pos.x -= m_Size;

        pos.x += m_entity[index].transform.position.x * m_Size / LabyrintheBuilder.m_WallSize.x;
        pos.y += m_entity[index].transform.position.z * m_Size / LabyrintheBuilder.m_WallSize.z;

        m_entityMap[index].transform.localPosition = pos;
    }
}
