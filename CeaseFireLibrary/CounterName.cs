namespace CeaseFireLibrary
{
    /// <summary>The named counters that number workstations, purchase indents and voice-of-customer cases.</summary>
    public enum CounterName
    {
        FMS,
        PINUMBER,
        VOCNo
    }
}
