/*
 * A mutable value type holding three public float fields.
 */
namespace DotSpatial.Controls
{
    public struct ABCFloat
    {
        public float abcfA;

        public float abcfB;

        public float abcfC;
    }
}
