/*
 * Renders a SharePoint list view as HTML table rows, with the chosen list and view picked from
 * dropdowns. On first load, if the shared _typeazmmon property is empty, it fills DrdLists with
 * the lists the current user may view. Otherwise it hides the list picker and fills DdrListViews
 * for the list whose ID that property holds. Picking a list fills DdrListViews. Picking a view
 * writes a script snippet holding both IDs, builds header cells, and appends one row per item to
 * two parallel literal sets.
 */
using System;
using System.ComponentModel;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;
using System.Collections.Generic;
using SoldaLor.ExportToExcelView.Code;
using System.Web.UI.HtmlControls;

namespace SoldaLor.ExportToExcelView
{
    [ToolboxItemAttribute(false)]
    public partial class ExportToExcelView : WebPart
    {

        /// <summary>
        /// Merges the base editor parts with one WPEdit whose ID is derived from this web part's
        /// ID, so it stays distinct for each instance on the page.
        /// </summary>
        public override EditorPartCollection CreateEditorParts()
        {
            List<EditorPart> editors = new List<EditorPart>();
            WPEdit sampleEditorPart = new WPEdit();

            sampleEditorPart.ID = ID + "_sampleEditorPart";
            sampleEditorPart.Title = "انتخاب ستون های خواسته شده";
            editors.Add(sampleEditorPart);

            return new EditorPartCollection(base.CreateEditorParts(), editors);
        }
        /// <summary>
        /// Shared personalization stores one value for all users. When non-empty it must be a list
        /// GUID string, and Page_Load and DdrListViews_SelectedIndexChanged use it in place of
        /// DrdLists.
        /// </summary>
        [Personalizable(PersonalizationScope.Shared)]
        public string _typeazmmon { set; get; }
        public ExportToExcelView()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            InitializeControl();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception during loading is caught and ignored, leaving the dropdowns as filled
            // up to that point; a non-GUID _typeazmmon fails here inside setitems.
            try
            {
                
                
                // Items are added only on the first request, so later postbacks do not add the
                // entries again.
                if (!Page.IsPostBack)
                {
                    if(String.IsNullOrEmpty(_typeazmmon))
                    {
                        SPWeb currentWeb = SPContext.Current.Web;
                        {
                            SPListCollection allLists = currentWeb.Lists;
                            // The empty value marks "no list"; DrdLists_SelectedIndexChanged maps
                            // it to null.
                            DrdLists.Items.Add(new ListItem { Value = "", Text = "--انتخاب نمایید--" });
                            foreach (SPList oList in allLists)
                            {
                                // Only lists where the current user holds ViewListItems are
                                // offered.
                                bool userPermission = oList.DoesUserHavePermissions(currentWeb.CurrentUser, SPBasePermissions.ViewListItems);
                        if (userPermission)
                        {
                            DrdLists.Items.Add(new ListItem { Value = oList.ID.ToString(), Text = oList.Title });
                        }
                            }
                        }
                    }
                    else
                    {
                        // With a configured list the list picker is hidden and only that list's
                        // views are offered.
                        setshow.Visible = false;
                        setitems(_typeazmmon);
                    }

                }
            }
            catch (Exception)
            {
            } 
        }

        protected void DrdLists_SelectedIndexChanged(object sender, EventArgs e)
        {
            SPWeb currentWeb = SPContext.Current.Web;
            // An empty selection gives null, and the loop condition then adds nothing, leaving
            // just the placeholder.
            SPList mSourceList = DrdLists.SelectedValue == "" ? null : currentWeb.Lists[new Guid(DrdLists.SelectedValue)];
            DdrListViews.Items.Clear();
            DdrListViews.Items.Add(new ListItem { Value = "", Text = "--انتخاب نمایید--" });
            for (int i = 0; mSourceList != null && i < mSourceList.Views.Count; i++)
            {
                DdrListViews.Items.Add(new ListItem { Value = mSourceList.Views[i].ID.ToString(), Text = mSourceList.Views[i].Title });
            }

        }

        /// <summary>
        /// Same filling as DrdLists_SelectedIndexChanged for a given GUID string; new Guid throws
        /// if the string is not a GUID.
        /// </summary>
        public void setitems(string guid)
        {
            SPWeb currentWeb = SPContext.Current.Web;
            SPList mSourceList = currentWeb.Lists[new Guid(guid)];
            DdrListViews.Items.Clear();
            DdrListViews.Items.Add(new ListItem { Value = "", Text = "--انتخاب نمایید--" });
            for (int i = 0; i < mSourceList.Views.Count; i++)
            {
                DdrListViews.Items.Add(new ListItem { Value = mSourceList.Views[i].ID.ToString(), Text = mSourceList.Views[i].Title });
            }
        }

        /// <summary>
        /// Formats the date in the Persian calendar as year/month/day, with month and day padded to
        /// two digits and the year unpadded; Persian parts 1402, 1, 5 give "1402/01/05".
        /// </summary>
        public static string changedate(DateTime thisDate)
        {
            System.Globalization.PersianCalendar pr = new System.Globalization.PersianCalendar();
            string persianDate = pr.GetYear(thisDate).ToString() + "/" + pr.GetMonth(thisDate).ToString("00") + "/" + pr.GetDayOfMonth(thisDate).ToString("00");
            return persianDate;
        }

