using System.CodeDom.Compiler;
using System.ComponentModel;

namespace SoldaLor.ExportToExcelView
{
    public partial class ExportToExcelView
    {
        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.HtmlControls.HtmlTableRow setshow;

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.WebControls.DropDownList DrdLists;

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.WebControls.DropDownList DdrListViews;

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl showbtn;

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.WebControls.Literal Literal1;

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.WebControls.Literal lheader1;

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.WebControls.Literal LBody;

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.WebControls.Literal lheader2;

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        protected global::System.Web.UI.WebControls.Literal Literal2;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        private void __BuildControlTree(ExportToExcelView __ctrl)
        {
            this.DrdLists = new global::System.Web.UI.WebControls.DropDownList();
            this.DrdLists.ApplyStyleSheetSkin(this.Page);
            this.DrdLists.ID = "DrdLists";
            this.DrdLists.AutoPostBack = true;
            this.DrdLists.SelectedIndexChanged += new System.EventHandler(this.DrdLists_SelectedIndexChanged);

            global::System.Web.UI.HtmlControls.HtmlTableCell __cell1 = new global::System.Web.UI.HtmlControls.HtmlTableCell("td");
            __cell1.Attributes["class"] = "vs-label";
            __cell1.Controls.Add(new global::System.Web.UI.LiteralControl("لیست مورد نظر را انتخاب نمایید"));
            global::System.Web.UI.HtmlControls.HtmlTableCell __cell2 = new global::System.Web.UI.HtmlControls.HtmlTableCell("td");
            __cell2.Attributes["class"] = "vs-body";
            __cell2.Controls.Add(this.DrdLists);

            this.setshow = new global::System.Web.UI.HtmlControls.HtmlTableRow();
            this.setshow.ID = "setshow";
            this.setshow.Cells.Add(__cell1);
            this.setshow.Cells.Add(__cell2);

            this.DdrListViews = new global::System.Web.UI.WebControls.DropDownList();
            this.DdrListViews.ApplyStyleSheetSkin(this.Page);
            this.DdrListViews.ID = "DdrListViews";
            this.DdrListViews.AutoPostBack = true;
            this.DdrListViews.SelectedIndexChanged += new System.EventHandler(this.DdrListViews_SelectedIndexChanged);

            this.showbtn = new global::System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.showbtn.ID = "showbtn";
            this.showbtn.Visible = false;
            this.showbtn.Attributes["style"] = "text-align:left;padding:10px;";
            this.showbtn.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n\r\n            <button style=\"margin:10px\" type=\"button\" onclick=\"ExportToExcel('xlsx')\">خروجی اکسل</button> \r\n    "));

