<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="XLBJD_WBBJDMX_MRDYWHInfo.aspx.cs" Inherits="BraraRia.CableSpecImport.CableImportInfoPage" MasterPageFile="~/N_MODEL/Master/MasterSingleCard.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <table>
    <tr><td><gt:gtLabel ID="GtLabel3" runat="server" Text="型号" /></td><td><gt:gtComboBox ID="cbxXLXHID" runat="server" /></td></tr>
    <tr><td><gt:gtLabel ID="GtLabel7" runat="server" Text="主芯截面始" /></td><td><gt:gtNumTextBox ID="txtZXJMS" runat="server" /></td></tr>
    <tr><td><gt:gtLabel ID="GtLabel8" runat="server" Text="主芯截面止" /></td><td><gt:gtNumTextBox ID="txtZXJMZ" runat="server" /></td></tr>
    <tr><td><gt:gtLabel ID="GtLabel9" runat="server" Text="电压等级" /></td><td><gt:gtComboBox ID="cbxDYDJID" runat="server" /></td></tr>
  </table>
  <asp:HiddenField ID="txtOLDXLXHID" runat="server" />
  <asp:HiddenField ID="txtOLDZXJMS" runat="server" />
  <asp:HiddenField ID="txtOLDZXJMZ" runat="server" />
</asp:Content>
