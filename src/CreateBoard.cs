using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out the round's tiles under the board, takes the taps and ends the round once no tile is
/// left to touch.
/// </summary>
public class CreateBoard : MonoBehaviour {
    public static CreateBoard instance;

    public GameObject tilePrefab;
    public GameEndManager gameEndManager;

    // Tiles the round may leave and still win (endless mode)
    public int preSelectedTiles;
    public int remainingTiles;

    List<Tile> tiles = new List<Tile>();
    bool isOver;

    void Awake() {
        instance = this;

        LevelData level;
        if (LevelCreator.instance.isInfinite) {
            // A new board every round; fewer tiles may be left as the levels go by
            System.Random random = new System.Random();
            int[] disabled = new int[random.Next(4)];
            for (int i = 0; i < disabled.Length; i++)
                disabled[i] = random.Next(25);
            level = new LevelData(5, disabled);
            preSelectedTiles = System.Math.Max(0, 6 - InfiniteLevelManager.Instance.currentILevel);
        } else {
            level = LevelSelector.Instance.GetLevel(LevelCreator.instance.currentLevel);
        }

        // One unit apart, row 0 on top
        for (int i = 0; i < level.sideLength * level.sideLength; i++) {
            if (System.Array.IndexOf(level.disabledSquares, i) >= 0)
                continue;
            GameObject tile = Instantiate(tilePrefab);
            tile.transform.parent = transform;
            tile.transform.localPosition = new Vector3(i % level.sideLength, -(i / level.sideLength), 0);
            tiles.Add(tile.GetComponent<Tile>());
        }
        remainingTiles = tiles.Count;
    }

    void Update() {
        // No taps while the game is paused or once the round is over
        if (isOver || Time.timeScale == 0 || !Input.GetMouseButtonDown(0))
            return;

        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        foreach (Tile tile in tiles) {
            if (tile.isTouchable && Vector3.Distance(tile.transform.position, point) < 0.5f) {
                Take(tile);
                return;
            }
        }
    }

    void Take(Tile tile) {
        tile.isSellected = true;
        tile.isDestroyed = true;
        remainingTiles--;
        if (LevelCreator.instance.isInfinite)
            ScoreManager.Instance.Score = ++InfiniteLevelManager.Instance.currentIScore;
        TileController.instance.moveToSellectedTile(tile.transform.position);

        // Only the standing tiles around the taken one stay touchable
        bool canMove = false;
        foreach (Tile other in tiles) {
            other.isTouchable = false;
            foreach (Transform check in TileController.instance.checkArr) {
                if (!other.isSellected && Vector3.Distance(other.transform.position, check.position) < 0.5f)
                    other.isTouchable = true;
            }
            canMove |= other.isTouchable;
        }
        if (canMove)
            return;

        // No move left: the tiles left fade and the round ends
        isOver = true;
        foreach (Tile other in tiles)
            other.isFade = !other.isSellected;
        if (LevelCreator.instance.isInfinite)
            gameEndManager.GameEndInfinite(remainingTiles, preSelectedTiles);
        else
            gameEndManager.GameEnd(remainingTiles);
    }
}
