/*
 * Holds one channel's id, name, unit and measuring range; only Name can change after construction,
 * and Caption joins id and name, e.g. 3 and "Force" give "3: Force".
 */
namespace MelriNo.Recording.Data
{
    /// <summary>
    /// Name, id, unit and measuring range of one channel.
    /// </summary>
    public class ChannelMetaDataClass
    {
        public ChannelMetaDataClass(int channelId, string name, string unit, RangeStruct measuringRange)
        {
            ChannelId = channelId;
            Name = name;
            Unit = unit;
            MeasuringRange = measuringRange;
        }

        public int ChannelId { get; private set; }

        public string Name { get; set; }

        public string Unit { get; private set; }

        public RangeStruct MeasuringRange { get; private set; }

        public string Caption
        {
            get { return ChannelId + ": " + Name; }
        }
    }
}
