<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="XLBJD_WBBJDMX_BBPPGZWHQuery.aspx.cs" Inherits="BraraRia.Records.StandardMatchRuleQueryPage" MasterPageFile="~/N_MODEL/Master/MasterSingleQuery.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Table ID="QueryTable" runat="server">
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="lblHeaderStd" runat="server" Text="表头指定标准" /></asp:TableCell>
      <asp:TableCell><gt:gtTextBox ID="txtHeaderStd" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="lblDbStd" runat="server" Text="匹配标准" /></asp:TableCell>
      <asp:TableCell><gt:gtTextBox ID="txtDbStd" runat="server" /></asp:TableCell>
    </asp:TableRow>
  </asp:Table>
</asp:Content>
