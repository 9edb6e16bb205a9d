// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo
{
    /// <summary>
    /// A range of values from LowerValue to UpperValue.
    /// </summary>
    public struct RangeStruct
    {
        public RangeStruct(double lowerValue, double upperValue)
        {
            LowerValue = lowerValue;
            UpperValue = upperValue;
        }

        public double LowerValue { get; private set; }

        public double UpperValue { get; private set; }

        public override string ToString()
        {
            return "[" + LowerValue + ", " + UpperValue + "]";
        }
    }
}
