// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo.Graphic
{
    /// <summary>
    /// A point on a canvas, in pixels.
    /// </summary>
    public struct PointStruct
    {
        public float X;
        public float Y;

        public PointStruct(float x, float y)
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }
}
