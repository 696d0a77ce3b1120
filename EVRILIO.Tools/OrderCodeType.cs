namespace EVRILIO.Tools
{
    /// <summary>
    /// 单据编码类型
    /// </summary>
    public class OrderCodeType
    {
        #region 精品维修

        /// <summary>
        /// 服务精品项目
        /// </summary>
        public static readonly string 服务精品项目 = "4001";

        /// <summary>
        /// 服务精品套餐
        /// </summary>
        public static readonly string 服务精品套餐 = "4002";

        /// <summary>
        /// 服务日产定期保养模板
        /// </summary>
        public static readonly string 服务日产定期保养模板 = "4003";

        /// <summary>
        /// 服务自定义估价单模板
        /// </summary>
        public static readonly string 服务自定义估价单模板 = "4004";

        /// <summary>
        /// 服务活动编号
        /// </summary>
        public static readonly string 服务活动编号 = "4005";

        /// <summary>
        /// 服务派工单号
        /// </summary>
        public static readonly string 服务派工单号 = "4006";

        /// <summary>
        /// 服务精品销售单号
        /// </summary>
        public static readonly string 服务精品销售单号 = "4007";

        /// <summary>
        /// 服务理赔单号
        /// </summary>
        public static readonly string 服务理赔单号 = "4008";

        /// <summary>
        /// 服务维修退料申请单号
        /// </summary>
        public static readonly string 服务维修退料申请单号 = "4009";

        /// <summary>
        /// 服务保修鉴定申请单号
        /// </summary>
        public static readonly string 服务保修鉴定申请单号 = "4011";

        /// <summary>
        /// 服务保修鉴定登记单号
        /// </summary>
        public static readonly string 服务保修鉴定登记单号 = "4012";

        /// <summary>
        /// 服务新车准备单号
        /// </summary>
        public static readonly string 服务新车准备单号 = "4013";

        /// <summary>
        /// 服务免费保养单号
        /// </summary>
        public static readonly string 服务免费保养单号 = "4014";

        /// <summary>
        /// 保养无忧套餐销售编号
        /// </summary>
        public static readonly string 服务保养无忧套餐销售 = "4010";

        /// <summary>
        /// 旧件运输登记托运单号
        /// </summary>
        public static readonly string 旧件运输登记托运单号 = "4015";

        /// <summary>
        /// 服务协议单号
        /// </summary>
        public static readonly string 服务协议单号 = "4016";

        /// <summary>
        /// 预约估价单流水号
        /// </summary>
        public static readonly string 预约估价单流水号 = "4018";

        /// <summary>
        /// 预约跟踪单号
        /// </summary>
        public static readonly string 预约跟踪单号 = "4019";

        /// <summary>
        /// 机修工具库存编号
        /// </summary>
        public static readonly string 机修工具库存编号 = "4020";

        /// <summary>
        /// 钣喷工具库存编号
        /// </summary>
        public static readonly string 钣喷工具库存编号 = "4021";

        /// <summary>
        /// 工具保养单号
        /// </summary>
        public static readonly string 工具保养单号 = "4022";

        /// <summary>
        /// 供应商交换品订购单号
        /// </summary>
        public static readonly string 供应商交换品订购单号 = "4023";
        /// <summary>
        /// 保修申请同意编号
        /// </summary>
        public static readonly string 保修申请同意编号 = "4024";

        /// <summary>
        /// 服务精品退料申请单号
        /// </summary>
        public static readonly string 服务精品退料申请单号 = "4025";

        #endregion

        #region 备件物流

        /// <summary>
        /// 主机厂正常订单号
        /// </summary>
        public static readonly string 主机厂正常订单号 = "2001";

        /// <summary>
        /// 专营店备件采购紧急订单号
        /// </summary>
        public static readonly string 专营店备件采购紧急订单号 = "2002";

        /// <summary>
        /// 专营店备件外购订单号
        /// </summary>
        public static readonly string 专营店备件外购订单号 = "2003";

        /// <summary>
        /// 其他类型采购订单编码
        /// </summary>
        public static readonly string 其他类型采购订单编码 = "2054";

        /// <summary>
        /// 物流商流订单
        /// </summary>
        public static readonly string 物流商流订单 = "2060";

        /// <summary>
        /// 化学品订单
        /// </summary>
        public static readonly string 化学品订单 = "2061";

        /// <summary>
        /// 特定备件正常订单
        /// </summary>
        public static readonly string 特定备件正常订单 = "2062";

        /// <summary>
        /// 特定备件紧急订单
        /// </summary>
        public static readonly string 特定备件紧急订单 = "2063";
        /// <summary>
        /// 备件订单暂存批次号
        /// </summary>
        public static readonly string 备件订单暂存批次号 = "2065";

        /// <summary>
        /// 内部领用单
        /// </summary>
        public static readonly string 内部领用单 = "2006";
        
        /// <summary>
        /// 内部领用出库
        /// </summary>
        public static readonly string 内部领用出库 = "2007";

        /// <summary>
        /// 内部领用退库申请
        /// </summary>
        public static readonly string 内部领用退库申请 = "2008";

        /// <summary>
        /// 内部领用出库退货
        /// </summary>
        public static readonly string 内部领用出库退货 = "2009";

        /// <summary>
        /// 辅料领用单
        /// </summary>
        public static readonly string 辅料领用单 = "2010";

        /// <summary>
        /// 辅料领用出库
        /// </summary>
        public static readonly string 辅料领用出库 = "2011";

        /// <summary>
        /// 辅料领用退库申请
        /// </summary>
        public static readonly string 辅料领用退库申请 = "2012";

        /// <summary>
        /// 辅料领用出库退货
        /// </summary>
        public static readonly string 辅料领用出库退货 = "2013";

        /// <summary>
        /// 网点调拨单
        /// </summary>
        public static readonly string 网点调拨单 = "2014";

        /// <summary>
        /// 网点调拨出库
        /// </summary>
        public static readonly string 网点调拨出库 = "2015";

        /// <summary>
        /// 网点调拨退货申请
        /// </summary>
        public static readonly string 网点调拨退货申请 = "2016";

        /// <summary>
        /// 网点调拨出库退货
        /// </summary>
        public static readonly string 网点调拨出库退货 = "2017";

        /// <summary>
        /// 报废单
        /// </summary>
        public static readonly string 报废单 = "2018";

        /// <summary>
        /// 报废备件出库
        /// </summary>
        public static readonly string 报废备件出库 = "2019";

        /// <summary>
        /// 备件盘点单
        /// </summary>
        public static readonly string 备件盘点单 = "2020";

        /// <summary>
        /// 备件盘亏出库
        /// </summary>
        public static readonly string 备件盘亏出库 = "2021";

        /// <summary>
        /// 维修出库
        /// </summary>
        public static readonly string 维修出库 = "2023";

        /// <summary>
        /// 维修退库
        /// </summary>
        public static readonly string 维修退库 = "2024";

        /// <summary>
        /// 备件月结单
        /// </summary>
        public static readonly string 备件月结单 = "2025";

        /// <summary>
        /// 备件发票核对
        /// </summary>
        public static readonly string 备件发票核对 = "2026";

        /// <summary>
        /// 备件移库单
        /// </summary>
        public static readonly string 备件移库单 = "2027";

        /// <summary>
        /// 备件移库入库单
        /// </summary>
        public static readonly string 备件移库入库单 = "2028";

        /// <summary>
        /// 备件移库出库单
        /// </summary>
        public static readonly string 备件移库出库单 = "2029";


        /// <summary>
        /// 售后精品销售出库
        /// </summary>
        public static readonly string 售后精品销售出库 = "2031";
        /// <summary>
        /// 新车精品销售出库
        /// </summary>
        public static readonly string 新车精品销售出库 = "2033";


        /// <summary>
        /// 售后精品出库退货
        /// </summary>
        public static readonly string 售后精品出库退货 = "2032";
        /// <summary>
        /// 新车精品出库退货
        /// </summary>
        public static readonly string 新车精品出库退货 = "2099";

        /// <summary>
        /// 网点内部调拨单制作
        /// </summary>
        public static readonly string 网点内部调拨单制作 = "2040";

        /// <summary>
        /// 网点内部调拨出库
        /// </summary>
        public static readonly string 网点内部调拨出库 = "2041";

        /// <summary>
        /// 网点内部调拨退货申请
        /// </summary>
        public static readonly string 网点内部调拨退货申请 = "2059";

        /// <summary>
        /// 网点内部调拨出库退货
        /// </summary>
        public static readonly string 网点内部调拨出库退货 = "2098";

        /// <summary>
        /// 缺件登记单
        /// </summary>
        public static readonly string 缺件登记单 = "2050";
        
        /// <summary>
        /// 备件收货单
        /// </summary>
        public static readonly string 备件收货单 = "2051";

        /// <summary>
        /// 备件订单审核批次号
        /// </summary>
        public static readonly string 备件订单审核批次号 = "2055";


        /// <summary>
        /// 专营店备件供应商编码
        /// </summary>
        public static readonly string 专营店备件供应商编码 = "2056";

        /// <summary>
        /// 主机厂折扣单
        /// </summary>
        public static readonly string 主机厂折扣单 = "2057";

        /// <summary>
        /// 主机厂调拨单
        /// </summary>
        public static readonly string 主机厂调拨单 = "2058";

        /// <summary>
        /// 专营店备件库位调整单
        /// </summary>
        public static readonly string 专营店备件库位调整单 = "2064";

        /// <summary>
        /// 结算单号
        /// </summary>
        public static readonly string 结算单号 = "2071";

        /// <summary>
        /// 结算单号批次
        /// </summary>
        public static readonly string 结算单号批次 = "2072";

        /// <summary>
        /// 专营店调拨客户编码
        /// </summary>
        public static readonly string 专营店调拨客户编码 = "2073";

        /// <summary>
        /// 网点调拨单取消
        /// </summary>
        public static readonly string 网点调拨单取消 = "2074";
        /// <summary>
        /// 备件采购入库发票核对单
        /// </summary>
        public static readonly string 备件采购入库发票核对单 = "2075";

        /// <summary>
        /// 备件价格修改文号
        /// </summary>
        public static readonly string 备件价格修改文号 = "2076";

        /// <summary>
        /// 备件收款
        /// </summary>
        public static readonly string 备件收款 = "2102";

        /// <summary>
        /// 备件退款
        /// </summary>
        public static readonly string 备件退款 = "2103";

        /// <summary>
        /// 专营店内部调拨取消
        /// </summary>
        public static readonly string 专营店内部调拨取消 = "2105";

        /// <summary>
        /// 专营店间调拨取消
        /// </summary>
        public static readonly string 专营店间调拨取消 = "2106";

        /// <summary>
        /// 主机厂出库单号
        /// </summary>
        public static readonly string 主机厂出库单号 = "2109";

        /// <summary>
        /// 主机厂入库单号
        /// </summary>
        public static readonly string 主机厂入库单号 = "2108";

        /// <summary>
        /// 主机厂备件仓库编码
        /// </summary>
        public static readonly string 主机厂备件仓库编码 = "PA_WAREHOUSE_CODE";

        /// <summary>
        /// 服务二网备件采购单
        /// </summary>
        public static readonly string 服务二网备件采购单 = "PA2034";

        /// <summary>
        /// 服务二网销售出库
        /// </summary>
        public static readonly string 服务二网销售出库 = "PA2035";

        /// <summary>
        /// 服务二网销售出库退货
        /// </summary>
        public static readonly string 服务二网销售出库退货 = "PA2036";

        #endregion

        #region 设置入库/出库规则

        /// <summary>
        /// 主机厂物流商流出库
        /// </summary>
        public static readonly string 主机厂物流商流出库 = "2089";
        /// <summary>
        /// 主机厂物流商流入库
        /// </summary>
        public static readonly string 主机厂物流商流入库 = "2090";
        /// <summary>
        /// 主机厂采购入库
        /// </summary>
        public static readonly string 主机厂采购入库 = "2081";
        /// <summary>
        /// 允许外购主机厂备件采购入库
        /// </summary>
        public static readonly string 允许外购主机厂备件采购入库 = "2082";
        /// <summary>
        /// 专营店调拨入库
        /// </summary>
        public static readonly string 专营店调拨入库 = "2083";
        /// <summary>
        /// 自定义备件采购入库
        /// </summary>
        public static readonly string 自定义备件采购入库 = "2084";
        /// <summary>
        /// 物流商流采购入库
        /// </summary>
        public static readonly string 物流商流采购入库 = "2085";
        /// <summary>
        /// 专营店内部调拨入库
        /// </summary>
        public static readonly string 专营店内部调拨入库 = "2087";
        /// <summary>
        /// 盘盈入库
        /// </summary>
        public static readonly string 盘盈入库 = "2088";
        /// <summary>
        /// 服务二网采购入库
        /// </summary>
        public static readonly string 服务二网采购入库 = "PA2037";
        /// <summary>
        /// 主机厂采购入库退货
        /// </summary>
        public static readonly string 主机厂采购入库退货 = "2091";
        /// <summary>
        /// 允许外购主机厂备件采购入库退货
        /// </summary>
        public static readonly string 允许外购主机厂备件采购入库退货 = "2092";
        /// <summary>
        /// 专营店调拨入库退货
        /// </summary>
        public static readonly string 专营店调拨入库退货 = "2093";
        /// <summary>
        /// 自定义备件采购入库退货
        /// </summary>
        public static readonly string 自定义备件采购入库退货 = "2094";
        /// <summary>
        /// 物流商流采购入库退货
        /// </summary>
        public static readonly string 物流商流采购入库退货 = "2095";
        /// <summary>
        /// 专营店内部调拨入库退货
        /// </summary>
        public static readonly string 专营店内部调拨入库退货 = "2097";

        /// <summary>
        /// 服务二网采购入库退货
        /// </summary>
        public static readonly string 服务二网采购入库退货 = "PA2038";

        /// <summary>
        /// 主机厂备件出库
        /// </summary>
        public static readonly string 主机厂备件出库 = "2104";
        #endregion

        #region 车辆销售

        /// <summary>
        /// 汽车采购单
        /// </summary>
        public static readonly string 汽车采购单 = "1011";

        /// <summary>
        /// 特殊采购单 
        /// </summary>
        public static readonly string 特殊采购单 = "1523";

        /// <summary>
        /// 汽车专营店销货退回单
        /// </summary>
        public static readonly string 汽车专营店销货退回单 = "1012";

        /// <summary>
        /// 进口车汇总单
        /// </summary>
        public static readonly string 进口车汇总单 = "1023";

        /// <summary>
        /// 二级网点采购需求单
        /// </summary>
        public static readonly string 二级网点采购需求单 = "1016";

        /// <summary>
        /// 汽车调入申请单
        /// </summary>
        public static readonly string 汽车调入申请单 = "1005";

        /// <summary>
        /// 来店登记编码
        /// </summary>
        public static readonly string 来店登记编码 = "1507";

        /// <summary>
        /// 优惠申请单
        /// </summary>
        public static readonly string 优惠申请单 = "1020";

        /// <summary>
        /// 意向客户编码
        /// </summary>
        public static readonly string 意向客户编码 = "1502";

        /// <summary>
        /// 营销活动编码
        /// </summary>
        public static readonly string 营销活动编码 = "5503";

        /// <summary>
        /// 发票申请单
        /// </summary>
        public static readonly string 发票申请单 = "1022";

        /// <summary>
        /// 红票申请单
        /// </summary>
        public static readonly string 红票申请单="1513";

        /// <summary>
        /// 其他销售单
        /// </summary>
        public static readonly string 其他销售单 = "1514";

        /// <summary>
        /// 收款汇总单号
        /// </summary>
        public static readonly string 收款汇总单号 = "1519";

        /// <summary>
        /// 贴现汇总单号
        /// </summary>
        public static readonly string 贴现汇总单号 = "1520";

        /// <summary>
        /// 背书汇总单号
        /// </summary>
        public static readonly string 背书汇总单号 = "1521";

        /// <summary>
        /// 专营店贴息汇总单号
        /// </summary>
        public static readonly string 专营店贴息汇总单号 = "1522";

        /// <summary>
        /// 其他销售发票汇总单
        /// </summary>
        public static readonly string 其他销售发票汇总单 = "1515";

        /// <summary>
        /// 销售发票汇总单
        /// </summary>
        public static readonly string 销售发票汇总单 = "1516";
        
        /// <summary>
        /// 收款单复核
        /// </summary>
        public static readonly string 收款单复核 = "1517";

        /// <summary>
        /// 收款单审核
        /// </summary>
        public static readonly string 收款单审核 = "1518";

        /// <summary>
        /// 客户回访单
        /// </summary>
        public static readonly string 客户回访单 = "5001";

        /// <summary>
        /// 试乘试驾信息单
        /// </summary>
        public static readonly string 试乘试驾信息单 = "1511";

        /// <summary>
        /// 试乘试驾反馈单
        /// </summary>
        public static readonly string 试乘试驾反馈单 = "1512";

        /// <summary>
        /// 专营店客户编码
        /// </summary>
        public static readonly string 专营店客户编码 = "5507";

        /// <summary>
        /// 预收款账户编码
        /// </summary>
        public static readonly string 预收款账户编码 = "9017";
        /// <summary>
        /// 专营店客户销退单
        /// </summary>
        public static readonly string 专营店客户销退单 = "1017";
        /// <summary>
        /// 销售订单退订单编码
        /// </summary>
        public static readonly string 销售订单退订单编码 = "9018";
        /// <summary>
        /// 新车精品销售单
        /// </summary>
        public static readonly string 新车精品销售单 = "1018";
        /// <summary>
        /// 代办服务销售单
        /// </summary>
        public static readonly string 代办服务销售单 = "1019";

        /// <summary>
        /// 销售订单
        /// </summary>
        public static readonly string 销售订单 = "1009";

        /// <summary>
        /// 销售合同
        /// </summary>
        public static readonly string 销售合同 = "1010";
        /// <summary>
        /// 大客户销售订单
        /// </summary>
        public static readonly string 大客户销售订单 = "1524";

        /// <summary>
        /// 大客户销售合同
        /// </summary>
        public static readonly string 大客户销售合同 = "1525";

        /// <summary>
        /// 整车入库单
        /// </summary>
        public static readonly string 整车入库单 = "1001";

        /// <summary>
        /// 整车出库单
        /// </summary>
        public static readonly string 整车出库单 = "1002";

        /// <summary>
        /// 整车移库单
        /// </summary>
        public static readonly string 整车移库单 = "1013";

        /// <summary>
        /// 汽车验收入库单
        /// </summary>
        public static readonly string 汽车验收入库单 = "1015";

        /// <summary>
        /// 大客户结算报备单
        /// </summary>
        public static readonly string 大客户结算报备单 = "BC0001";

        /// <summary>
        /// 大客户结算基本政策号
        /// </summary>
        public static readonly string 大客户结算基本政策号 = "BC0002";

        /// <summary>
        /// 专营店收款单
        /// </summary>
        public static readonly string 专营店收款单 = "6004";

        /// <summary>
        /// 维修结算单
        /// </summary>
        public static readonly string 维修结算单 = "6003";

        #endregion

        #region 仓储管理

        /// <summary>
        /// 手工拣货单号
        /// </summary>
        public static readonly string 拣货单号L = "PLB0001-L";
        /// <summary>
        /// 自动拣货单号
        /// </summary>
        public static readonly string 拣货单号D = "PLB0001-D";
        /// <summary>
        /// 波次拣货单号
        /// </summary>
        public static readonly string 拣货单号B = "PLB0001-B";
        /// <summary>
        /// 盘点指导单号
        /// </summary>
        public static readonly string 盘点指导单号 = "PLB0002";
        /// <summary>
        /// 入库指导单号
        /// </summary>
        public static readonly string 入库指导单号 = "PLB0003";
        /// <summary>
        /// 包装指示票号
        /// </summary>
        public static readonly string 包装指示票号 = "PLB0004";
        /// <summary>
        /// 上架指示票号
        /// </summary>
        public static readonly string 上架指示票号 = "PLB0005";
        /// <summary>
        /// 入库单号
        /// </summary>
        public static readonly string 入库单号 = "PLB0006";
        /// <summary>
        /// 入库退库单号
        /// </summary>
        public static readonly string 入库退库单号 = "PLB0007";
        /// <summary>
        /// 转换单号
        /// </summary>
        public static readonly string 转换单号 = "PLB0008";
        /// <summary>
        /// 托运单号
        /// </summary>
        public static readonly string 托运单号 = "PLB0009";
        /// <summary>
        /// 出库单号
        /// </summary>
        public static readonly string 出库单号 = "PLB0010";
        /// <summary>
        /// 出库退库单号
        /// </summary>
        public static readonly string 出库退库单号 = "PLB0011";
        /// <summary>
        /// 出库指导单号
        /// </summary>
        public static readonly string 出库指导单号 = "PLB0012";
        /// <summary>
        /// 包材入库单号
        /// </summary>
        public static readonly string 包材入库单号 = "PLB0013";
        /// <summary>
        /// 包材入库退库单号
        /// </summary>
        public static readonly string 包材入库退库单号 = "PLB0014";
        /// <summary>
        /// 包材出库单号
        /// </summary>
        public static readonly string 包材出库单号 = "PLB0015";
        /// <summary>
        /// 包材出库退库单号
        /// </summary>
        public static readonly string 包材出库退库单号 = "PLB0016";
        
        /// <summary>
        /// 可用库存调整单号
        /// </summary>
        public static readonly string 可用库存调整单号 = "PLB0017";
        #endregion

    }
}