        protected void DdrListViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears every output and hides the button first, so the placeholder choice leaves
            // nothing shown.
            Literal1.Text = Literal2.Text = LBody.Text = lheader1.Text = lheader2.Text = "";
            showbtn.Visible = false;
            if(DdrListViews.SelectedValue == "")
            {

            }
            else
            {
                // Emits JavaScript variable declarations; the list ID comes from _typeazmmon when
                // set, else from DrdLists.
                Literal1.Text = " var strViewId = '" + DdrListViews.SelectedValue + "';";
                Literal1.Text += "var mListName = '" + (string.IsNullOrEmpty(_typeazmmon) ? DrdLists.SelectedValue : _typeazmmon) + "';";

            SPWeb currentWeb = SPContext.Current.Web;
         SPList mSourceList = string.IsNullOrEmpty(_typeazmmon) ? currentWeb.Lists[new Guid(DrdLists.SelectedValue)] :
                currentWeb.Lists[new Guid(_typeazmmon)];
            SPView mView = mSourceList.GetView(new Guid(DdrListViews.SelectedValue));
            SPViewFieldCollection ViewFields = mView.ViewFields;

            List<ConditionHolder> columns = new List<ConditionHolder>();

            // Enumerating the view's fields yields internal field names, which are resolved to
            // titles and static names below.
            foreach (string field in ViewFields)
            {

                // These lookups sit outside the try, so an unresolvable name throws out of the
                // handler and showbtn stays hidden.
                string colTitle = mSourceList.Fields.GetField(field).Title;
                string colInternalName = mSourceList.Fields.GetFieldByInternalName(field).StaticName;
                        try
                        {
                            lheader2.Text += "<th class=\"ms-vh\" nowrap=\"nowrap\">" + System.Web.HttpUtility.HtmlEncode(colTitle) + "</th>";
                            lheader1.Text += "<th class=\"ms-vh\" nowrap=\"nowrap\">" + System.Web.HttpUtility.HtmlEncode(colTitle) + "</th>";
                            // The column type comes from the field found by its display title; if
                            // this throws, the column is left out of columns.
                            SPField field1 = mSourceList.Fields[colTitle];
                            SPFieldType fieldType = field1.Type;

                            // Each entry pairs a type name with the static name used to index
                            // items in the row loop, in view field order.
                            columns.Add(new ConditionHolder() 
                            {
                                typeName = fieldType.ToString(), StaticName = colInternalName
                            });
                        }
                        catch (Exception ex)
                        {
                        }

            }

            // Returns the items the view selects, in the view's order.
            SPListItemCollection ListData = mSourceList.GetItems(mView);

            foreach (SPListItem item in ListData)
            {
                 // Every cell is written identically to both LBody and Literal2.
                 LBody.Text += "<tr class='hoveritem'>";
                 Literal2.Text += "<tr class='hoveritem'>";
                for (int i = 0; i < columns.Count; i++)
                {
                    // User and Lookup values are stored as "id;#value" strings; SPFieldLookupValue
                    // extracts the display value.
                    if ("User" == columns[i].typeName || "Lookup" == columns[i].typeName)
                    {
                            Literal2.Text += "<td class='vs-Title'>" + System.Web.HttpUtility.HtmlEncode(item[columns[i].StaticName] != null ? new SPFieldLookupValue(item[columns[i].StaticName].ToString()).LookupValue : "") + "</td>";
                            LBody.Text += "<td class='vs-Title'>" + System.Web.HttpUtility.HtmlEncode(item[columns[i].StaticName] != null ? new SPFieldLookupValue(item[columns[i].StaticName].ToString()).LookupValue : "") + "</td>";
                       
                    }
                    else
                    {
                        if("DateTime" == columns[i].typeName)
                        {
                            // Dates are converted with changedate and not HTML-encoded; the result
                            // holds only digits and slashes.
                            Literal2.Text += "<td class='vs-Title'>" + (item[columns[i].StaticName] != null ? changedate(Convert.ToDateTime(item[columns[i].StaticName].ToString())) : "") + "</td>";
                            LBody.Text += "<td class='vs-Title'>" + (item[columns[i].StaticName] != null ? changedate(Convert.ToDateTime(item[columns[i].StaticName].ToString())) : "") + "</td>";
                        
                        }
                        else
                        {
                            // All other types use the raw value's ToString, HTML-encoded, and an
                            // empty cell for null.
                            Literal2.Text += "<td class='vs-Title'>" + System.Web.HttpUtility.HtmlEncode(item[columns[i].StaticName] != null ? item[columns[i].StaticName].ToString() : "") + "</td>";
                            LBody.Text += "<td class='vs-Title'>" + System.Web.HttpUtility.HtmlEncode(item[columns[i].StaticName] != null ? item[columns[i].StaticName].ToString() : "") + "</td>";
                        
                        }
                    }
                }
                LBody.Text += "</tr>";
                Literal2.Text += "</tr>";
            }
                // The button appears only after all rows were built without an exception.
                showbtn.Visible = true;
            }
           

        }


        /// <summary>
        /// Per-column record of the SPFieldType name and static name, filled in
        /// DdrListViews_SelectedIndexChanged.
        /// </summary>
        [Serializable]
        public class ConditionHolder
        {
            public string typeName { set; get; }
            public string StaticName { set; get; }
        }
    }
}
