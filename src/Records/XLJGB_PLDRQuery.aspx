<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="XLJGB_PLDRQuery.aspx.cs" Inherits="BraraRia.Records.XLJGB_PLDRQuery" MasterPageFile="~/N_MODEL/Master/MasterSingleQuery.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Table ID="QueryTalbe" runat="server">
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="ModelLabel" runat="server" Text="型号" /></asp:TableCell>
      <asp:TableCell><gt:gtTextBox ID="txtXLXHID" runat="server" AutoPostBack="true" OnTextChanged="txtXLXHID_OnTextChanged" /></asp:TableCell>
      <asp:TableCell ID="TableCell3"><gt:gtCheckBox ID="chkXLXHIDJQPP" runat="server" Text="精确匹配" AutoPostBack="true" OnCheckedChanged="chkXLXHIDJQPP_OnCheckedChanged" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="SpecLabel" runat="server" Text="规格" /></asp:TableCell>
      <asp:TableCell><gt:gtTextBox ID="txtXLGGID" runat="server" AutoPostBack="true" OnTextChanged="txtXLGGID_OnTextChanged" /></asp:TableCell>
      <asp:TableCell ID="TableCell2"><gt:gtCheckBox ID="chkXLGGIDJQPP" runat="server" Text="精确匹配" AutoPostBack="true" OnCheckedChanged="chkXLGGIDJQPP_OnCheckedChanged" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="GtLabel4" runat="server" Text="产品目录" /></asp:TableCell>
      <asp:TableCell ColumnSpan="2"><gt:gtComboBox ID="cbxCPMLID" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="StandardLabel" runat="server" Text="标准" /></asp:TableCell>
      <asp:TableCell ColumnSpan="2"><gt:gtComboBox ID="cbxST" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="StandardNameLabel" runat="server" Text="标准名称" /></asp:TableCell>
      <asp:TableCell ColumnSpan="2"><gt:gtTextBox ID="txtBZMC" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="GtLabel1" runat="server" Text="电压等级" /></asp:TableCell>
      <asp:TableCell ColumnSpan="2"><gt:gtComboBox ID="cbxDYDJ" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="GtLabel5" runat="server" Text="工厂" /></asp:TableCell>
      <asp:TableCell ColumnSpan="2"><gt:gtComboBox ID="cbxGYFLSSGC" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cbxGYFLSSGC_OnCheckedChanged" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="GtLabel2" runat="server" Text="结构尺重表" /></asp:TableCell>
      <asp:TableCell ColumnSpan="2"><gt:gtCheckedDropDownList ID="drpJGCZBID" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell ID="TableCell1"><gt:gtCheckBox ID="chkFJDDZB" runat="server" Text="非加点对照表" /></asp:TableCell>
      <asp:TableCell ID="TableCell4" ColumnSpan="2"><gt:gtCheckBox ID="chkJCXFDZBZ" runat="server" Text="仅查询非定制标准" /></asp:TableCell>
    </asp:TableRow>
  </asp:Table>
</asp:Content>
