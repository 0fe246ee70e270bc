/*
 * Lets a user pick a site list and one of its views, then shows a button whose script sends the
 * browser to the owssvr.dll query endpoint for that list and view. OnInit builds the whole control
 * tree and hooks Page_Load. On the first request, Page_Load either fills the list dropdown or,
 * when the shared _typeazmmon property already holds a list GUID, hides the list row and fills the
 * view dropdown for that list. Picking a list posts back and reloads the views. Picking a view
 * writes script variables into Literal1 and the site URL into Litqstring, then reveals the button.
 */
namespace SoldaLor.ExportToExcelViewJaltefen
{
    using Microsoft.SharePoint;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// ExportToExcelViewJaltefen class
    /// </summary>
    [ToolboxItemAttribute(false)]
    public class ExportToExcelViewJaltefen : WebPart
    {
        /// <summary>
        /// Script holder for the selected view and list ids
        /// </summary>
        protected Literal Literal1;

        /// <summary>
        /// Script holder for the site url
        /// </summary>
        protected Literal Litqstring;

        /// <summary>
        /// Dropdown of site lists
        /// </summary>
        protected DropDownList DrdLists;

        /// <summary>
        /// Table row holding the lists dropdown
        /// </summary>
        protected HtmlTableRow setshow;

        /// <summary>
        /// Dropdown of list views
        /// </summary>
        protected DropDownList DdrListViews;

        /// <summary>
        /// Container of the export button
        /// </summary>
        protected HtmlGenericControl showbtn;

        /// <summary>
        /// This routine let WebPart know about custom EditorPart .
        /// </summary>
        /// <returns>EditorPartCollection</returns>
        public override EditorPartCollection CreateEditorParts()
        {
            // The custom editor is returned alongside the base editor parts so the standard tool
            // pane sections stay available.
            List<EditorPart> editorParts = new List<EditorPart>();
            Code.WPEdit webPartEditorPart = new Code.WPEdit();
            // The editor ID is built from this web part's ID, so two instances on one page get
            // distinct editor IDs.
            webPartEditorPart.ID = this.ID + "_sampleEditorPart";
            webPartEditorPart.Title = "انتخاب ستون های خواسته شده";
            editorParts.Add(webPartEditorPart);
            return new EditorPartCollection(base.CreateEditorParts(), editorParts);
        }

        /// <summary>
        /// This property save the selected ListID in Dropdown list
        /// </summary>
        [Personalizable(PersonalizationScope.Shared)]
        public string _typeazmmon
        {
            // Shared personalization stores one value for all users. Empty means no list is fixed,
            // and both Page_Load and DdrListViews_SelectedIndexChanged branch on that.
            get;set;
        }

        /// <summary>
        /// Constructor of webpart
        /// </summary>
        public ExportToExcelViewJaltefen()
        {
            
        }

        /// <summary>
        /// Event OnInit of webpart
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // The base init runs first, so the control tree below is added after the web part's
            // own initialization.
            base.OnInit(e);

            // The tree is rebuilt on every request with the same IDs, so posted values and view
            // state bind back to the dropdowns and their SelectedIndexChanged handlers fire.
            InitializeControl();
        }

