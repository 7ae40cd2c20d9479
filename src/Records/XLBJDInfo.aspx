<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="N_XLXSBJ.cs" Inherits="BraraRia.Records.XLBJDInfo" MasterPageFile="~/N_MODEL/Master/MasterBDOBill.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Table ID="CustomButton" runat="server"><asp:TableRow><asp:TableCell>
    <gt:gtToolButton ID="btnMXOper" runat="server" Text="明细操作" />
    <gt:gtToolButton ID="btnAIZXQK" runat="server" Text="AI执行情况" />
    <gt:gtToolButton ID="btnBJCPJX" runat="server" Text="报价产品解析" />
    <gt:gtToolButton ID="ProfitButton" runat="server" Text="利润" />
    <gt:gtToolButton ID="MaterialCostButton" runat="server" Text="材料成本" />
    <gt:gtToolButton ID="AccumulateButton" runat="server" Text="立即定响" />
    <gt:gtToolButton ID="QuoteButton" runat="server" Text="报价" MenuItems="取整=0,评分调整=100860080,账期占比=ZJBL|BJ03,标准评分方式=BJBZPFYZIDCK,更新标准评分=BJBZPFYZID,更新产品评分=BJCPWJPFYZID,按意向价报价=YXJBJ,清空管理费=CLBJ03,管理费交叉因子=BJD_BJ03,锁定=BJSD-SD,解锁=BJSD-JS,批量调价=BJPLTJ,调整表价=JGBBJTZ,报价限价=BJXJ,报价数量=BJSL,报价下浮=BJXF,报价上浮=BJSF,表价价差率=BJJCLLX,料价价差率=LJJCLLX,重置管理费=CZ|BJ03|管理费|,重置运费=CZ|BJ07|运费|YF,评分金额=PFJE,截面比公式=JMBGS,管理费=BJ03,运费=BJ07,标准评分=BJ08" OnMenuItemClick="btnBJ_MenuItemClick" />
    <gt:gtButton ID="btnRefresh1" runat="server" Text="btnRefresh1" style="display:none" />
    <gt:gtToolButton ID="MaterialUsageLinkButton" runat="server" Text="材料用量" />
    <gt:gtToolButton ID="AllocateButton" runat="server" Text="分配" />
    <gt:gtToolButton ID="AutoAnalysisButton" runat="server" Text="撞单分析" OnClick="btnZDFX_Click" />
    <gt:gtToolButton ID="FeedbackButton" runat="server" Text="反馈" />
    <gt:gtButton ID="btnReLoad" runat="server" Text="btnReLoad" style="display:none" />
    <gt:gtButton ID="btnRefreshOper" runat="server" Text="btnRefreshOper" style="display:none" />
    <gt:gtButton ID="btnRefreshCLHQTZ" runat="server" Text="btnRefreshCLHQTZ" style="display:none" />
    <gt:gtButton ID="btnRefreshWBBJD" runat="server" Text="btnRefreshWBBJD" style="display:none" />
    <gt:gtButton ID="btnRefreshBJDYZ" runat="server" Text="btnRefreshBJDYZ" style="display:none" />
    <gt:gtButton ID="btnRefreshYFYZ1" runat="server" Text="btnRefreshYFYZ1" style="display:none" />
    <gt:gtButton ID="btnRefreshYFYZ2" runat="server" Text="btnRefreshYFYZ2" style="display:none" />
    <gt:gtButton ID="btnRefreshYFYZ3" runat="server" Text="btnRefreshYFYZ3" style="display:none" />
    <gt:gtButton ID="btnRefreshBJSL" runat="server" Text="btnRefreshBJSL" style="display:none" />
    <gt:gtButton ID="btnRefreshJGBBJTZ" runat="server" Text="btnRefreshJGBBJTZ" style="display:none" />
    <gt:gtButton ID="btnRefreshJGBBJSC" runat="server" Text="btnRefreshJGBBJSC" style="display:none" />
    <gt:gtButton ID="btnRefreshBJSF" runat="server" Text="btnRefreshBJSF" style="display:none" />
    <gt:gtButton ID="btnRefreshBJXF" runat="server" Text="btnRefreshBJXF" style="display:none" />
    <gt:gtButton ID="btnRefreshBJJCL" runat="server" Text="btnRefreshBJJCL" style="display:none" />
    <gt:gtButton ID="btnRefreshLJJCL" runat="server" Text="btnRefreshLJJCL" style="display:none" />
    <gt:gtButton ID="btnRefreshBJXJ" runat="server" Text="btnRefreshBJXJ" style="display:none" />
    <gt:gtButton ID="btnRefreshBJPLTJ" runat="server" Text="btnRefreshBJPLTJ" style="display:none" />
    <gt:gtButton ID="btnRefreshPLTZBZ" runat="server" Text="btnRefreshPLTZBZ" style="display:none" />
    <gt:gtButton ID="btnCODECLASS" runat="server" Text="btnCODECLASS" style="display:none" />
    <gt:gtButton ID="btnRefreshYZZCheck" runat="server" Text="btnRefreshYZZCheck" style="display:none" />
    <gt:gtButton ID="btnRefTLJ" runat="server" Text="btnRefTLJ" style="display:none" />
    <gt:gtButton ID="btnPFZP" runat="server" Text="btnPFZP" style="display:none" />
    <gt:gtButton ID="btnPFJE" runat="server" Text="btnPFJE" style="display:none" />
    <gt:gtButton ID="btnShowFJXX" runat="server" Text="btnShowFJXX" style="display:none" />
    <gt:gtButton ID="btnRefreshFKQXTJB" runat="server" Text="btnRefreshFKQXTJB" style="display:none" />
  </asp:TableCell></asp:TableRow></asp:Table>
  <table class="form">
    <tr>
      <td><gt:gtLabel ID="GtLabel1" runat="server" Text="报价单号" /></td>
      <td><gt:gtTextBox ID="txtBJDID" runat="server" /></td>
      <td><gt:gtButton ID="lblBJDID" runat="server" Text="报价单号" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblBJRQ" runat="server" Text="报价日期" /></td>
      <td><gt:gtDateTimeTextBox ID="quotationDateBox" runat="server" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="lblJGBID" runat="server" Text="价格表" /></td>
      <td><gt:gtLabel ID="lblJGBIDMH" runat="server" Text="：" /></td>
      <td><gt:gtComboBox ID="cbxJGBID" runat="server" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="lblTJ" runat="server" Text="铜价" /></td>
      <td><gt:gtLabel ID="lblTJMH" runat="server" Text="：" /></td>
      <td><gt:gtNumTextBox ID="txtTJ" runat="server" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="lblLJ" runat="server" Text="铝价" /></td>
      <td><gt:gtLabel ID="lblLJMH" runat="server" Text="：" /></td>
      <td><gt:gtNumTextBox ID="txtLJ" runat="server" /></td>
      <td><a id="aRefTLJ" runat="server" href="#">刷新</a></td>
    </tr>
    <tr id="trHQJCJY" runat="server">
      <td><gt:gtLabel ID="lblHQJCJY" runat="server" Text="" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblBJFL" runat="server" Text="报价分类" /></td>
      <td><gt:gtComboBox ID="categoryCombo" runat="server" SQL="select XLXSBJFL_BJFLID,XLXSBJFL_BJFLMC from XLXSBJFL order by XLXSBJFL_BJFLID" AutoPostBack="true" OnSelectedIndexChanged="cbxBJFLID_SelectedIndexChanged" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblXSQYID" runat="server" Text="销售区域" /></td>
      <td><gt:gtComboBox ID="SalesAreaCombo" runat="server" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="TotalAmountLink" runat="server" Text="总金额" OnClick="lblZJE_Click" /></td>
      <td><gt:gtLabel ID="TotalAmountLabel" runat="server" Text="：" /></td>
      <td><gt:gtNumTextBox ID="TotalAmountBox" runat="server" /></td>
    </tr>
    <tr>
      <td id="Td1" runat="server"><gt:gtLabel ID="lblZZL" runat="server" Text="总重量" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="linkZZL" runat="server" Text="总重量" OnClick="linkZZL_Click" /></td>
      <td><gt:gtLabel ID="LinkZZLMH" runat="server" Text="：" /></td>
      <td><gt:gtNumTextBox ID="txtZZL" runat="server" /></td>
      <td><gt:gtButton ID="QualityWorkButton" runat="server" Text="质量规则" OnClick="lblZLGZCLS_Click" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="KbLabel" runat="server" Text="" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblSYDWID" runat="server" Text="使用单位" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="linkSYDWID" runat="server" Text="使用单位" OnClick="linkSYDWID_Click" /></td>
      <td><gt:gtLabel ID="linkSYDWIDMH" runat="server" Text="：" /></td>
      <td><gt:gtComboBox ID="usageUnitCombo" runat="server" /></td>
      <td><gt:gtComboBox ID="customerCombo" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblXSJL" runat="server" Text="销售经理" /></td>
      <td><gt:gtComboBox ID="cbxXSJLMC" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblKH" runat="server" Text="客户" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="linkKH" runat="server" Text="客户" OnClick="linkKH_Click" /></td>
      <td><gt:gtLabel ID="linkKHMH" runat="server" Text="：" /></td>
      <td><gt:gtTextBox ID="txtKHID" runat="server" /></td>
      <td><gt:gtTextBox ID="txtKH" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblXSBMID" runat="server" Text="销售部门" /></td>
      <td><gt:gtComboBox ID="cbxXSBMID" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblTXY" runat="server" Text="销售员" /></td>
      <td><gt:gtComboBox ID="cbxTXY" runat="server" SQL="select XSY_TXY,XSY_TXY from XSY where isnull(XSY_TYBZ,'N')<>'Y' order by XSY_TXY" AutoPostBack="true" OnSelectedIndexChanged="cbxTXY_SelectedIndexChanged" /></td>
      <td><gt:gtTextBox ID="txtTXY" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblKHLXR" runat="server" Text="客户联系人" /></td>
      <td><gt:gtTextBox ID="txtKHLXR" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblLXDH" runat="server" Text="联系电话" /></td>
      <td><gt:gtTextBox ID="txtLXDH" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblFKQXNR" runat="server" Text="付款期限" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="linkFKQXNR" runat="server" Text="付款期限" OnClick="linkFKQXNR_Click" /></td>
      <td><gt:gtLabel ID="linkFKQXNRMH" runat="server" Text="：" /></td>
      <td><gt:gtTextBox ID="paymentTermsBox" runat="server" /></td>
      <td><gt:gtComboBox ID="paymentTermsCombo" runat="server" /></td>
      <td><gt:gtButton ID="lblFKQXTJB" runat="server" Text="付款期限价格表" OnClick="lblFKQXTJB_OnClientClick" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblKHDH" runat="server" Text="客户单号" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="linkKHDH" runat="server" Text="客户单号" /></td>
      <td><gt:gtLabel ID="linkKHDHMH" runat="server" Text="：" /></td>
      <td><gt:gtTextBox ID="txtKHDH" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblXM" runat="server" Text="项目" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="linkXM" runat="server" Text="项目" OnClick="linkXM_Click" /></td>
      <td><gt:gtLabel ID="linkXMMH" runat="server" Text="：" /></td>
      <td><gt:gtComboBox ID="customerProvinceCombo" runat="server" SQL="select XZQH_XZQHID,XZQH_PROVINCE from XZQH where XZQH_FID='86' order by XZQH_XZQHID" /></td>
      <td><gt:gtComboBox ID="customerCityCombo" runat="server" SQL="select XZQH_XZQHID,XZQH_CITY from XZQH where XZQH_FID<>'86' and isnull(XZQH_COUNTY,' ')=' ' order by XZQH_XZQHID" /></td>
      <td><gt:gtComboBox ID="customerCountyCombo" runat="server" SQL="select XZQH_XZQHID,XZQH_COUNTY from XZQH where isnull(XZQH_COUNTY,' ')<>' ' order by XZQH_XZQHID" /></td>
      <td><gt:gtTextBox ID="txtXM" runat="server" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="lblPJLX" runat="server" Text="付款方式" OnClick="lblPJLX_Click" /></td>
      <td><gt:gtLabel ID="lblPJLXMH" runat="server" Text="：" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="lblFKSM" runat="server" Text="付款说明" OnClick="lblFKSM_Click" /></td>
      <td><gt:gtLabel ID="lblFKSMMH" runat="server" Text="：" /></td>
      <td><gt:gtComboBox ID="cbxPJLX" runat="server" /></td>
      <td><gt:gtTextBox ID="txtFKSM" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblXXDZ" runat="server" Text="详细地址" /></td>
      <td><gt:gtTextBox ID="txtXXDZ" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblWPID" runat="server" Text="流程状态" /></td>
      <td><gt:gtTextBox ID="workflowStatusBox" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblLRL" runat="server" Text="利润率" /></td>
      <td><gt:gtNumTextBox ID="txtLRL" runat="server" /></td>
    </tr>
    <tr id="trYSDW" runat="server">
      <td><gt:gtLabel ID="lblYSJDID" runat="server" Text="运输方式" /></td>
      <td><gt:gtComboBox ID="cbxYSJDID" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblGYSID" runat="server" Text="承运商" /></td>
      <td><gt:gtComboBox ID="cbxGYSID" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblYSFY" runat="server" Text="运输费用" /></td>
      <td><gt:gtNumTextBox ID="txtYSFY" runat="server" /></td>
    </tr>
    <tr>
      <td><asp:LinkButton ID="RemarkLink" runat="server" Text="备注" OnClick="lblBZ_Click" /></td>
      <td><gt:gtLabel ID="RemarkLabel" runat="server" Text="：" /></td>
      <td><gt:gtTextBox ID="RemarkBox" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblCZJSXY" runat="server" Text="材质结算协议" /></td>
      <td><gt:gtComboBox ID="cbxCZJSXY" runat="server" /></td>
      <td><gt:gtCheckBox ID="chkKQZYZDBS" runat="server" Text="跨区域" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblFJS" runat="server" Text="附件数" /></td>
      <td><gt:gtNumTextBox ID="txtFJS" runat="server" /></td>
      <td><gt:gtCheckBox ID="includeTaxCheck" runat="server" Text="含税" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblWHR" runat="server" Text="维护人" /></td>
      <td><gt:gtTextBox ID="txtWHR" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblWHSJ" runat="server" Text="维护时间" /></td>
      <td><gt:gtDateTime ID="modifiedTime" runat="server" /></td>
      <td><gt:gtTextBox ID="txtBJDYZ" runat="server" /></td>
      <td><gt:gtTextBox ID="txtJZBJHS" runat="server" /></td>
      <td><gt:gtTextBox ID="txtTJYSList" runat="server" /></td>
      <td><gt:gtTextBox ID="txtJGBIDS" runat="server" /></td>
      <td><gt:gtTextBox ID="txtJGCIDS" runat="server" /></td>
      <td><gt:gtTextBox ID="txtBJLY" runat="server" /></td>
      <td><gt:gtTextBox ID="txtYZWPIDList" runat="server" /></td>
      <td><gt:gtTextBox ID="txtJGBTJYS" runat="server" /></td>
      <td><gt:gtTextBox ID="calcRatioMethodBox" runat="server" /></td>
      <td><gt:gtTextBox ID="txtReadOnlyYZ" runat="server" /></td>
      <td><gt:gtTextBox ID="SupplementValueBox" runat="server" /></td>
      <td><gt:gtTextBox ID="salesAmountFilterBox" runat="server" /></td>
      <td><gt:gtTextBox ID="NegativeValueBox" runat="server" /></td>
      <td><gt:gtTextBox ID="txtZDWPIDList" runat="server" /></td>
      <td><gt:gtTextBox ID="AdjustPriceBox" runat="server" /></td>
      <td><gt:gtTextBox ID="txtTZBJDHQLJ" runat="server" /></td>
      <td><gt:gtNumTextBox ID="txtZDXJJCL" runat="server" /></td>
      <td><gt:gtNumTextBox ID="txtLJJCL" runat="server" /></td>
      <td><gt:gtTextBox ID="ScoreValueIdBox" runat="server" /></td>
      <td><gt:gtTextBox ID="StandardScoreIdBox" runat="server" /></td>
      <td><gt:gtDateTime ID="txtDRSJ" runat="server" /></td>
      <td><gt:gtTextBox ID="txtFirstBJSL" runat="server" /></td>
      <td><gt:gtTextBox ID="txtFirstJLDW" runat="server" /></td>
    </tr>
    <tr>
      <td><gt:gtLabel ID="lblFJXX" runat="server" Text="附件" /></td>
    </tr>
  </table>
  <div id="divFJXXLabel" runat="server">附件：</div>
  <div id="attachmentPanel" runat="server"></div>
  <gt:gtPager ID="pgBar" runat="server" PageSize="20" />
  <gt:gtAjaxGridView ID="detailGrid" runat="server" AutoGenerateColumns="false" CheckBox="true" OnColumnFilter="grdXLBJDMX_ColumnFilter">
    <Columns>
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_XH" HeaderText="序号" EditType="Number" NumberDecimalPlace="0" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_XSSX" HeaderText="显示顺序" EditType="Number" NumberDecimalPlace="0" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_BJCP" HeaderText="报价产品" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_XLXHID" HeaderText="型号" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_XLGGID" HeaderText="规格" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_XLBZID" HeaderText="标准" />
      <gt:gtAjaxGridViewColumn DataField="XLBZ_XLBZMS" HeaderText="标准描述" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_DYDJID" HeaderText="电压等级" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_XLYSID" HeaderText="颜色" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_JLDW" HeaderText="计量单位" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_BJSL" HeaderText="报价数量" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_JGBBJ" HeaderText="价格表报价" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_JGBJJ" HeaderText="价格表净价" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_JGBBJJCL" HeaderText="表价价差率" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_JGBBJJCE" HeaderText="表价价差额" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_JGBBJLJJCL" HeaderText="料价价差率" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_CLZL" HeaderText="材料重量" EditType="Number" NumberDecimalPlace="4" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_CLCB" HeaderText="材料成本" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_CLCBJCL" HeaderText="材料成本加成率" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_BJDHQCLCB" HeaderText="报价单行情材料成本" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_TZQCPBJ" HeaderText="调整前产品报价" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_TZCPBJ" HeaderText="调整产品报价" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_CPBJ" HeaderText="产品报价" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_TZQZDXJ" HeaderText="调整前最低限价" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_TZZDXJ" HeaderText="调整最低限价" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_ZDXJ" HeaderText="最低限价" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_ZDXJJCL" HeaderText="最低限价比例" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_TZQBJJE" HeaderText="调整前报价金额" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_TZBJJE" HeaderText="调整报价金额" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_BJJE" HeaderText="报价金额" EditType="Number" NumberDecimalPlace="2" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_CPMLMC" HeaderText="产品目录" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_ZHCPMLMC" HeaderText="综合产品目录" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_WGCPBZ" HeaderText="外购产品" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_BJSDBZ" HeaderText="锁定" />
      <gt:gtAjaxGridViewColumn DataField="XLXSBJDMX_BZ" HeaderText="备注" />
    </Columns>
  </gt:gtAjaxGridView>
  <div id="divAiButton" runat="server"></div>
  <asp:TextBox ID="hidKH" runat="server" style="display:none" />
  <asp:TextBox ID="hidXM" runat="server" style="display:none" />
  <asp:TextBox ID="hidYZ" runat="server" style="display:none" />
  <asp:HiddenField ID="txtWHRID" runat="server" />
  <asp:HiddenField ID="txtZDZDLX" runat="server" />
  <asp:HiddenField ID="txtTXYold" runat="server" />
  <asp:HiddenField ID="txtWFID" runat="server" />
  <asp:HiddenField ID="txtWPID" runat="server" />
  <asp:HiddenField ID="txtWFINST" runat="server" />
  <asp:HiddenField ID="txtHANDLER" runat="server" />
  <asp:HiddenField ID="txtAWAITER" runat="server" />
  <asp:HiddenField ID="maxXH" runat="server" />
  <asp:HiddenField ID="ctrlState" runat="server" />
  <asp:HiddenField ID="txtCLJGBID" runat="server" />
  <asp:HiddenField ID="txtNEWBJDID" runat="server" />
  <asp:HiddenField ID="IsXjyFlag" runat="server" />
  <asp:HiddenField ID="IsSjyFlag" runat="server" />
  <asp:HiddenField ID="IsHjyFlag" runat="server" />
  <asp:HiddenField ID="CanCopyMX" runat="server" />
  <asp:HiddenField ID="txtXSSXFilter" runat="server" />
  <asp:HiddenField ID="txtXLXHIDFilter" runat="server" />
  <asp:HiddenField ID="txtXLGGIDFilter" runat="server" />
  <asp:HiddenField ID="txtXLBZIDFilter" runat="server" />
  <asp:HiddenField ID="txtDYDJIDFilter" runat="server" />
  <asp:HiddenField ID="txtXLYSIDFilter" runat="server" />
  <asp:HiddenField ID="txtBJCPFilter" runat="server" />
  <asp:HiddenField ID="txtCPMLFilter" runat="server" />
  <asp:HiddenField ID="compositeCategoryFilterField" runat="server" />
  <asp:HiddenField ID="txtJGBBJFilter" runat="server" />
  <asp:HiddenField ID="txtZDXJJCLFilter" runat="server" />
  <asp:HiddenField ID="txtBZFilter" runat="server" />
  <asp:HiddenField ID="txtPLSZYZList" runat="server" />
  <asp:HiddenField ID="txtPLSZAll" runat="server" />
  <asp:HiddenField ID="txtPLSZJMBGS" runat="server" />
  <asp:HiddenField ID="txtBJSL" runat="server" />
  <asp:HiddenField ID="txtJGBBJTZ" runat="server" />
  <asp:HiddenField ID="txtBJSF" runat="server" />
  <asp:HiddenField ID="txtBJXF" runat="server" />
  <asp:HiddenField ID="txtTZZ" runat="server" />
  <asp:HiddenField ID="txtOLDTJ" runat="server" />
  <asp:HiddenField ID="txtOLDLJ" runat="server" />
  <asp:HiddenField ID="txtOLDBJDID" runat="server" />
  <asp:HiddenField ID="txtOLDBJDID2" runat="server" />
  <asp:HiddenField ID="txtPLSZBZID" runat="server" />
  <asp:HiddenField ID="regionIdField" runat="server" />
  <asp:HiddenField ID="oldRegionIdField" runat="server" />
  <asp:HiddenField ID="txtXMID" runat="server" />
  <asp:HiddenField ID="txtOLDXM" runat="server" />
  <asp:HiddenField ID="txtZDM" runat="server" />
  <asp:HiddenField ID="txtSMID" runat="server" />
  <asp:HiddenField ID="txtSQR" runat="server" />
  <asp:HiddenField ID="txtSQRGH" runat="server" />
  <asp:HiddenField ID="txtZDQRRGH" runat="server" />
  <asp:HiddenField ID="txtSQRID" runat="server" />
  <asp:HiddenField ID="applyDateField" runat="server" />
  <asp:HiddenField ID="txtYBJDIDS" runat="server" />
  <asp:HiddenField ID="txtZT" runat="server" />
  <asp:HiddenField ID="txtLogicValid" runat="server" />
  <asp:HiddenField ID="txtOldJGBID" runat="server" />
  <asp:HiddenField ID="txtRefOldJGBBJ" runat="server" />
  <asp:HiddenField ID="txtPTBB" runat="server" />
  <asp:HiddenField ID="txtBGQKHID" runat="server" />
  <asp:HiddenField ID="txtBGQKH" runat="server" />
  <asp:HiddenField ID="txtFZBZ" runat="server" />
  <asp:HiddenField ID="ApplicantRequestNoField" runat="server" />
  <asp:HiddenField ID="txtHidKHID" runat="server" />
  <asp:HiddenField ID="txtIsWebCtrl" runat="server" />
</asp:Content>
