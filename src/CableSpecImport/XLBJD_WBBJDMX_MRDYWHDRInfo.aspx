<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="XLBJD_WBBJDMX_MRDYWHDRInfo.aspx.cs" Inherits="BraraRia.CableSpecImport.CableSpecImportPage" MasterPageFile="~/N_MODEL/Master/MasterSingleCard.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Table ID="LayoutTable" runat="server">
    <asp:TableRow>
      <asp:TableCell><gt:gtLabel ID="FileLabel" runat="server" Text="导入文件" /></asp:TableCell>
      <asp:TableCell><gt:gtAsyncFileUpload ID="fupdPost" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell ColumnSpan="2"><asp:Label ID="lblTitle" runat="server" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow>
      <asp:TableCell ColumnSpan="2">
        <gt:gtToolButton ID="ConfirmButton" runat="server" Text="确定" OnClick="btnQD_Click" />
        <gt:gtToolButton ID="CancelButton" runat="server" Text="取消" OnClick="btnQX_Click" />
      </asp:TableCell>
    </asp:TableRow>
  </asp:Table>
</asp:Content>
