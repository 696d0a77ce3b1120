namespace EVRILIO.Tools
{
	/// <summary>
	/// Holds the category codes that other modules pass in to fetch drop-down values and status
	/// lists from the lookup tables. Each value must match a category code stored in those tables
	/// exactly, since a code with no rows behind it gives an empty list rather than an error here.
	/// The first two letters group the codes by area: PA for spare parts, ordering, stock and
	/// settlement, SE for service, DB and FI for shared and finance categories, and UC for used-car
	/// trading. Callers look codes up by value, so the order of declarations carries no meaning and
	/// new members can go anywhere. Because these are const fields, the compiler copies each value
	/// into every assembly that uses it. If a value changes, every dependent assembly must be
	/// rebuilt, or it keeps sending the old code. All members are constants, so callers read them
	/// through the type name and never need an instance.
	/// </summary>
	public class LookupType
	{
		/// <summary>
		/// 供应商类别
		/// </summary>
		public const string 供应商类别 = "PA0001";

		/// <summary>
		/// 备件与生产件对应关系代码
		/// </summary>
		public const string 备件与生产件对应关系代码 = "PA0002";

		/// <summary>
		/// 互换码
		/// </summary>
		public const string 互换码 = "PA0003";

		/// <summary>
		/// 积压月份计算类型
		/// </summary>
		public const string 积压月份计算类型 = "PA0004";

		/// <summary>
		/// 采购开关
		/// </summary>
		public const string 采购开关 = "PA0005";

		/// <summary>
		/// 库存开关
		/// </summary>
		public const string 库存开关 = "PA0006";

		/// <summary>
		/// 销售开关
		/// </summary>
		public const string 销售开关 = "PA0007";

		/// <summary>
		/// 备件品牌
		/// </summary>
		public const string 备件品牌 = "PA0008";

		/// <summary>
		/// 备件状态
		/// </summary>
		public const string 备件状态 = "PA0009";

		/// <summary>
		/// 紧急类型
		/// </summary>
		public const string 紧急类型 = "PA0010";

		/// <summary>
		/// 备件数字与字母对应关系
		/// </summary>
		public const string 备件数字与字母对应关系 = "PA0011";

		/// <summary>
		/// 取整方式
		/// </summary>
		public const string 取整方式 = "PA0012";

		/// <summary>
		/// 常用件自动计算类型
		/// </summary>
		public const string 常用件自动计算类型 = "PA0013";

		/// <summary>
		/// 库存共享专营店类型
		/// </summary>
		public const string 库存共享专营店类型 = "PA0014";

		/// <summary>
		/// 备件订货目标类型
		/// </summary>
		public const string 备件订货目标类型 = "PA0015";

		/// <summary>
		/// 订单状态
		/// </summary>
		public const string 订单状态 = "PA0016";

		/// <summary>
		/// 订单来源
		/// </summary>
		public const string 订单来源 = "PA0017";

		/// <summary>
		/// 备件来源
		/// </summary>
		public const string 备件来源 = "PA0018";

		/// <summary>
		/// 入库状态
		/// </summary>
		public const string 入库状态 = "PA0019";

		/// <summary>
		/// 入库方式
		/// </summary>
		public const string 入库方式 = "PA0020";

		/// <summary>
		/// 入库退货方式
		/// </summary>
		public const string 入库退货方式 = "PA0021";

		/// <summary>
		/// 出库方式
		/// </summary>
		public const string 出库方式 = "PA0022";

		/// <summary>
		/// 出库退货方式
		/// </summary>
		public const string 出库退货方式 = "PA0023";

		/// <summary>
		/// 出库类型
		/// </summary>
		public const string 出库类型 = "PA0024";

		/// <summary>
		/// 备件采购订单类型
		/// </summary>
		public const string 备件采购订单类型 = "PA0025";

		/// <summary>
		/// 备件运输方式
		/// </summary>
		public const string 备件运输方式 = "PA0026";

		/// <summary>
		/// 物流商流分类
		/// </summary>
		public const string 物流商流分类 = "PA0027";

		/// <summary>
		/// 按是否有无车系
		/// </summary>
		public const string 按是否有无车系 = "PA0028";

		/// <summary>
		/// 价格审核状态
		/// </summary>
		public const string 价格审核状态 = "PA0029";

		/// <summary>
		/// 备件属性
		/// </summary>
		public const string 备件属性 = "PA0030";

		/// <summary>
		/// 主机厂库存状态
		/// </summary>
		public const string 主机厂库存状态 = "PA0031";

		/// <summary>
		/// 到款类型
		/// </summary>
		public const string 到款类型 = "PA0032";

		/// <summary>
		/// 备件所有者类型
		/// </summary>
		public const string 备件所有者类型 = "PA0033";
        
        /// <summary>
		/// 订单自动审核开关设置
		/// </summary>
		public const string 订单自动审核开关设置 = "PA0035";

		/// <summary>
		/// 专营店帐户资金来源
		/// </summary>
		public const string 专营店帐户资金来源 = "PA0036";

		/// <summary>
		/// 易损件类型
		/// </summary>
		public const string 易损件类型 = "PA0037";

		/// <summary>
		/// 欠拨变动类型
		/// </summary>
		public const string 欠拨变动类型 = "PA0038";

		/// <summary>
		/// 零件状态
		/// </summary>
		public const string 零件状态 = "PA0039";

		/// <summary>
		/// 日志操作类型
		/// </summary>
		public const string 日志操作类型 = "PA0040";
		
		/// <summary>
		/// 跨品牌使用类别
		/// </summary>
		public const string 跨品牌使用类别 = "PA0042";
		
		/// <summary>
		/// 调拨类型
		/// </summary>
		public const string 调拨类型 = "PA0043";
		
		/// <summary>
		/// 调拨状态
		/// </summary>
		public const string 调拨状态 = "PA0044";
		
		/// <summary>
		/// 订单审核类型
		/// </summary>
		public const string 订单审核类型 = "PA0045";
		
		/// <summary>
		/// 供应商类型
		/// </summary>
		public const string 供应商类型 = "PA0046";
		
		/// <summary>
		/// 欠拨审核的订单类型
		/// </summary>
		public const string 欠拨审核的订单类型 = "PA0047";
		
		/// <summary>
		/// 订单审核的时间
		/// </summary>
		public const string 订单审核的时间 = "PA0048";
		
		/// <summary>
		/// 备件公共车系标识
		/// </summary>
		public const string 备件公共车系标识 = "PA0049";
		
		/// <summary>
		/// 备货单备货状态
		/// </summary>
		public const string 备货单备货状态 = "PA0050";
        
        /// <summary>
		/// 备件的包装属性
		/// </summary>
        public const string 备件的包装属性 = "PA0051";
        
        /// <summary>
		/// 支给类型
		/// </summary>
        public const string 支给类型 = "PA0052";
        
        /// <summary>
		/// KPI类型
		/// </summary>
        public const string KPI类型 = "PA0053";
        
        /// <summary>
		/// 审核状态
		/// </summary>
        public const string 审核状态 = "PA0054";
        
         /// <summary>
		/// 财务结算参数
		/// </summary>
        public const string 财务结算参数 = "PA0055";

		/// <summary>
		/// 成本系数
		/// </summary>
        public const string 成本系数 = "PA0057";

		/// <summary>
		/// MAPPING类别
		/// </summary>
        public const string MAPPING类别 = "PA0058";

        /// <summary>
        /// 主机厂出库类别
        /// </summary>
        public const string 主机厂出库类别 = "PA0059";
        
		/// <summary>
		/// SE0005  TTS/TTB
		/// </summary>
        public const string 业务类别 = "SE0005";

		/// <summary>
		/// SE0010 // 维修类别 普通维修/保险维修
		/// </summary>
        public const string 维修类别 = "SE0010";

		/// <summary>
		/// SE0022    	// TSR/SSR
		/// </summary>
        public const string 付费性质 = "SE0022";
		
		/// <summary>
		/// 	PA0060 --折扣单所属期间
		/// </summary>
        public const string 折扣单所属期间 = "PA0060";
		
		/// <summary>
		/// 技术文件导入记录类型
		/// </summary>
        public const string 技术文件导入记录类型 = "PA0061";
		/// <summary>
		/// 缺件审核状态
		/// </summary>
		public const string 缺件审核状态 = "PA0063";
		/// <summary>
		/// 缺件来源
		/// </summary>
		public const string 缺件来源 = "PA0064";
		/// <summary>
		/// 缺件关联类型
		/// </summary>
		public const string 关联类型 = "PA0065";
		
		/// <summary>
		/// 缺件分配排序类型
		/// </summary>
		public const string 缺件分配排序类型 = "PA0067";
		/// <summary>
		/// 共享备件范围类型
		/// </summary>
		public const string 共享备件范围类型 = "PA0069";
		
		/// <summary>
		/// 专营店变更价格类型
		/// </summary>
		public const string 专营店变更价格类型 = "PA0080";
		/// <summary>
		/// 分类方式
		/// </summary>
		public const string 分类方式 = "PA0081";
		
		
		/// <summary>
		/// Category code for the settlement export types. As with the other PA codes, the string
		/// must match the category code stored in the lookup table, and a rebuild of every caller
		/// is needed after any change to it.
		/// </summary>
		public const string 结算导出类型 = "PA0086";
		
		/// <summary>
		/// 数据开关
		/// </summary>
		public const string 数据开关 = "PA0092";
		
		/// <summary>
		/// 目录应用
		/// </summary>
		public const string 目录应用 = "PA0091";

		/// <summary>
        /// DB0064--是否状态
		/// </summary>
		public const string 是否状态 = "DB0064";
		
        /// <summary>
        ///PA0105--复核状态
		/// </summary>
		public const string 复核状态 = "PA0105";

		/// <summary>
        /// PA0095--备件品种类别
		/// </summary>
		public const string 备件品种类别 = "PA0095";
		
		/// <summary>
        /// PA0094--章节层级
		/// </summary>
		public const string 章节层级 = "PA0094";
		
        /// <summary>
        /// PA0070--专营店盘点方式
        /// </summary>
        public const string 专营店盘点方式 = "PA0070";

        /// <summary>
        /// PA0076--出库退货申请类型
        /// </summary>
        public const string 出库退货申请类型 = "PA0076";
             /// <summary>
        /// PA0090--专营店盘点过滤条件
        /// </summary>
        public const string 专营店盘点过滤条件 = "PA0090";
       

        /// <summary>
        /// PA0104--缺件紧急类型
        /// </summary>
        public const string 缺件紧急类型 = "PA0104";

        /// <summary>
        /// PA0108--是否发送
        /// </summary>
        public const string 是否发送 = "PA0108";
        /// <summary>
        /// 专营店类别
        /// </summary>
        public const string 专营店类别 = "DB0062";

        /// <summary>
        /// PA0110 备件日志操作类型
        /// </summary>
        public const string 备件日志操作类型 = "PA0110";
        /// <summary>
        /// 结算状态
        /// </summary>
        public const string 结算状态 = "PA0111";

        /// <summary>
        /// 他店备件库存查询类型
        /// </summary>
        public const string 他店备件库存查询类型 = "PA0112";

        /// <summary>
        /// 订货上下限类型
        /// </summary>
        public const string 订货上下限类型 = "PA0113";

        /// <summary>
        /// 主机厂入库类别
        /// </summary>
        public const string 主机厂入库类别="PA0097";
        /// <summary>
        ///  入出库类型
        /// </summary>
        public const string 入出库类型 = "PA0115";
		/// <summary>
		/// 统计类型
		/// </summary>
        public const string 统计类型 = "DB0078";

        /// <summary>
        /// PA0116--配置类别与18位码关系
        /// </summary>
        public const string 配置类别与18位码关系 = "PA0116";

        /// <summary>
        /// PA0117--车型18位码字段关系
        /// </summary>
        public const string 车型18位码字段关系 = "PA0117";

        /// <summary>
        /// PA0118--专营店等级
        /// </summary>
        public const string 专营店等级 = "PA0118";

        /// <summary>
        /// PA0119--三包订货满足率查询方式
        /// </summary>
        public const string 三包订货满足率查询方式 = "PA0119";

        /// <summary>
        /// PA0120--三包订货满足率统计方式
        /// </summary>
        public const string 三包订货满足率统计方式 = "PA0120";

        /// <summary>
        /// 收款对象
        /// </summary>
        public const string 收款对象 = "PA0121";

        /// <summary>
        /// 单据类型
        /// </summary>
        public const string 单据类型 = "PA0122";

        /// <summary>
        /// 折扣处理状态
        /// </summary>
        public const string 折扣处理状态 = "PA0123";

        /// <summary>
        /// 是否显示二网
        /// </summary>
        public const string 是否显示二网 = "PA0124";

        /// <summary>
        /// 备件退款状态
        /// </summary>
        public const string 备件退款状态 = "PA0125";
        /// <summary>
        /// 结算方式
        /// </summary>
        public const string 结算方式="FI0001";
        /// <summary>
        /// 票据类型
        /// </summary>
        public const string 票据类型="FI0002";

        /// <summary>
        /// 专营店销售统计方式
        /// </summary>
        public const string 专营店销售统计方式 = "PA0126";

        /// <summary>
        /// 专营店销售类型
        /// </summary>
        public const string 专营店销售类型 = "PA0127";

        /// <summary>
        /// 发票登记状态
        /// </summary>
       public const string 发票登记状态 = "PA0128";

       /// <summary>
       /// 折扣功能点清单
       /// </summary>
       public const string 折扣功能点清单 = "PA0129";

       /// <summary>
       /// 备货单类型
       /// </summary>
       public const string 备货单类型 = "PA0099";

       /// <summary>
       /// 月份查询
       /// </summary>
       public const string 月份查询 = "PA0131";

       /// <summary>
       /// 欠拨状态
       /// </summary>
       public const string 欠拨状态 = "PA0133";
       /// <summary>
       /// 结案状态
       /// </summary>
       public const string 结案状态 = "PA0135";

       /// <summary>
       /// 专营店盘点单状态
       /// </summary>
       public const string 专营店盘点单状态 = "PA0071";

        /// <summary>
        /// 主机厂备件标签类型
        /// </summary>
       public const string 主机厂备件标签类型 = "PA0136";
       /// <summary>
       ///  旧件类别
       /// </summary>
       public const string 旧件类别 = "PA0089";

       /// <summary>
       /// 纳期的物流状态
       /// </summary>
       public const string 纳期物流状态 = "PA0137";

       /// <summary>
       /// 纳期时间必填类型
       /// </summary>
       public const string 纳期时间必填类型 = "PA0138";

       /// <summary>
       /// 纳期时间不可填类型
       /// </summary>
       public const string 纳期时间不可填类型 = "PA0139";

       /// <summary>
       /// 纳期节点计算类型
       /// </summary>
       public const string 纳期节点计算类型 = "PA0140";

       /// <summary>
       /// 备件共享中心中的备件共享数量类型
       /// </summary>
       public const string 共享数量显示类型 = "PA0141";

	    /// <summary>
	    /// 分配方式
	    /// </summary>
	    public const string 分配方式 = "PA0035";

        /// <summary>
        /// 专营店到货时的分类
        /// </summary>
        public const string 到货类别 = "PA0142";

        /// <summary>
        /// 备件销售日报 统计类型
        /// </summary>
        public const string 备件销售日报统计类型 = "PA0143";
       /// <summary>
       /// 备件销售月报 统计类型
       /// </summary>
       public const string 备件销售月报统计类型 = "PA0144";

        /// <summary>
        ///  备件销售日月报 数据来源
        /// </summary>
       public const string 备件销售日月报数据来源 = "PA0145";

        /// <summary>
        ///  备件销售日月报 备件性质
        /// </summary>
       public const string 备件销售日月报备件性质 = "PA0146";

        /// <summary>
        ///  备件销售日月报 时间类型
        /// </summary>
       public const string 备件销售日月报时间类型 = "PA0147";

        /// <summary>
        ///  备件销售日月报 业绩项目
        /// </summary>
       public const string 备件销售日月报业绩项目 = "PA0148";

        /// <summary>
        /// 收货时间类型
        /// </summary>
       public const string 收货时间类型 = "PA0149";

        /// <summary>
        ///   替代关系
        /// </summary>
       public const string 替代关系 = "PA0150";

         /// <summary>
        ///  长期BO率统计类型
        /// </summary>
       public const string 长期BO率统计类型 = "PA0151";

        /// <summary>
        ///  备件订货报表统计类型
        /// </summary>
       public const string 备件订货报表统计类型 = "PA0152";

       /// <summary>
       ///  备件订货报表目标类型
       /// </summary>
       public const string 备件订货报表目标类型 = "PA0153";

       /// <summary>
       /// 专营店状态
       /// </summary>
       public const string 专营店状态 = "DB0066";

       /// <summary>
       /// 备件售后组织编码
       /// </summary>
       public const string 备件售后组织编码 = "PA0169";

       /// <summary>
       /// 备件售后品牌
       /// </summary>
       public const string 备件售后品牌 = "PA0166";

       #region 二手车

       /// <summary>
       /// 所在仓库位置
       /// </summary>
       public const string 所在仓库位置 = "UC0029";

       /// <summary>
       /// 认证状态
       /// </summary>
       public const string 认证状态 = "UC0012";

       /// <summary>
       /// 车辆分类
       /// </summary>
       public const string 车辆分类 = "UC0017";

       /// <summary>
       /// 竞价状态
       /// </summary>
       public const string 竞价状态 = "UC0013";

       /// <summary>
       /// 车辆性质
       /// </summary>
       public const string UC车辆类别 = "UC0004";

       /// <summary>
       /// 查定状态
       /// </summary>
       public const string 查定状态 = "UC0003";

       /// <summary>
       /// 检测类型
       /// </summary>
       public const string 检测类型 = "UC0016";

       /// <summary>
       /// 检测整备状态
       /// </summary>
       public const string 检测整备状态 = "UC0019";

       /// <summary>
       /// 认证审核状态
       /// </summary>
       public const string PV认证审核状态 = "UC0030";

       /// <summary>
       /// 认证批准状态
       /// </summary>
       public const string PV认证批准状态 = "UC0034";

        /// <summary>
        /// 车辆分类理由
        /// </summary>
        public const string 车辆分类理由 = "UC0011";

        /// <summary>
        /// 合同状态
        /// </summary>
        public const string 合同状态 = "UC0008";

        /// <summary>
        /// 合同类型
        /// </summary>
        public const string 合同类型 = "UC0005";

        /// <summary>
        /// 销售方式
        /// </summary>
        public const string 销售方式 = "UC0014";

        /// <summary>
        /// 买取方式
        /// </summary>
        public const string 买取方式 = "UC0025";

        /// <summary>
        /// 信息来源
        /// </summary>
        public const string 信息来源 = "UC0009";

        /// <summary>
        /// 客户类型
        /// </summary>
        public const string 客户类型 = "UC0006";

        /// <summary>
        /// 客户性质
        /// </summary>
        public const string 客户性质 = "UC0020";

        /// <summary>
        /// 本店车辆寄售状态
        /// </summary>
        public const string 本店车辆寄售状态 = "UC0033";

        /// <summary>
        /// 互动类型
        /// </summary>
        public const string 互动类型 = "UC0007";

        /// <summary>
        /// 他店车辆寄售状态
        /// </summary>
        public const string 他店寄售状态 = "UC0018";

        /// <summary>
        /// 保修登记
        /// </summary>
        public const string 保修登记标志 = "UC0015";

        /// <summary>
        /// 客户意向级别
        /// </summary>
        public const string 客户意向级别 = "UC0001";

        /// <summary>
        /// 车辆性质
        /// </summary>
        public const string 车辆性质 = "UC0023";

        /// <summary>
        /// 车辆型类
        /// </summary>
        public const string 车辆型类 = "UC0027";

        /// <summary>
        /// 车身颜色
        /// </summary>
        public const string 车身颜色 = "UC0036";

        /// <summary>
        /// APP预约确认状态
        /// </summary>
        public const string APP预约确认状态 = "UC0039";


        /// <summary>
        /// 有效无效状态
        /// </summary>
        public const string 有效无效状态 = "UC0041";

        /// <summary>
        /// 二手车客户类别
        /// </summary>
        public const string 二手车客户类别 = "UC0024";

        /// <summary>
        /// 网点分类
        /// </summary>
        public const string 网点分类 = "UC0050";


        /// <summary>
        /// 车牌颜色
        /// </summary>
        public const string 车牌颜色 = "UC0021";
      
        #endregion
       
    }
}
