// Stand-in for SharePoint's site objects (SPContext, SPWeb, SPUser): SharePoint can't be had here.
// One site, loaded from ~/App_Data/Site.xml of the web application and kept in memory while it runs.
namespace Microsoft.SharePoint
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.Hosting;
    using System.Xml.Linq;

    /// <summary>
    /// The context of the current request
    /// </summary>
    public sealed class SPContext
    {
        private static readonly Lazy<SPWeb> Site = new Lazy<SPWeb>(() => SPWeb.Load(HostingEnvironment.MapPath("~/App_Data/Site.xml")));

        public static SPContext Current
        {
            get { return HttpContext.Current == null ? null : new SPContext(); }
        }

        public SPWeb Web
        {
            get { return Site.Value; }
        }
    }

    /// <summary>
    /// The site with its lists and users
    /// </summary>
    public class SPWeb
    {
        private SPWeb()
        {
        }

        public SPListCollection Lists { get; private set; }

        public SPUser CurrentUser { get; private set; }

        /// <summary>
        /// The address that the current request came to
        /// </summary>
        public string Url
        {
            get { return HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority) + HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/'); }
        }

        /// <summary>
        /// Reads a site file: its users, and its lists with their fields, views and items
        /// </summary>
        internal static SPWeb Load(string path)
        {
            XElement site = XDocument.Load(path).Root;
            Dictionary<int, SPUser> users = site.Elements("User").Select(u => new SPUser((int)u.Attribute("ID"), (string)u.Attribute("Name"))).ToDictionary(u => u.ID);
            return new SPWeb { CurrentUser = users[(int)site.Attribute("CurrentUser")], Lists = new SPListCollection(site.Elements("List").Select(l => SPList.Load(l))) };
        }
    }

    /// <summary>
    /// A user of the site
    /// </summary>
    public class SPUser
    {
        internal SPUser(int id, string name)
        {
            this.ID = id;
            this.Name = name;
        }

        public int ID { get; private set; }

        public string Name { get; private set; }
    }
}
