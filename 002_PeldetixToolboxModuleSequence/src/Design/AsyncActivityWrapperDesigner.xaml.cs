using System.Activities.Presentation;

namespace Peldetix.Toolbox.Module.Sequence.Design
{
    /// <summary>
    /// Designer of the workflow designer for its statement (registered in SequenceHelper.RegisterCustomMetadata).
    /// </summary>
    public partial class AsyncActivityWrapperDesigner : ActivityDesigner
    {
        public AsyncActivityWrapperDesigner()
        {
            InitializeComponent();
        }
    }
}
