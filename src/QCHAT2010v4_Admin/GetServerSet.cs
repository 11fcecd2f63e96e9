/*
 * Loads the site-wide settings from the first row of Q_System_info into public fields. This
 * happens only in the constructor, so each new instance runs the query again and sees the current
 * values. The static gethost is separate and needs no instance.
 */
using System;
using System.Data;

namespace QCHAT2010v4_Admin
{
    /// <summary>
    /// 系统设置：读取 Q_System_info 唯一的一行
    /// </summary>
    public class GetServerSet
    {
        public double cpsbp;        //联盟分成比例
        public double cpsbd;        //联盟下线提成比例
        public int pointline;
        public short girlbl;
        public short sktime;
        public string stopip;
        public double money_vip0;
        public double money_vip1;
        public double money_vip2;
        public double money_vip3;
        public int vip1days;
        public int vip2days;
        public int vip3days;
        public bool songvip0;       //注册是否送VIP0
        public int freeman;         //是否开启免费女
        public string onezfMD5;     //第一支付Key

        public GetServerSet()
        {
            // top 1 means only one row is read. A DBNull in any numeric column makes its Convert
            // call throw, so the constructor fails.
            DataRow row = new Database().GetDataRow("select top 1 * from Q_System_info");
            cpsbp = Convert.ToDouble(row["bp"]);
            cpsbd = Convert.ToDouble(row["bd"]);
            pointline = Convert.ToInt32(row["pointline"]);
            girlbl = Convert.ToInt16(row["girlbl"]);
            sktime = Convert.ToInt16(row["sktime"]);
            stopip = row["stopip"].ToString();
            money_vip0 = Convert.ToDouble(row["vip0"]);
            money_vip1 = Convert.ToDouble(row["vip1"]);
            money_vip2 = Convert.ToDouble(row["vip2"]);
            money_vip3 = Convert.ToDouble(row["vip3"]);
            vip1days = Convert.ToInt32(row["vip1days"]);
            vip2days = Convert.ToInt32(row["vip2days"]);
            vip3days = Convert.ToInt32(row["vip3days"]);
            // True only when svip0 reads exactly "1"; "0", empty text or anything else gives
            // false.
            songvip0 = row["svip0"].ToString() == "1";
            freeman = Convert.ToInt32(row["freeman"]);
            onezfMD5 = row["onezfMD5"].ToString();
        }

        /// <summary>分站列表（hid, hostTitel）</summary>
        public static DataSet gethost()
        {
            // Ordered by hid ascending, so the lowest-numbered subsite comes first.
            return new Database().GetDataSet("select hid,hostTitel from Q_Host_Class order by hid asc");
        }
    }
}
