<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StandardMatchRuleList.cs" Inherits="BraraRia.Records.StandardMatchRuleList" MasterPageFile="~/N_MODEL/Master/MasterSingleGrid.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <gt:gtGridView ID="grdContentGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20">
    <Columns>
      <asp:BoundField DataField="HeaderStd" HeaderText="表头指定标准" />
      <asp:BoundField DataField="DbStd" HeaderText="匹配标准" />
      <asp:BoundField DataField="Priority" HeaderText="优先级" />
      <asp:BoundField DataField="IsActive" HeaderText="启用" />
      <asp:BoundField DataField="Remark" HeaderText="备注" />
      <asp:BoundField DataField="CreateTime" HeaderText="创建时间" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
    </Columns>
  </gt:gtGridView>
</asp:Content>
