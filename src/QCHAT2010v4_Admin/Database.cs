/*
 * Wraps one lazily created SqlConnection per Database instance behind string-SQL helpers for
 * scalars, readers, adapters, data sets and non-query commands. Every read helper first passes its
 * SQL through AdmConfig.fireselectcode, and every write helper passes it through fireupdatecode.
 * Each then opens the connection via Open, and most helpers close it again before returning, so
 * the admin pages reuse one instance for many sequential calls. Close keeps the SqlConnection
 * object for the next Open, while Dispose discards it so the next Open builds a fresh one. Insert
 * and Update build SQL text from a Hashtable and run it through the transactional ExecuteSQL
 * overload.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
using QCHAT_Code;

namespace QCHAT2010v4_Admin
{
public class Database
{
    /// <summary>
    /// Created on the first Open and reused after that; only Dispose sets it back to null.
    /// </summary>
    protected SqlConnection Connection;
    protected string ConnectionString;

    public Database()
    {
        // Read once per instance; every connection this object creates uses this string.
        ConnectionString = QCHAT_Code.AdmConfig.readconn2();
    }
    ~Database()
    {
        try { if (Connection != null) Connection.Close(); }
        catch { }
        try { this.Dispose(); }
        catch { }
    }
    protected void Open()
    {
        // Open acts only on a Closed connection, so a connection that is already open is left as
        // it is.
        if (Connection == null)
            Connection = new SqlConnection(ConnectionString);

        if (Connection.State.Equals(ConnectionState.Closed))
            Connection.Open();
    }

    public void Close()
    {
        if (Connection != null) Connection.Close();
    }

    public void Dispose()
    {
        if (Connection != null)
        {
            Connection.Dispose();
            Connection = null;
        }
    }

    public int GetCount(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireselectcode(SqlString);
        Open();
        try
        {
            SqlCommand Command = new SqlCommand(SqlString, Connection);
            // ExecuteScalar returns null when the query yields no rows, and Convert.ToInt32(null)
            // gives 0.
            int iCount = Convert.ToInt32(Command.ExecuteScalar());
            return (iCount);
        }
        finally
        {
            Close();
        }
    }


    public string GetExecuteScalar(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireselectcode(SqlString);
        Open();
        try
        {
            SqlCommand Command = new SqlCommand(SqlString, Connection);

            // Convert.ToString turns both a missing row (null) and a SQL NULL (DBNull) into an
            // empty string.
            string bString = Convert.ToString(Command.ExecuteScalar());

            return (bString);
        }
        finally
        {
            Close();
        }
    }

    public SqlDataReader GetDataReader(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireselectcode(SqlString);
        Open();

        SqlCommand Command = new SqlCommand(SqlString, Connection);

        // CloseConnection ties the connection to the reader: the caller must close the reader, and
        // closing it then closes the connection.
        return Command.ExecuteReader(CommandBehavior.CloseConnection);
    }

    public SqlDataReader GetSaDataReader(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireselectcode(SqlString);
        Open();

        SqlCommand Command = new SqlCommand(SqlString, Connection);

        // SequentialAccess requires columns to be read in order, and closing this reader does not
        // close the connection, so it stays open until Close or Dispose.
        return Command.ExecuteReader(CommandBehavior.SequentialAccess);
    }


    //返回sqldataadpter
    public SqlDataAdapter GetDataAdapter(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireselectcode(SqlString);
        Open();

        SqlDataAdapter SqlDA = new SqlDataAdapter(SqlString, Connection);
        // The adapter is returned with its connection closed; SqlDataAdapter.Fill opens a closed
        // connection itself and closes it again, so callers can Fill later with paging arguments.
        Close();
        return SqlDA;
    }
    //返回数据集
    public DataSet GetDataSet(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireselectcode(SqlString);
        Open();

        SqlDataAdapter SqlDA = new SqlDataAdapter(SqlString, Connection);
        DataSet DtSet = new DataSet();
        try
        {
            // If Fill throws, finally closes the connection and the exception still reaches the
            // caller.
            SqlDA.Fill(DtSet);
        }
        finally
        {
            Close();
        }
        return DtSet;
    }
    //返回结果集
    public DataTable GetDataTable(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireselectcode(SqlString);
        DataSet DtSet = GetDataSet(SqlString);
        // CaseSensitive false makes string comparisons in the table's Select and filter
        // expressions ignore case.
        DtSet.CaseSensitive = false;
        return DtSet.Tables[0];
    }

    //返回单行数据行
    public DataRow GetDataRow(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireselectcode(SqlString);
        DataSet DtSet = GetDataSet(SqlString);
        DtSet.CaseSensitive = false;
        // Only the first row is returned, or null when the query finds nothing.
        if (DtSet.Tables[0].Rows.Count > 0)
            return DtSet.Tables[0].Rows[0];
        else
            return null;
    }

    public int ExecuteSQL(string SqlString)
    {
        SqlString = QCHAT_Code.AdmConfig.fireupdatecode(SqlString);
        // The result stays -1 when the command throws; the exception is logged, not rethrown.
        int affectrowNum = -1;

        Open();

        if (Connection != null)
        {
            try
            {
                SqlCommand Command = new SqlCommand(SqlString, Connection);
                // ExecuteNonQuery gives the affected row count for INSERT, UPDATE and DELETE,
                // which is why callers treat a result above 0 as success.
                affectrowNum = Command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                QCHAT_Code.Log.error("执行SQL语句", ex.ToString());
                affectrowNum = -1;
            }
            finally
            {
                Close();
            }
        }
        return affectrowNum;
    }

    public bool ExecuteSQL(string[] SqlStrings)
    {
        bool bitRnt = true;
        Open();

        SqlCommand Command = new SqlCommand();
        // All statements share one transaction, so either every one commits or, on the first
        // exception, all roll back and false is returned; an empty array commits nothing and
        // returns true.
        SqlTransaction Trans = Connection.BeginTransaction();

        Command.Connection = Connection;
        Command.Transaction = Trans;

        if (Connection != null)
        {
            try
            {
                foreach (string SqlString in SqlStrings)
                {
                    Command.CommandText = QCHAT_Code.AdmConfig.fireupdatecode(SqlString);
                    Command.ExecuteNonQuery();                    
                }
                Trans.Commit();
            }
            catch (Exception ex)
            {
                QCHAT_Code.Log.error("执行SQL语句", ex.ToString());
                bitRnt = false;
                Trans.Rollback();
            }
            finally
            {
                Close();
            }
        }
        return bitRnt;
    }

    /// <summary>
    /// 插入操作
    /// </summary>
    /// <param name="TableName">表名</param>
    /// <param name="Cols">哈希表:键是字段名值是字段值</param>
    public bool Insert(string TableName, Hashtable Cols)
    {
        int iValueCount = 0;
        // An empty Hashtable returns true without touching the database.
        if (Cols.Count <= 0) return true;

        string strCol = " (";
        string strValue = " Values(";

        foreach (DictionaryEntry de in Cols)
        {
            if (iValueCount != 0)
            {
                strCol += ",";
                strValue += ",";
            }
            strCol += "[" + de.Key.ToString() + "]";
            // Values are written verbatim via ToString, so callers must pass SQL literals; for
            // example {name:"'ann'", age:"3"} yields "Insert into T ([name],[age])
            // Values('ann',3)", with column order following Hashtable enumeration and each value
            // staying paired with its key.
            strValue += de.Value.ToString();

            iValueCount += 1;
        }
        strCol += ")";
        strValue += ")";

        string strCmd = "Insert into " + TableName + strCol + strValue;
        string[] iCmdArray = { strCmd };
        return ExecuteSQL(iCmdArray);
    }

    /// <summary>
    /// 更新操作
    /// </summary>
    public bool Update(string TableName, Hashtable Cols, string Where)
    {
        int iValueCount = 0;
        if (Cols.Count <= 0) return true;

        string strValue = " ";

        foreach (DictionaryEntry de in Cols)
        {
            if (iValueCount != 0)
            {
                strValue += ",";
            }
            strValue += "[" + de.Key.ToString() + "]";
            strValue += "=";
            strValue += de.Value.ToString();

            iValueCount += 1;
        }
        strValue += " ";

        // Where is appended verbatim after the SET list, so it must carry its own WHERE keyword,
        // for example " where id=5".
        string strCmd = "Update " + TableName + " Set " + strValue + Where;

        string[] iCmdArray = { strCmd };
        return ExecuteSQL(iCmdArray);
    }
}
}
