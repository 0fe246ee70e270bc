/*
 * Hosts the user control loaded from _ascxPath, so its upload form and sheet import appear inside
 * a SharePoint page as a web part.
 */
using System.ComponentModel;
using System.Web.UI.WebControls.WebParts;

namespace RenveNor.VisualWebPart1
{
    [ToolboxItemAttribute(false)]
    public class VisualWebPart1 : WebPart
    {
        private const string _ascxPath = @"~/_CONTROLTEMPLATES/15/RenveNor/VisualWebPart1/VisualWebPart1UserControl.ascx";

        protected override void CreateChildControls()
        {
            System.Web.UI.Control control = Page.LoadControl(_ascxPath);
            Controls.Add(control);
        }
    }
}
