<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="XLBJD_WBBJDMX_MRDYWHQuery.aspx.cs" Inherits="BraraRia.CableSpecImport.CableImportQueryPage" MasterPageFile="~/N_MODEL/Master/MasterSingleQuery.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Table ID="QueryTalbe" runat="server">
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="lblXLXHID" runat="server" Text="型号" /></asp:TableCell>
      <asp:TableCell><gt:gtTextBox ID="txtXLXHID" runat="server" AutoPostBack="true" OnTextChanged="txtXLXHID_OnTextChanged" /></asp:TableCell>
      <asp:TableCell ID="TableCell3"><gt:gtCheckBox ID="chkXLXHIDJQPP" runat="server" Text="精确匹配" AutoPostBack="true" OnCheckedChanged="chkXLXHIDJQPP_OnCheckedChanged" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="GtLabel9" runat="server" Text="电压等级" /></asp:TableCell>
      <asp:TableCell ColumnSpan="2"><gt:gtCheckedDropDownList ID="drpDYDJID" runat="server" RepeatDirection="Horizontal" /></asp:TableCell>
    </asp:TableRow>
  </asp:Table>
</asp:Content>
