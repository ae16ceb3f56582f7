namespace Renvolin.Utilities
{
    /// <summary>
    /// Geometry helpers that SolidworksManager imports statically; it uses none of them yet.
    /// </summary>
    public static class Geom
    {
    }
}
