namespace ZALVALIX.ToModelAndPrint
{
    /// <summary>
    /// 平衡计算打印单元：一对分支节点之间的最不利支路与被平衡支路（PDF 报告最后一张表的一行）
    /// </summary>
    public class PrintUnit
    {
        /// <summary>最不利支路在两节点之间的管段编号，逗号分隔</summary>
        public string PipeNumber1 { get; set; }
        /// <summary>被平衡支路在两节点之间的管段编号，逗号分隔</summary>
        public string PipeNumber2 { get; set; }
        /// <summary>最不利支路阻力(Pa)</summary>
        public double Resistance1 { get; set; }
        /// <summary>被平衡支路阻力(Pa)</summary>
        public double Resistance2 { get; set; }
        /// <summary>不平衡率 (Resistance1 - Resistance2) / Resistance1</summary>
        public double NotBalanceNumber { get; set; }
    }
}
