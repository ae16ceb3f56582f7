namespace Renvolin.STLAlgorithms
{
    /// <summary>
    /// Home of the STL algorithms that STL.cs imports statically; it uses none of them yet.
    /// </summary>
    public static class GwPoleAxisClusterAndCOMOperations
    {
    }
}
