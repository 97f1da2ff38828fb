using System;

/// <summary>
/// Saved tip state (tip.dat): true while the first play tips are still to be shown.
/// </summary>
[Serializable]
public class TipData {
    public bool showTip;
}
