using MelriNo.Forms;
using System.Windows.Forms;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Named managed dialog that hosts a chart.
    /// </summary>
    public class GraphicDialogClass : ManagedDialogClass
    {

        public GraphicDialogClass(string name) : base(name)
        {
        }
    }
}
