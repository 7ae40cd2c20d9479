<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="XLBJD_WBBJDMX_MRDYWHList.aspx.cs" Inherits="BraraRia.CableSpecImport.CableImportListPage" MasterPageFile="~/N_MODEL/Master/MasterSingleGrid.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Table ID="ButtonTable" runat="server">
    <asp:TableRow>
      <asp:TableCell>
        <gt:gtToolButton ID="btnDR" runat="server" Text="导入" MenuItems="导出模板" OnClick="btnDR_OnClick" OnMenuItemClick="btnDR_MenuItemClick" />
      </asp:TableCell>
    </asp:TableRow>
  </asp:Table>
  <gt:gtGridView ID="grdGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20">
    <Columns>
      <asp:BoundField DataField="XLXHID" HeaderText="型号" />
      <asp:BoundField DataField="ZXJMS" HeaderText="主芯截面始" />
      <asp:BoundField DataField="ZXJMZ" HeaderText="主芯截面止" />
      <asp:BoundField DataField="DYDJID" HeaderText="电压等级" />
    </Columns>
  </gt:gtGridView>
  <asp:HiddenField ID="txtExportFileURL" runat="server" />
</asp:Content>
