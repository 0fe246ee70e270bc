<%@ Page MasterPageFile="~/Site.master" %>
<%@ Register TagPrefix="SoldaLor" Namespace="SoldaLor.ExportToExcelView" Assembly="SoldaLor" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <WebPartPages:WebPartZone ID="Zone" runat="server"><SoldaLor:ExportToExcelView ID="g_1" _typeazmmon="ef4578cc-15e0-4bb3-8b1b-5a2b3e2daf8c" runat="server" /></WebPartPages:WebPartZone>
</asp:Content>
