// Stand-in for SharePoint's namespaces that the solutions name in a using directive and take nothing from:
// a type in each, so that the directive compiles.
namespace Microsoft.SharePoint.Utilities
{
    /// <summary>
    /// SharePoint's utility methods; none is called
    /// </summary>
    public static class SPUtility
    {
    }
}

namespace Microsoft.SharePoint.WebControls
{
    /// <summary>
    /// SharePoint's base of its web controls; none is used
    /// </summary>
    public class SPControl : System.Web.UI.Control
    {
    }
}

namespace Microsoft.SharePoint.Administration
{
    /// <summary>
    /// SharePoint's farm; nothing of it is used
    /// </summary>
    public class SPFarm
    {
    }
}
