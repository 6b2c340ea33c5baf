/*
 * Holds the game's shared static state: layer indices looked up by name, the GameOver flag, and
 * collection progress that sets the zombie difficulty. Awake resets the flag, the percentage and
 * the level on each load. Kata_Control decrements PickableToCollect, and the other scripts read
 * the results.
 */
using UnityEngine;

public class Kata_Game : MonoBehaviour {
    public static int StickyObjectLayerIndex = 0;

    public static int SimpleObjectLayerIndex;
    public static int KatamariLayerIndex;
    public static int ZombieBigLayerIndex;
    public static int ZombieMiddleLayerIndex;
    public static int ZombieSmallLayerIndex;
    public static int ZombieSpawnLayer;

    public static bool GameOver;

    public static int PickableToCollect;
    public static int totalPickable;

    public static int PickablePercentage;

    public static int ZombieLevel;

    private void Awake () {
        StickyObjectLayerIndex = LayerMask.NameToLayer("Pickable");
        SimpleObjectLayerIndex = LayerMask.NameToLayer("SimpleObject");
        KatamariLayerIndex = LayerMask.NameToLayer("Katamari");
        ZombieSmallLayerIndex = LayerMask.NameToLayer("ZombieSmall");
        ZombieMiddleLayerIndex = LayerMask.NameToLayer("ZombieMiddle");
        ZombieBigLayerIndex = LayerMask.NameToLayer("ZombieBig");
        ZombieSpawnLayer = LayerMask.NameToLayer("ZombieSpawner");
        GameOver = false;

        PickablePercentage = 0;
        ZombieLevel = 0;
    }

    private void Update () {
        // Progress is the collected share. For example, 40 in total with 10 left gives 75, which
        // passes both thresholds and sets ZombieLevel 2; the level is never lowered here.
        PickablePercentage = (int)(100 - PickableToCollect * 100f / totalPickable);

        if (PickablePercentage >= 30)
            ZombieLevel = 1;

        if (PickablePercentage >= 70)
            ZombieLevel = 2;
    }
}
