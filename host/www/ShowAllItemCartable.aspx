<%@ Page MasterPageFile="~/Site.master" %>
<%@ Register TagPrefix="SoldaLor" Namespace="SoldaLor.ShowAllItemCartable" Assembly="SoldaLor" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <WebPartPages:WebPartZone ID="Zone" runat="server"><SoldaLor:ShowAllItemCartable ID="g_1" runat="server" /></WebPartPages:WebPartZone>
</asp:Content>
