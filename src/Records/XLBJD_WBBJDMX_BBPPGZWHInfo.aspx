<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StandardMatchRuleInfoPage.aspx.cs" Inherits="BraraRia.Records.StandardMatchRuleInfoPage" MasterPageFile="~/N_MODEL/Master/MasterSingleCard.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <table>
    <tr><td><gt:gtLabel ID="GtLabel1" runat="server" Text="表头指定标准" /></td><td><gt:gtTextBox ID="txtHeaderStd" runat="server" /></td></tr>
    <tr><td><gt:gtLabel ID="GtLabel2" runat="server" Text="匹配标准" /></td><td><gt:gtComboBox ID="txtDbStd" runat="server" /></td></tr>
    <tr><td><gt:gtLabel ID="GtLabel3" runat="server" Text="优先级" /></td><td><gt:gtNumTextBox ID="txtPriority" runat="server" /></td></tr>
    <tr><td><gt:gtLabel ID="GtLabel4" runat="server" Text="启用" /></td><td><gt:gtCheckBox ID="chkIsActive" runat="server" /></td></tr>
    <tr><td><gt:gtLabel ID="GtLabel5" runat="server" Text="备注" /></td><td><gt:gtTextBox ID="txtRemark" runat="server" /></td></tr>
    <tr><td><gt:gtLabel ID="GtLabel6" runat="server" Text="创建时间" /></td><td><gt:gtDateTime ID="datCreateTime" runat="server" /></td></tr>
  </table>
  <asp:HiddenField ID="txtID" runat="server" />
</asp:Content>
