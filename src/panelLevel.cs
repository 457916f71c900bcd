namespace ixreVel
{
    /// <summary>
    /// UI 层级：Window 在 Normal 之上
    /// </summary>
    public enum panelLevel
    {
        Normal,
        Window,
    }
}
