namespace RenveNor.VisualWebPart1
{
    public partial class VisualWebPart1UserControl
    {
        protected global::System.Web.UI.WebControls.HiddenField HiddenField1;

        protected global::System.Web.UI.WebControls.FileUpload FAx;

        protected global::System.Web.UI.WebControls.Literal LFAx;

        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::System.Web.UI.WebControls.Literal Literal2;

        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
