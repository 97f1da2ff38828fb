using System;

/// <summary>
/// Saved progress (gameLevel.dat): the level reached and whether it is infinite.
/// </summary>
[Serializable]
public class GameData {
    public int level;
    public bool isInfinite;
}
