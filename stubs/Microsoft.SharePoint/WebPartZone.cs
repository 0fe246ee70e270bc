// Stand-in for SharePoint's web part zone: it holds the web parts that a page's markup puts in it and renders
// each part's child controls, since Mono's System.Web throws when a WebPart renders itself (WebPart.Direction).
namespace Microsoft.SharePoint.WebPartPages
{
    using System.Web.UI;

    /// <summary>
    /// A zone of web parts on a page
    /// </summary>
    public class WebPartZone : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            foreach (Control part in this.Controls)
            {
                foreach (Control child in part.Controls)
                {
                    child.RenderControl(writer);
                }
            }
        }
    }
}
