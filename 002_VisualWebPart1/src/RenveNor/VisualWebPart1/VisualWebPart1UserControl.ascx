<%@ Assembly Name="$SharePoint.Project.AssemblyFullName$" %>
<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="VisualWebPart1UserControl.ascx.cs" Inherits="RenveNor.VisualWebPart1.VisualWebPart1UserControl" %>
<asp:HiddenField ID="HiddenField1" runat="server" />
<asp:FileUpload ID="FAx" runat="server" />
<input type="submit" value="بارگذاری" />
<asp:Literal ID="LFAx" runat="server" />
<asp:Literal ID="Literal1" runat="server" Visible="false" EnableViewState="false" />
<asp:Literal ID="Literal2" runat="server" />
<asp:Label ID="Label1" runat="server" />
