namespace EVRILIO.Tools.ConstantHandle.SparePart
{
    /// <summary>
    /// 服务二网备件出入库类型
    /// </summary>
    public class InOutType
    {
        #region 专营店入库  
        /// <summary>
        /// 专营店入库 主机厂采购入库
        /// </summary>
        public const string 专营店入库_主机厂采购入库="1";
        /// <summary>
        /// 服务二网pda  入库 允许外购主机厂备件采购入库
        /// </summary>
        public const string 专营店入库_允许外购主机厂备件采购入库 = "2" ;
        /// <summary>
        /// 专营店入库 专营店调拨(1级经销商配件调拨入库)
        /// </summary>
        public const string 专营店入库_专营店调拨入库 = "3";
        /// <summary>
        /// 专营店入库 自定义备件采购入库
        /// </summary>
        public const string 专营店入库_自定义备件采购入库 = "4";
        /// <summary>
        /// 专营店入库 物流商流采购入库
        /// </summary>
        public const string 专营店入库_物流商流采购入库 = "5";
        /// <summary>
        /// 专营店入库 专营店内部调拨(非一级经销商配件调拨) 
        /// </summary>
        public const string 专营店入库_专营店内部调拨入库 = "7";
        /// <summary>
        /// 专营店入库 盘盈入库 
        /// </summary>
        public const string 专营店入库_盘盈入库 = "8";
        /// <summary>
        /// 专营店入库 服务二网采购入库
        /// </summary>
        public const string 专营店入库_服务二网采购入库 = "9";
        #endregion

        #region 专营店入库退库
        /// <summary>
        /// 专营店入库  主机厂采购入库退货
        /// </summary>
        public const string 专营店入库退库_主机厂采购入库退货 = "101";
        /// <summary>
        /// 服务二网pda  入库 允许外购主机厂备件采购入库退库
        /// </summary>
        public const string 专营店入库退库_允许外购主机厂备件采购入库退货 = "102";
        /// <summary>
        /// 专营店入库  专营店调拨(1级经销商配件调拨)
        /// </summary>
        public const string 专营店入库退库_专营店调拨入库退货 = "103";
        /// <summary>
        /// 专营店入库  自定义备件采购入库退货 
        /// </summary>
        public const string 专营店入库退库_自定义备件采购入库退货 = "104";
        /// <summary>
        /// 专营店入库  物流商流采购入库 退货
        /// </summary>
        public const string 专营店入库退库_物流商流采购入库退货 = "105";
        /// <summary>
        /// 专营店入库   专营店内部调拨(非一级经销商配件调拨) 退货 
        /// </summary>
        public const string 专营店入库退库_专营店内部调拨入库退货 = "107";

        /// <summary>
        /// 专营店入库   服务二网采购入库退货
        /// </summary>
        public const string 专营店入库退库_服务二网采购入库退货 = "109";
        #endregion

        #region 专营店出库
        /// <summary>
        /// 专营店出库  服务维修值出库(消耗出库--车辆维修) 
        /// </summary>
        public const string 专营店出库_维修出库 = "1";
        /// <summary>
        /// 专营店出库  售后精品出库（销售出库）
        /// </summary>
        public const string 专营店出库_售后精品销售出库 = "2";
        /// <summary>
        /// 专营店出库 网点调拨出库（1级经销商配件调拨出库）
        /// </summary>
        public const string 专营店出库_网点调拨出库 = "3";
        /// <summary>
        /// 专营店出库 内部领用出库
        /// </summary>
        public const string 专营店出库_内部领用出库 = "4";
        /// <summary>
        /// 专营店出库 辅料领用出库
        /// </summary>
        public const string 专营店出库_辅料领用出库 = "5";
        /// <summary>
        /// 专营店出库 报废出库(报废服务二网备件) 
        /// </summary>
        public const string 专营店出库_报废出库 = "6";
        /// <summary>
        /// 专营店出库 网点内部调拨出库  
        /// </summary>
        public const string 专营店出库_网点内部调拨出库 = "7";
        /// <summary>
        /// 专营店出库 盘亏出库  
        /// </summary>
        public const string 专营店出库_盘亏出库 = "8";
        /// <summary>
        /// 专营店出库 新车精品销售出库
        /// </summary>
        public const string 专营店出库_新车精品销售出库 = "9";
        /// <summary>
        /// 专营店出库 服务二网销售出库
        /// </summary>
        public const string 专营店出库库_服务二网销售出库="10";
        #endregion

