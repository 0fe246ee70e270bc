// Stand-in for SharePoint's site objects (SPContext, SPSite, SPWeb, SPUser): SharePoint can't be had here.
// One site, loaded from ~/App_Data/Site.xml of the web application and kept in memory while it runs.
namespace Microsoft.SharePoint
{
    using System;
    using System.Collections.Generic;
    using System.IO;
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
    /// The site collection, opened by its ID
    /// </summary>
    public class SPSite : IDisposable
    {
        private readonly SPWeb web;

        internal SPSite(Guid id, SPWeb web)
        {
            this.ID = id;
            this.web = web;
        }

        public SPSite(Guid id)
        {
            this.web = SPContext.Current.Web;
            if (this.web.Site.ID != id)
            {
                throw new FileNotFoundException("No site has the ID " + id);
            }

            this.ID = id;
        }

        public Guid ID { get; private set; }

        public SPWeb OpenWeb(Guid id)
        {
            if (this.web.ID != id)
            {
                throw new FileNotFoundException("No web has the ID " + id);
            }

            return this.web;
        }

        /// <summary>
        /// Nothing to release: the site is held in memory
        /// </summary>
        public void Dispose()
        {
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

        public Guid ID { get; private set; }

        public SPSite Site { get; private set; }

        public SPListCollection Lists { get; private set; }

        /// <summary>
        /// In this stub, the current user is fixed by the file's CurrentUser attribute and is the
        /// same on every request. In SharePoint it is the signed-in user of each request.
        /// </summary>
        public SPUser CurrentUser { get; private set; }

        public bool AllowUnsafeUpdates { get; set; }

        /// <summary>
        /// The address that the current request came to
        /// </summary>
        public string Url
        {
            get { return HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority) + HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/'); }
        }

        public SPFolderCollection Folders
        {
            get { return new SPFolderCollection(this); }
        }

        /// <summary>
        /// The list at a site address
        /// </summary>
        public SPList GetList(string url)
        {
            string relative = this.Relative(url);
            SPList list = this.Lists.FirstOrDefault(l => string.Equals(l.Url, relative, StringComparison.OrdinalIgnoreCase));
            if (list == null)
            {
                throw new FileNotFoundException("No list at " + url);
            }

            return list;
        }

        /// <summary>
        /// The file of a library at a site address
        /// </summary>
        public SPFile GetFile(string url)
        {
            string relative = this.Relative(url);
            int slash = relative.LastIndexOf('/');
            SPListItem item = this.GetList(relative.Substring(0, Math.Max(slash, 0))).FindFile(relative.Substring(slash + 1));
            if (item == null)
            {
                throw new FileNotFoundException("No file at " + url);
            }

            return new SPFile(item);
        }

        private string Relative(string url)
        {
            string site = this.Url;
            return (url.StartsWith(site, StringComparison.OrdinalIgnoreCase) ? url.Substring(site.Length) : url).Trim('/');
        }

        /// <summary>
        /// Reads a site file: its users, and its lists with their fields, views and items
        /// </summary>
        internal static SPWeb Load(string path)
        {
            XElement site = XDocument.Load(path).Root;
            Dictionary<int, SPUser> users = site.Elements("User").Select(u => new SPUser((int)u.Attribute("ID"), (string)u.Attribute("Name"))).ToDictionary(u => u.ID);
            SPWeb web = new SPWeb { ID = (Guid)site.Attribute("WebID"), CurrentUser = users[(int)site.Attribute("CurrentUser")] };
            web.Site = new SPSite((Guid)site.Attribute("ID"), web);
            web.Lists = new SPListCollection(site.Elements("List").Select(l => SPList.Load(l)));
            return web;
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

    /// <summary>
    /// Runs code as the system account; the stand-in has one account, so it runs the code as it is
    /// </summary>
    public static class SPSecurity
    {
        public delegate void CodeToRunElevated();

        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            secureCode();
        }
    }
}
