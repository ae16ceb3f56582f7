namespace Renvolin.DataProcessing
{
    /// <summary>
    /// Assembly comparison helpers that SolidworksManager imports statically; it uses none of them yet.
    /// </summary>
    public static class ASMDiff
    {
    }
}
