namespace wms.dto.response.hj
{
    /// <summary>
    /// 策略信息
    /// </summary>
    public class BaseStrategyDto
    {
        /// <summary>
        /// 策略代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 同效天数
        /// </summary>
        public int SameEffectDays { get; set; }

        /// <summary>
        /// 物料代码
        /// </summary>
        public string MaterialCode { get; set; }
    }
}