            this.Literal1 = new global::System.Web.UI.WebControls.Literal();
            this.Literal1.ID = "Literal1";
            this.lheader1 = new global::System.Web.UI.WebControls.Literal();
            this.lheader1.ID = "lheader1";
            this.LBody = new global::System.Web.UI.WebControls.Literal();
            this.LBody.ID = "LBody";
            this.lheader2 = new global::System.Web.UI.WebControls.Literal();
            this.lheader2.ID = "lheader2";
            this.Literal2 = new global::System.Web.UI.WebControls.Literal();
            this.Literal2.ID = "Literal2";

            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n<style>\r\n    .vs-label\r\n    {\r\n            background-color: rgba(237, 237, 237, 1) !important;\r\n    border-bottom: 1px solid #ddd !important;\r\n    vertical-align: middle !important;\r\n    padding-right: 10px;\r\n    }\r\n    .vs-body\r\n    {\r\n       background: transparent;\r\n    padding: 10px;\r\n    border-bottom: 1px solid #ddd !important;\r\n    }\r\n</style>\r\n\r\n<table >\r\n    "));
            __ctrl.Controls.Add(this.setshow);
            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n    <tr>\r\n        <td class=\"vs-label\">نمای لیست مورد نظر را انتخاب نمایید</td>\r\n        <td class=\"vs-body\">\r\n            "));
            __ctrl.Controls.Add(this.DdrListViews);
            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n        </td>\r\n    </tr>\r\n    <tr>\r\n        <td colspan=\"2\">\r\n            "));
            __ctrl.Controls.Add(this.showbtn);
            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n            </td>\r\n    </tr>\r\n</table>\r\n<div style=\"display:none\">\r\n<button onclick=\"ExportToExcel();\" type=\"button\">خروجی اکسل</button>\r\n<script type=\"text/javascript\">\r\n    function ExportToExcel() {\r\n        "));
            __ctrl.Controls.Add(this.Literal1);
            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n    // Here, we need the List VIEW ID.\r\n    // Option 1: If you have the list view added on the same page, you can retrieve the View ID using DOM Manipulation\r\n    // Option 2: If you know the view name and list name, you can get the list view id using coding.\r\n\r\n\r\n    //obtaining attributes to build ows query\r\n    var url = _spPageContextInfo.siteAbsoluteUrl;\r\n        var owasr1 = '/_vti_bin/owssvr.dll?CS=65001&Using=_layouts/15/query.iqy&List={';\r\n        var owasr2 = '}&View={';\r\n\r\n        var context = new SP.ClientContext.get_current();\r\n        var web = context.get_web();\r\n\r\n\r\n        var mList = web.get_lists().getByTitle(mListName);\r\n\r\n        //call to get list id param\r\n        context.load(mList);\r\n\r\n        context.executeQueryAsync(onQuerySucceeded, onQueryFailed);\r\n\r\n        function onQuerySucceeded() {\r\n            var idList = mList.get_id();\r\n\r\n            // SYNTAX: <<SiteAbsoluteUrl>>/_vti_bin/owssvr.dll?CS=65001&Using=_layouts/15/query.iqy&List=<<ListGUID>>&View=<<ListVIewGUID>>\r\n            var qstring = url + owasr1 + idList + owasr2 + strViewId + '}';\r\n            window.location.replace(qstring);\r\n        }\r\n\r\n        function onQueryFailed(args) {\r\n            var message = args.get_message();\r\n            ErrorMessage(\"Facing Issue: \" + message);\r\n        }\r\n    };\r\n</script></div>\r\n\r\n<link rel=\"stylesheet\" type=\"text/css\" href=\"/_layouts/15/images/ObnoRia/datatables.min.css\"/>\r\n<link href=\"/_layouts/15/images/ObnoRia/Stylecartable.Css\" rel=\"stylesheet\" />\r\n<script type=\"text/javascript\" language=\"javascript\" src=\"/_layouts/15/images/ObnoRia/datatables.min.js\"></script>\r\n\r\n\r\n<Style type=\"text/css\">\r\n         #example_wrapper\r\n        {\r\n            width:95% !important;\r\n            padding-bottom: 20px;\r\n        }\r\n        \r\n        table.dataTable.row-border tbody th, table.dataTable.row-border tbody td, table.dataTable.display tbody th, table.dataTable.display tbody td {\r\n    border-top: 0px !important;\r\n}\r\n        table.dataTable thead th, table.dataTable thead td {\r\n    padding: 0px;\r\n    border-bottom: 0 !important;\r\n}\r\n        table.dataTable.display tbody tr.odd > .sorting_1, table.dataTable.order-column.stripe tbody tr.odd > .sorting_1 {\r\n    background-color: #fff !important;\r\n}\r\n        table.dataTable thead th {\r\n    text-align: right;\r\n    padding-right: 10px;\r\n}\r\n        .Greenrow td{\r\n            background-color:#e7ffe7 !important;\r\n            border-bottom:1px solid #DDD;\r\n            color:#000;\r\n        }\r\n        .Yellorow td{\r\n            background-color:#ffffc3 !important;\r\n            border-bottom:1px solid #DDD;\r\n            color:#000;\r\n        }\r\n        .greyrow td\r\n        {\r\n            background-color:#f5f2f2 !important;\r\n            border-bottom:1px solid #DDD;\r\n            color:#000;\r\n        }\r\n        .placechoose\r\n        {\r\n            padding:10px 0px;\r\n        }\r\n    </Style>\r\n<table id=\"example\" class=\"display\" style=\"width:100%\">\r\n    <thead>\r\n            <tr>\r\n                "));
            __ctrl.Controls.Add(this.lheader1);
            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n            </tr>\r\n        </thead>\r\n\t\t\t\t<tbody>\r\n    \r\n        "));
            __ctrl.Controls.Add(this.LBody);
            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n    </tbody>\r\n</table>\r\n\r\n<script type=\"text/javascript\" >\r\n\r\n    $(document).ready(function () {\r\n        $('#example').DataTable();\r\n    });\r\n\r\n\t</script>\r\n\r\n<script type=\"text/javascript\" src=\"/_layouts/15/images/ObnoRia/xlsx.full.min.js\"></script>\r\n\r\n<div style=\"display:none\">\r\n    <table  class=\"table table-bordered dataTable\" id=\"dataTable1\" width=\"100%\" cellspacing=\"0\" role=\"grid\" aria-describedby=\"dataTable_info\" style=\"width: 100%;border-collapse: collapse !important;border: 0px;\">\r\n                            <thead>\r\n\r\n\t\t\t\t\t<tr role=\"row\">\r\n\t\t\t\t\t     "));
            __ctrl.Controls.Add(this.lheader2);
            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n\t\t\t\t\t\t\r\n\t\t\t\t\t</tr>\r\n\t\t\t\t\t</thead>\r\n\t\t\t\t\t <tbody class=\"panel hideall\" isshow=\"true\" >\r\n                         "));
            __ctrl.Controls.Add(this.Literal2);
            __ctrl.Controls.Add(new global::System.Web.UI.LiteralControl("\r\n                         \r\n\t\t\t\t</tbody>\r\n\t\t\t\t</table>\r\n        </div>\r\n    <script>\r\n\r\n        function ExportToExcel(type, fn, dl) {\r\n            var elt = document.getElementById('dataTable1');\r\n            var wb = XLSX.utils.table_to_book(elt, { sheet: \"sheet1\" });\r\n            return dl ?\r\n                XLSX.write(wb, { bookType: type, bookSST: true, type: 'base64' }) :\r\n                XLSX.writeFile(wb, fn || ('MySheetName.' + (type || 'xlsx')));\r\n        }\r\n\r\n    </script>\r\n"));
        }

        [GeneratedCode("Microsoft.VisualStudio.SharePoint.ProjectExtensions.CodeGenerators.SharePointWebPartCodeGenerator", "15.0.0.0")]
        private void InitializeControl()
        {
            __BuildControlTree(this);
            this.Load += new System.EventHandler(Page_Load);
        }
    }
}
