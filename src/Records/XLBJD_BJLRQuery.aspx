<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="N_XLXSBJ.cs" Inherits="BraraRia.Records.XLBJD_BJLRQuery" MasterPageFile="~/N_MODEL/Master/MasterSingleQuery.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Table ID="QueryTalbe" runat="server">
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="GtLabel2" runat="server" Text="汇总方式" /></asp:TableCell>
      <asp:TableCell><gt:gtComboBox ID="cbxHZFS" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell ID="TableCell1"><gt:gtCheckBox ID="chkXSMX" runat="server" Text="显示明细" /></asp:TableCell>
      <asp:TableCell ID="TableCell2"><gt:gtCheckBox ID="chkXSXJ" runat="server" Text="显示小计" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell ID="TableCell3" ColumnSpan="2"><gt:gtCheckBox ID="chkXSWCXJ" runat="server" Text="显示外层小计" /></asp:TableCell>
    </asp:TableRow>
  </asp:Table>
</asp:Content>
