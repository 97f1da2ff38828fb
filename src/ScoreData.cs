using System;

/// <summary>
/// Best endless score and the level it was reached on (score.dat).
/// </summary>
[Serializable]
public class ScoreData {
    public int iMaxScore;
    public int iMaxLevel;
}
