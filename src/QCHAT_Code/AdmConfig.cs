/*
 * Static helpers used by the admin code. They return the connection string, screen SQL text with
 * regex checks before it runs, and credit a member when a payment callback marks an order paid.
 * Both SQL checks run on a copy with every quoted literal blanked out. Words or semicolons inside
 * string values therefore never trip them, and the original text is what gets returned.
 */
using System;
using System.Configuration;
using System.Data;
using System.Text.RegularExpressions;
using QCHAT2010v4_Admin;

namespace QCHAT_Code
{
    /// <summary>
    /// 后台配置：数据库连接、SQL语句的最后检查、支付回调入帐
    /// </summary>
    public class AdmConfig
    {
        /// <summary>数据库连接字符串（Web.config 的 connectionStrings/conn）</summary>
        public static string readconn2()
        {
            return ConfigurationManager.ConnectionStrings["conn"].ConnectionString;
        }

        #region SQL检查
        //去掉字符串常量，只检查语句本身
        private static string Outside(string sql)
        {
            // Each quoted run becomes '' before lower-casing. For example, select * from t where
            // a='drop;' turns into select * from t where a='', which passes the select check.
            return Regex.Replace(sql, "'[^']*'", "''").ToLower();
        }

        /// <summary>查询语句：不得带第二条语句或修改数据的关键字</summary>
        public static string fireselectcode(string sql)
        {
            // The \b word boundaries mean names such as updated or createdate do not match. Any
            // semicolon or -- outside a literal rejects the statement.
            if (Regex.IsMatch(Outside(sql), @";|--|\b(insert|update|delete|drop|truncate|exec|execute|alter|create)\b"))
                throw new Exception("非法的查询语句：" + sql);
            return sql;
        }

        /// <summary>更新语句：不得带第二条语句，不得删改表结构或执行过程</summary>
        public static string fireupdatecode(string sql)
        {
            // Unlike the select check, insert, update and delete pass here.
            if (Regex.IsMatch(Outside(sql), @";|--|\b(drop|truncate|exec|execute|alter|create)\b"))
                throw new Exception("非法的更新语句：" + sql);
            return sql;
        }
        #endregion

        #region 支付回调
        /// <summary>订单入帐：未支付订单置为已支付，并按通道比例给会员加点</summary>
        public static void writeOrderReturn(string orderid, double amount, string ip)
        {
            // Quotes, semicolons and double dashes are stripped before orderid is pasted into the
            // SQL below.
            orderid = Myfuncation.Firecode(orderid);
            Database db = new Database();
            DataSet ds = db.GetDataSet("select A.manid,B.cpoint from Q_Order A,Q_Order_class B where A.cid=B.cid and A.orderid='" + orderid + "' and A.payStatus<>0");
            // No row means the order is unknown or already has payStatus 0, so a repeated callback
            // credits nothing.
            if (ds.Tables[0].Rows.Count == 0)
                return;
            // Single quotes are doubled because manid goes inside a '...' literal.
            string manid = ds.Tables[0].Rows[0]["manid"].ToString().Replace("'", "''");
            // The result is truncated toward zero. Amount 10 with cpoint 1.5 gives 15; amount 0.33
            // with cpoint 10 gives 3.3, stored as 3.
            int point = (int)(amount * Convert.ToDouble(ds.Tables[0].Rows[0]["cpoint"]));
            //同一订单的回调同时到达时，事务里只有订单仍未支付才加点，先加点再置为已支付
            string[] sqls = {
                "update Q_member_balance set remainPoint=remainPoint+" + point + " where manid='" + manid + "' and exists(select * from Q_Order where orderid='" + orderid + "' and payStatus<>0)",
                "update Q_Order set payStatus=0,dealamount=" + amount + ",payip='" + Myfuncation.Firecode(ip) + "' where orderid='" + orderid + "' and payStatus<>0" };
            db.ExecuteSQL(sqls);
        }
        #endregion
    }
}