        #region 专营店出库退库
        /// <summary>
        /// 专营店出库 服务维修值出库(消耗出库--车辆维修) 退货 
        /// </summary>
        public const string 专营店出库退库_维修出库退货 = "101";
        /// <summary>
        /// 专营店出库 售后精品出库（销售出库）退货
        /// </summary>
        public const string 专营店出库退库_售后精品出库退货 = "102";
        /// <summary>
        /// 专营店出库 网点调拨出库（1级经销商配件调拨出库）退货
        /// </summary>
        public const string 专营店出库退库_网点调拨出库退货 = "103";
        /// <summary>
        /// 专营店出库 内部领用出库 退货
        /// </summary>
        public const string 专营店出库退库_内部领用出库退货 = "104";
        /// <summary>
        /// 专营店出库 辅料领用出库 退货
        /// </summary>
        public const string 专营店出库退库_辅料领用出库退货 = "105";
        /// <summary>
        /// 专营店出库 新车精品销售出库 退货
        /// </summary>
        public const string 专营店出库退库_新车精品出库退货 = "109";
        #endregion 

        #region 主机厂出库
        /// <summary>
        /// 主机厂出库 正常出库
        /// </summary>
        public const string 主机厂出库_正常出库 = "P01";
        /// <summary>
        /// 主机厂出库 备件转生产件出库
        /// </summary>
        public const string 主机厂出库_备件转生产件出库 = "P03";
        /// <summary>
        /// 主机厂出库 内部领用出库
        /// </summary>
        public const string 主机厂出库_内部领用出库 = "P07";
        /// <summary>
        /// 主机厂出库 报废出库
        /// </summary>
        public const string 主机厂出库_报废出库 = "P09";
        /// <summary>
        /// 主机厂出库 盘亏出库
        /// </summary>
        public const string 主机厂出库_盘亏出库 = "P11";
        /// <summary>
        /// 主机厂出库 分库补货出库
        /// </summary>
        public const string 主机厂出库_分库补货出库 = "P13";
        /// <summary>
        /// 主机厂出库 委外加工出库
        /// </summary>
        public const string 主机厂出库_委外加工出库 = "P17";
        /// <summary>
        /// 主机厂出库 二次加工出库
        /// </summary>
        public const string 主机厂出库_二次加工出库 = "P23";
        /// <summary>
        /// 主机厂出库 紧急补货出库
        /// </summary>
        public const string 主机厂出库_紧急出库 = "PU1";
        /// <summary>
        /// 主机厂出库 折扣出库
        /// </summary>
        public const string 主机厂出库_折扣出库 = "DISCOUNT";
        #endregion

        #region 主机厂出库退库
        /// <summary>
        /// 主机厂出库 退库单 
        /// </summary>
        public const string 主机厂出库_退库单 = "P02";
        /// <summary>
        /// 主机厂出库 备件转生产件出库退库
        /// </summary>
        public const string 主机厂出库_备件转生产件出库退库 = "P04";
        /// <summary>
        /// 主机厂出库 内部领用出库退库
        /// </summary>
        public const string 主机厂出库_内部领用出库退库 = "P08";
        /// <summary>
        /// 主机厂出库 报废出库退库
        /// </summary>
        public const string 主机厂出库_报废出库退库 = "P10";
        /// <summary>
        /// 主机厂出库 分库补货出库退库
        /// </summary>
        public const string 主机厂出库_分库补货出库退库 = "P14";
        /// <summary>
        /// 主机厂出库 委外加工出库退库
        /// </summary>
        public const string 主机厂出库_委外加工出库退库 = "P18";
        /// <summary>
        /// 主机厂出库 二次加工出库退库
        /// </summary>
        public const string 主机厂出库_二次加工出库退库 = "P24";
        #endregion
    }
}