        /// <summary>
        /// Builds the control tree and binds the load event
        /// </summary>
        private void InitializeControl()
        {
            this.BuildControlTree();
            // Page_Load is attached to this web part's Load event, not the page's.
            this.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Builds the layout of the webpart
        /// </summary>
        private void BuildControlTree()
        {
            // script value holders
            this.Literal1 = new Literal();
            this.Literal1.ID = "Literal1";

            this.Litqstring = new Literal();
            this.Litqstring.ID = "Litqstring";

            // lists dropdown row
            this.DrdLists = new DropDownList();
            this.DrdLists.ApplyStyleSheetSkin(this.Page);
            this.DrdLists.ID = "DrdLists";
            // AutoPostBack makes a list choice post back at once, which runs
            // DrdLists_SelectedIndexChanged to fill the views.
            this.DrdLists.AutoPostBack = true;
            this.DrdLists.SelectedIndexChanged += new EventHandler(this.DrdLists_SelectedIndexChanged);

            HtmlTableCell listLabelCell = new HtmlTableCell("td");
            listLabelCell.Attributes["class"] = "vs-label";
            listLabelCell.Controls.Add(new LiteralControl("لیست مورد نظر را انتخاب نمایید"));

            HtmlTableCell listBodyCell = new HtmlTableCell("td");
            listBodyCell.Attributes["class"] = "vs-body";
            listBodyCell.Controls.Add(this.DrdLists);

            this.setshow = new HtmlTableRow();
            // The row gets an ID and a field so Page_Load can hide it when the list is fixed by
            // the property.
            this.setshow.ID = "setshow";
            this.setshow.Cells.Add(listLabelCell);
            this.setshow.Cells.Add(listBodyCell);

            // views dropdown
            this.DdrListViews = new DropDownList();
            this.DdrListViews.ApplyStyleSheetSkin(this.Page);
            this.DdrListViews.ID = "DdrListViews";
            this.DdrListViews.AutoPostBack = true;
            // Choosing a view also posts back, so the script variables and button visibility are
            // set on the server.
            this.DdrListViews.SelectedIndexChanged += new EventHandler(this.DdrListViews_SelectedIndexChanged);

            // export button
            this.showbtn = new HtmlGenericControl("div");
            this.showbtn.Attributes["style"] = "text-align:left;padding:10px;";
            this.showbtn.ID = "showbtn";
            // The button stays hidden until a non-placeholder view has been chosen.
            this.showbtn.Visible = false;
            // The button calls ExportToExcel, which the script block added below declares.
            this.showbtn.Controls.Add(new LiteralControl("\r\n\r\n            <button onclick=\"ExportToExcel();\" type=\"button\">خروجی اکسل</button>\r\n    "));

            // The script is assembled from text pieces around Literal1 and Litqstring, so the
            // Controls.Add order must stay as is. Literal1 lands at the start of the function
            // body, and Litqstring lands inside the quotes of the url variable.
            this.Controls.Add(new LiteralControl("\r\n<style>\r\n    .vs-label\r\n    {\r\n            background-color: rgba(237, 237, 237, 1) !important;\r\n    border-bottom: 1px solid #ddd !important;\r\n    vertical-align: middle !important;\r\n    padding-right: 10px;\r\n    }\r\n    .vs-body\r\n    {\r\n       background: transparent;\r\n    padding: 10px;\r\n    border-bottom: 1px solid #ddd !important;\r\n    }\r\n</style>\r\n<script type=\"text/javascript\">\r\n    function ExportToExcel() {\r\n        "));
            this.Controls.Add(this.Literal1);
            this.Controls.Add(new LiteralControl("\r\n    // Here, we need the List VIEW ID.\r\n    // Option 1: If you have the list view added on the same page, you can retrieve the View ID using DOM Manipulation\r\n    // Option 2: If you know the view name and list name, you can get the list view id using coding.\r\n\r\n\r\n    //obtaining attributes to build ows query\r\n    var url = '"));
            this.Controls.Add(this.Litqstring);
            // The redirect target is built as url + owasr1 + list GUID + owasr2 + view GUID + '}'.
            // For example, a site URL S gives
            // S/_vti_bin/owssvr.dll?CS=65001&Using=_layouts/15/query.iqy&List={L}&View={V}.
            // CS=65001 is the UTF-8 code page.
            this.Controls.Add(new LiteralControl("';//_spPageContextInfo.siteAbsoluteUrl;\r\n        var owasr1 = '/_vti_bin/owssvr.dll?CS=65001&Using=_layouts/15/query.iqy&List={';\r\n        var owasr2 = '}&View={';\r\n        var qstring = url + owasr1 + mListName + owasr2 + strViewId + '}';\r\n        window.location.replace(qstring);\r\n        //var context = new SP.ClientContext.get_current();\r\n        //var web = context.get_web();\r\n\r\n\r\n        //var mList = web.get_lists().getByTitle(mListName);\r\n        \r\n        ////call to get list id param\r\n        //context.load(mList);\r\n\r\n        //context.executeQueryAsync(onQuerySucceeded, onQueryFailed);\r\n\r\n        //function onQuerySucceeded() {\r\n        //    var idList = mList.get_id();\r\n\r\n        //    // SYNTAX: <<SiteAbsoluteUrl>>/_vti_bin/owssvr.dll?CS=65001&Using=_layouts/15/query.iqy&List=<<ListGUID>>&View=<<ListVIewGUID>>\r\n        //    //var qstring = url + owasr1 + idList + owasr2 + strViewId + '}';\r\n        //   // alert(qstring)\r\n        //    //window.location.replace(qstring);\r\n        //}\r\n\r\n        //function onQueryFailed(args) {\r\n        //    //var message = args.get_message();\r\n        //    alert(\"error\")\r\n        //    //ErrorMessage(\"Facing Issue: \" + message);\r\n        //}\r\n    };\r\n</script>\r\n\r\n<table >\r\n    "));
            this.Controls.Add(this.setshow);
            this.Controls.Add(new LiteralControl("\r\n    <tr>\r\n        <td class=\"vs-label\">نمای لیست مورد نظر را انتخاب نمایید</td>\r\n        <td class=\"vs-body\">"));
            this.Controls.Add(this.DdrListViews);
            this.Controls.Add(new LiteralControl("\r\n        </td>\r\n    </tr>\r\n    <tr>\r\n        <td colspan=\"2\">"));
            this.Controls.Add(this.showbtn);
            this.Controls.Add(new LiteralControl("</td>\r\n    </tr>\r\n</table>\r\n\r\n\r\n"));
        }

        /// <summary>
        /// Event Page Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {

                #region set lists dropdown values

                // Items are added only on the first request. On postbacks, the dropdown items come
                // back from view state, and re-adding them would duplicate entries.
                if (!Page.IsPostBack)
                {
                    if (string.IsNullOrEmpty(_typeazmmon))
                    {
                        SPWeb oWebsite = SPContext.Current.Web;

                        SPListCollection allLists = oWebsite.Lists;
                        // The placeholder has an empty value, which DrdLists_SelectedIndexChanged
                        // treats as no list.
                        DrdLists.Items.Add(new ListItem() { Value = "", Text = "--انتخاب نمایید--" });
                        foreach (SPList oList in allLists)
                        {
                            // A list is offered only if the current user may view its items. Each
                            // item's value is the list GUID as a string.
                            bool canView = oList.DoesUserHavePermissions(oWebsite.CurrentUser, SPBasePermissions.ViewListItems);
                            if (canView)
                            {

                                DrdLists.Items.Add(new ListItem() { Value = oList.ID.ToString(), Text = oList.Title });
                            }
                        }
                    }
                    else
                    {
                        #region set item in fail mode

                        // With a list fixed by the property, the list row is hidden and the view
                        // dropdown is filled directly from the stored GUID.
                        setshow.Visible = false;

                        setitems(_typeazmmon);
                        #endregion
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Event SelectedIndexChange Dropdown of lists webpart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DrdLists_SelectedIndexChanged(object sender, EventArgs e)
        {
            SPWeb oWebsite = SPContext.Current.Web;
            // An empty value, meaning the placeholder, yields null. The loop below is then
            // skipped, so only the placeholder is left in the view dropdown.
            SPList oList = DrdLists.SelectedValue == "" ? null : oWebsite.Lists[new Guid(DrdLists.SelectedValue)];



            // The views are cleared first so the views of a previously chosen list do not pile up.
            DdrListViews.Items.Clear();
            DdrListViews.Items.Add(new ListItem() { Value = "", Text = "--انتخاب نمایید--" });
            for (int i = 0; oList != null && i < oList.Views.Count; i++)
            {
                DdrListViews.Items.Add(new ListItem() { Value = oList.Views[i].ID.ToString(), Text = oList.Views[i].Title });
            }
        }
        /// <summary>
        /// این تابع در حالت ادیت کردن وب پارت اجرا میشه
        /// </summary>

        public void setitems(string guid)
        {
            SPWeb oWebsite = SPContext.Current.Web;
            // The guid string must parse as a Guid, or new Guid throws. When called from
            // Page_Load, that throw lands in its catch block.
            SPList oList = oWebsite.Lists[new Guid(guid)];



            DdrListViews.Items.Clear();

            DdrListViews.Items.Add(new ListItem() { Value = "", Text = "--انتخاب نمایید--" });
            // There is no null guard here, unlike DrdLists_SelectedIndexChanged. The list is
            // looked up directly, so a GUID with no matching list makes the indexer fail.
            for (int i = 0; i < oList.Views.Count; i++)
            {
                DdrListViews.Items.Add(new ListItem() { Value = oList.Views[i].ID.ToString(), Text = oList.Views[i].Title });
            }
        }

        /// <summary>
        /// Event SelectedIndexChange Dropdown of views webpart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DdrListViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The button is hidden first, so choosing the placeholder leaves it hidden and clears
            // the script variables.
            showbtn.Visible = false;
            #region get items

            // The variables are reset so an earlier selection does not survive into this response.
            Literal1.Text = "";
            if (DdrListViews.SelectedValue == "")
            {


            }
            else
            {



                // strViewId receives the view GUID, which ExportToExcel wraps in braces after
                // View=.
                Literal1.Text = " var strViewId = '" + DdrListViews.SelectedValue + "';";
                // mListName actually holds a list GUID. It comes from the property when set,
                // otherwise from the list dropdown, and fills List={...} in the query.
                Literal1.Text = Literal1.Text + "var mListName = '" + (string.IsNullOrEmpty(_typeazmmon) ? DrdLists.SelectedValue : _typeazmmon) + "';";
                // Web.Url is the absolute URL of the current site, so the query is sent to that
                // site's owssvr.dll.
                Litqstring.Text = SPContext.Current.Web.Url;
                showbtn.Visible = true;
            }
            #endregion 

        }
    }
}
