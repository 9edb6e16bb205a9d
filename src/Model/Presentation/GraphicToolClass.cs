using MelriNo.Recording.Presentation;

namespace MelriNo.Recording.Calculation
{
    /// <summary>
    /// The chart tool chosen in the viewer.
    /// </summary>
    public class GraphicToolClass
    {
        public GraphicToolEnum Mode { get; set; }
    }
}
