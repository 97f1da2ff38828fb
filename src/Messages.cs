/// <summary>
/// Shared pieces of the texts.
/// </summary>
public static class Messages {
    // Line break that texts are joined with
    public const string nL = "\n";
}
