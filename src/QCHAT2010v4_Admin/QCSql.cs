/*
 * Wraps one SqlConnection, created on demand, for calling stored procedures. Every call goes
 * through CreateCommand, which opens the connection, adds the caller's parameters and appends an
 * integer ReturnValue parameter. The int-returning RunProc overloads execute the procedure, close
 * the connection and return the procedure's return value. The reader overloads leave the
 * connection open with CloseConnection, so closing the reader closes it. The Make* helpers build
 * parameters for these calls, and Dispose releases the connection.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using QCHAT_Code;

namespace QCHAT2010v4_Admin
{
    public class QCSql : IDisposable
    {
        /// <summary>
        /// Created on first use from AdmConfig.readconn2() and reused afterwards. After Close, the
        /// next call reopens the same object; after Dispose, it is null and gets created again.
        /// </summary>
        private SqlConnection con;
        /// <summary>
        /// 留空方法
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public int RunProc(string procName)
        {
            // Passing null adds only the ReturnValue parameter.
            SqlCommand cmd = CreateCommand(procName, null);
            cmd.ExecuteNonQuery();

            this.Close();

            // The return value can be read after Close because ExecuteNonQuery fills return and
            // output parameters when it completes.
            return (int)cmd.Parameters["ReturnValue"].Value;
        }

        /// <summary>
        /// 具体的方法
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="prams"></param>
        /// <returns></returns>
        public int RunProc(string procName, SqlParameter[] prams)
        {
            SqlCommand cmd = CreateCommand(procName, prams);
            cmd.ExecuteNonQuery();
            this.Close();
            return (int)cmd.Parameters["ReturnValue"].Value;
        }

        /// <summary>
        /// Return the SqlDataReader type data
        /// </summary>
        /// <param name="procName">Stored Procedure Name</param>
        /// <param name="dataReader">SqlDataReader</param>
        public void RunProc(string procName, out SqlDataReader dataReader)
        {
            SqlCommand cmd = CreateCommand(procName, null);
            // The connection stays open until the caller closes the returned reader. Any later
            // call on this instance finds the connection already open and reuses it.
            dataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Return the SqlDataReader type data
        /// </summary>
        /// <param name="procName">Stored Procedure Name</param>
        /// <param name="prams">The SqlParameter</param>
        /// <param name="dataReader">SqlDataReader</param>
        public void RunProc(string procName, SqlParameter[] prams, out SqlDataReader dataReader)
        {
            SqlCommand cmd = CreateCommand(procName, prams);
            dataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }


        /// <summary>
        /// Create SQL Command
        /// </summary>
        /// <param name="procName">Store Procedure Name</param>
        /// <param name="prams">Store Procedure commond Parameter</param>
        /// <returns>SqlCommond</returns>
        private SqlCommand CreateCommand(string procName, SqlParameter[] prams)
        {
            // The connection is opened before the command is built, so the command is bound to a
            // live connection.
            Open();
            SqlCommand cmd = new SqlCommand(procName, con);
            cmd.CommandType = CommandType.StoredProcedure;

            if (prams != null)
            {
                foreach (SqlParameter parameter in prams)
                {
                    // Each SqlParameter object can belong to only one command's collection at a
                    // time, so an array passed once cannot be passed to a second call while still
                    // attached.
                    cmd.Parameters.Add(parameter);
                }
            }
            // Appended last under the plain name "ReturnValue" (no @ prefix), which is the name
            // the RunProc overloads use to look it up.
            cmd.Parameters.Add(new SqlParameter("ReturnValue", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, 0, 0, String.Empty, DataRowVersion.Default, null));

            return cmd;
        }

        /// <summary>
        /// 打开数据库
        /// </summary>
        private void Open()
        {
            // Opens only from the Closed state; a connection that is already open is reused as it
            // is.
            if (con == null)
            {
                con = new SqlConnection(AdmConfig.readconn2());
            }
            if (con.State == ConnectionState.Closed)
            {
                //创建并连接到SqlConnection对象
                con.Open();
            }
        }
        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void Close()
        {
            // Only closes the connection, so the object can be reopened; Dispose is what sets it
            // to null.
            if (con != null)
                con.Close();
        }

        // Implement IDisposable.
        public void Dispose()
        {
            if (con != null)
            {
                con.Dispose();
                con = null;
            }
        }

        //Returns the parameter
        public SqlParameter MakeInParam(string ParamName, SqlDbType DbType, int Size, Object Value)
        {
            return MakeParam(ParamName, DbType, Size, ParameterDirection.Input, Value);
        }

        public SqlParameter MakeOutParam(string ParamName, SqlDbType DbType, int Size)
        {
            return MakeParam(ParamName, DbType, Size, ParameterDirection.Output, null);
        }

        public SqlParameter MakeReturnParam(string ParamName, SqlDbType DbType, int Size)
        {

            return MakeParam(ParamName, DbType, Size, ParameterDirection.ReturnValue, null);
        }

        /// <summary>
        /// A Size of 0 or less uses the constructor without a size. Value is assigned in every case
        /// except an Output parameter with a null value. So MakeOutParam leaves Value unset, while
        /// MakeReturnParam sets it to null.
        /// </summary>
        public SqlParameter MakeParam(string ParamName, SqlDbType DbType, Int32 Size, ParameterDirection Direction, Object Value)
        {
            SqlParameter param;

            //Create parameter object
            if (Size > 0)
            {
                param = new SqlParameter(ParamName, DbType, Size);
            }
            else
            {
                param = new SqlParameter(ParamName, DbType);
            }

            param.Direction = Direction;

            if (!(Direction == ParameterDirection.Output && Value == null))
            {
                param.Value = Value;
            }
            //返回参数

            return param;

        }
    }
}
