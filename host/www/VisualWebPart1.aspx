<%@ Page MasterPageFile="~/Site.master" %>
<%@ Register TagPrefix="RenveNor" Namespace="RenveNor.VisualWebPart1" Assembly="RenveNor" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <WebPartPages:WebPartZone ID="Zone" runat="server"><RenveNor:VisualWebPart1 ID="g_1" runat="server" /></WebPartPages:WebPartZone>
</asp:Content>
