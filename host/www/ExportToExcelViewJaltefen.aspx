<%@ Page MasterPageFile="~/Site.master" %>
<%@ Register TagPrefix="SoldaLor" Namespace="SoldaLor.ExportToExcelViewJaltefen" Assembly="SoldaLor" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <WebPartPages:WebPartZone ID="Zone" runat="server"><SoldaLor:ExportToExcelViewJaltefen ID="g_1" runat="server" /></WebPartPages:WebPartZone>
</asp:Content>
