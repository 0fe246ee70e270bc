using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

namespace SoldaLor.ShowAllItemCartable
{
    [ToolboxItemAttribute(false)]
    public class ShowAllItemCartable : WebPart
    {
        public ShowAllItemCartable()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            InitializeControl();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        public static implicit operator TemplateControl(ShowAllItemCartable target)
        {
            if (target == null)
                return null;

            return target.TemplateControl;
        }

        #region Generated Designer Code - Web Form Designer
        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        private void __BuildControlTree(ShowAllItemCartable __ctrl) { }

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        private void InitializeControl()
        {
            __BuildControlTree(this);
            this.Load += new System.EventHandler(Page_Load);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected virtual Object Eval(string expression)
        {
            return System.Web.UI.DataBinder.Eval(Page.GetDataItem(), expression);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected virtual string Eval(string expression, string format)
        {
            return System.Web.UI.DataBinder.Eval(Page.GetDataItem(), expression, format);
        }
        #endregion
    }
}
