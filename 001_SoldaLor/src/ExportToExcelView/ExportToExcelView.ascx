<%@ Assembly Name="$SharePoint.Project.AssemblyFullName$" %>
<%@ Assembly Name="Microsoft.Web.CommandUI, Version=15.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c" %>
<%@ Register Tagprefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint, Version=15.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c" %>
<%@ Register Tagprefix="WebPartPages" Namespace="Microsoft.SharePoint.WebPartPages" Assembly="Microsoft.SharePoint, Version=15.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c" %>
<%@ Import Namespace="Microsoft.SharePoint" %>
<%@ Assembly Name="System.Core, Version=3.5.0.0, Culture=neutral, PublicKeyToken=B77A5C561934E089" %>
<%@ Import Namespace="System.Linq" %>
<%@ Assembly Name="System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35" %>
<%@ Import Namespace="System.Web.UI.WebControls" %>
<%@ Import Namespace="System.Web.Script.Serialization" %>
<%@ Import Namespace="Microsoft.SharePoint.Administration" %>
<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ExportToExcelView.ascx.cs" Inherits="SoldaLor.ExportToExcelView.ExportToExcelView" %>
<style>
    .vs-label
    {
            background-color: rgba(237, 237, 237, 1) !important;
    border-bottom: 1px solid #ddd !important;
    vertical-align: middle !important;
    padding-right: 10px;
    }
    .vs-body
    {
       background: transparent;
    padding: 10px;
    border-bottom: 1px solid #ddd !important;
    }
</style>

<table >
    <tr id="setshow" runat="server">
        <td class="vs-label">لیست مورد نظر را انتخاب نمایید</td>
        <td class="vs-body"><asp:DropDownList ID="DrdLists" AutoPostBack="True" 
                runat="server" onselectedindexchanged="DrdLists_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td class="vs-label">نمای لیست مورد نظر را انتخاب نمایید</td>
        <td class="vs-body">
            <asp:DropDownList ID="DdrListViews" AutoPostBack="True" 
                runat="server" onselectedindexchanged="DdrListViews_SelectedIndexChanged" />
        </td>
    </tr>
    <tr>
        <td colspan="2">
            <div id="showbtn" runat="server" visible="false" style="text-align:left;padding:10px;">

            <button style="margin:10px" type="button" onclick="ExportToExcel('xlsx')">خروجی اکسل</button> 
    </div>
            </td>
    </tr>
</table>
<div style="display:none">
<button onclick="ExportToExcel();" type="button">خروجی اکسل</button>
<script type="text/javascript">
    function ExportToExcel() {
        <asp:Literal ID="Literal1" runat="server" />
    // Here, we need the List VIEW ID.
    // Option 1: If you have the list view added on the same page, you can retrieve the View ID using DOM Manipulation
    // Option 2: If you know the view name and list name, you can get the list view id using coding.


    //obtaining attributes to build ows query
    var url = _spPageContextInfo.siteAbsoluteUrl;
        var owasr1 = '/_vti_bin/owssvr.dll?CS=65001&Using=_layouts/15/query.iqy&List={';
        var owasr2 = '}&View={';

        var context = new SP.ClientContext.get_current();
        var web = context.get_web();


        var mList = web.get_lists().getByTitle(mListName);

        //call to get list id param
        context.load(mList);

        context.executeQueryAsync(onQuerySucceeded, onQueryFailed);

        function onQuerySucceeded() {
            var idList = mList.get_id();

            // SYNTAX: <<SiteAbsoluteUrl>>/_vti_bin/owssvr.dll?CS=65001&Using=_layouts/15/query.iqy&List=<<ListGUID>>&View=<<ListVIewGUID>>
            var qstring = url + owasr1 + idList + owasr2 + strViewId + '}';
            window.location.replace(qstring);
        }

        function onQueryFailed(args) {
            var message = args.get_message();
            ErrorMessage("Facing Issue: " + message);
        }
    };
</script></div>

<link rel="stylesheet" type="text/css" href="/_layouts/15/images/ObnoRia/datatables.min.css"/>
<link href="/_layouts/15/images/ObnoRia/Stylecartable.Css" rel="stylesheet" />
<script type="text/javascript" language="javascript" src="/_layouts/15/images/ObnoRia/datatables.min.js"></script>


<Style type="text/css">
         #example_wrapper
        {
            width:95% !important;
            padding-bottom: 20px;
        }
        
        table.dataTable.row-border tbody th, table.dataTable.row-border tbody td, table.dataTable.display tbody th, table.dataTable.display tbody td {
    border-top: 0px !important;
}
        table.dataTable thead th, table.dataTable thead td {
    padding: 0px;
    border-bottom: 0 !important;
}
        table.dataTable.display tbody tr.odd > .sorting_1, table.dataTable.order-column.stripe tbody tr.odd > .sorting_1 {
    background-color: #fff !important;
}
        table.dataTable thead th {
    text-align: right;
    padding-right: 10px;
}
        .Greenrow td{
            background-color:#e7ffe7 !important;
            border-bottom:1px solid #DDD;
            color:#000;
        }
        .Yellorow td{
            background-color:#ffffc3 !important;
            border-bottom:1px solid #DDD;
            color:#000;
        }
        .greyrow td
        {
            background-color:#f5f2f2 !important;
            border-bottom:1px solid #DDD;
            color:#000;
        }
        .placechoose
        {
            padding:10px 0px;
        }
    </Style>
<table id="example" class="display" style="width:100%">
    <thead>
            <tr>
                <asp:Literal ID="lheader1" runat="server" />
            </tr>
        </thead>
				<tbody>
    
        <asp:Literal ID="LBody" runat="server" />
    </tbody>
</table>

<script type="text/javascript" >

    $(document).ready(function () {
        $('#example').DataTable();
    });

	</script>

<script type="text/javascript" src="/_layouts/15/images/ObnoRia/xlsx.full.min.js"></script>

<div style="display:none">
    <table  class="table table-bordered dataTable" id="dataTable1" width="100%" cellspacing="0" role="grid" aria-describedby="dataTable_info" style="width: 100%;border-collapse: collapse !important;border: 0px;">
                            <thead>

					<tr role="row">
					     <asp:Literal ID="lheader2" runat="server" />
						
					</tr>
					</thead>
					 <tbody class="panel hideall" isshow="true" >
                         <asp:Literal ID="Literal2" runat="server" />
                         
				</tbody>
				</table>
        </div>
    <script>

        function ExportToExcel(type, fn, dl) {
            var elt = document.getElementById('dataTable1');
            var wb = XLSX.utils.table_to_book(elt, { sheet: "sheet1" });
            return dl ?
                XLSX.write(wb, { bookType: type, bookSST: true, type: 'base64' }) :
                XLSX.writeFile(wb, fn || ('MySheetName.' + (type || 'xlsx')));
        }

    </script>
