namespace Renvolin.Data
{
    /// <summary>
    /// Base of the 3D models (STL): where a model sits, how it is turned and scaled, whether it is
    /// selected, and the bounds of its box, which the model sets from its own geometry.
    /// </summary>
    public abstract class ThreeDModel
    {
        public ModelVector Position = new ModelVector();
        public ModelVector Rotation = new ModelVector();
        public ModelVector Scale = new ModelVector { x = 1, y = 1, z = 1 };
        public bool Selected;
        public float xMin, xMax, yMin, yMax, zMin, zMax;

        public abstract Vector3 getCenter();
    }

    /// <summary>
    /// A mutable x, y, z triple for a model's position, rotation and scale.
    /// </summary>
    public class ModelVector
    {
        public float x, y, z;
    }
}
