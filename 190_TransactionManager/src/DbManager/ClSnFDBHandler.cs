/*
 * Reads a terminal's setup row and stores store-and-forward requests through one ClSQLiteHelper
 * created with the default constructor, so both methods work on the configured database file.
 * GetDetailsByTID copies the first matching tblTIDSetup row into a ClTIDSetup, and InsertSnFData
 * maps a ClTransSnF onto tblTransSnF columns through Insert.
 */
using System;
using System.Collections.Generic;
using ServiceManager.UtilityManager;
using System.Data;
using System.Data.SQLite;

namespace TransactionManager.DbManager
{
  public class ClSnFDBHandler : IDisposable
  {
    /// <summary>
    /// To Dispose the class to release space in memory
    /// </summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// This method use to get the setup details, amount limit and count limit by TID
    /// </summary>
    /// <param name="strTerminalId"></param>
    /// <returns></returns>
    public ClTIDSetup GetDetailsByTID(string strTerminalId)
    {
      // An object with default values is returned when no row matches or reading fails, so callers
      // never receive null.
      ClTIDSetup ObjTIDSetup = new ClTIDSetup();
      try
      {
        string strSql = string.Empty;
        strSql = "SELECT * FROM tblTIDSetup WHERE TID=@TID";

        DataTable dtResult = new DataTable();

        // The TID is bound as a parameter; when several rows share it, only the first returned row
        // is read.
        dtResult = SQLiteHelper.GetDataTable(strSql, new Dictionary<string, object> { { "@TID", strTerminalId } });
        if (dtResult.Rows.Count > 0)
        {
          ObjTIDSetup.DateTime = dtResult.Rows[0]["Date"].ToString();
          ObjTIDSetup.TID = dtResult.Rows[0]["TID"].ToString();
          ObjTIDSetup.TIDType = dtResult.Rows[0]["TIDType"].ToString();
          ObjTIDSetup.IsPaymentTID = dtResult.Rows[0]["IsPaymentTID"].ToString();
          ObjTIDSetup.OfflineAllowed = dtResult.Rows[0]["OfflineAllowed"].ToString();
          ObjTIDSetup.SerialID = dtResult.Rows[0]["SerialID"].ToString();
          ObjTIDSetup.MID = dtResult.Rows[0]["MID"].ToString();
          ObjTIDSetup.SID = dtResult.Rows[0]["SID"].ToString();
          ObjTIDSetup.SeedKey = dtResult.Rows[0]["SeedKey"].ToString();
          ObjTIDSetup.RSA_Key = dtResult.Rows[0]["RSA_Key"].ToString();
          ObjTIDSetup.RSAStatus = dtResult.Rows[0]["RSA_Status"].ToString();

          int intTransCountLimit = 0;
          int intNewTransCountLimit = 0;
          // Each limit defaults to 0 unless the cell text parses as a whole Int32. Example: a
          // NUMERIC cell holding 500.5, or an empty cell, gives 0, while 500 gives 500.
          bool isTransCntLimit = Int32.TryParse(Convert.ToString(dtResult.Rows[0]["TransCountLimit"]), out intTransCountLimit);
          if (isTransCntLimit)
            intNewTransCountLimit = intTransCountLimit;
          ObjTIDSetup.TransCountLimit = intNewTransCountLimit;

          int intTransAmountLimit = 0;
          int intNewTransAmountLimit = 0;
          bool isTransAmtLimit = Int32.TryParse(Convert.ToString(dtResult.Rows[0]["TransAmountLimit"]), out intTransAmountLimit);
          if (isTransAmtLimit)
            intNewTransAmountLimit = intTransAmountLimit;
          ObjTIDSetup.TransAmountLimit = intNewTransAmountLimit;

        }
      }
      catch (Exception Ex)
      {
        log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetDetailsByTID] Exception :" + Ex.Message);
      }

      return ObjTIDSetup;
    }

    /// <summary>
    /// Created by the field initializer when the handler is constructed, so path resolution, and
    /// database creation if the file is missing, happen at that point.
    /// </summary>
    private ClSQLiteHelper SQLiteHelper = new ClSQLiteHelper();

    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Inserts a store and forward record into the database.
    /// </summary>
    /// <param name="ObjTransSnF"> ClTransSnF Object</param>
    /// <returns>true if data insert successfully</returns>
    public bool InsertSnFData(ClTransSnF ObjTransSnF, int intClientNo)
    {
      try
      {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("Date", ObjTransSnF.DateTime);
        data.Add("TID", ObjTransSnF.TID);
        data.Add("OL_GaldeNoTicketNo", ObjTransSnF.OL_GaldeNoTicketNo);
        data.Add("Req_DateTime", ObjTransSnF.Req_DateTime);
        data.Add("Seed_Key", ObjTransSnF.SeedKey);
        data.Add("Request_Type", ObjTransSnF.RequestType);
        data.Add("Request_Text", ObjTransSnF.Request_Text);
        data.Add("TransAmount", ObjTransSnF.TransAmount.ToString());
        // Status starts as an empty string; any null field of ObjTransSnF is also stored as an
        // empty string by Insert.
        data.Add("Status", "");

        // No ID is supplied, so tblTransSnF assigns one through autoincrement; false covers both a
        // failed insert and a logged SQL error.
        bool isInserted = SQLiteHelper.Insert("tblTransSnF", data);
        if (isInserted)
        {
          log.Info(GlobalVar.gThreadNo(intClientNo) + "[InsertSnFData] SnF record inserted successfully for : " + ObjTransSnF.TID);
          return true;
        }
        else
        {
          log.Info(GlobalVar.gThreadNo(intClientNo) + "[InsertSnFData] SnF record not inserted successfully for : " + ObjTransSnF.TID);
          return false;
        }
      }
      catch (Exception Ex)
      {
        log.Error(GlobalVar.gThreadNo(intClientNo) + "[InsertSnFData] Exception : " + Ex.Message);
        return false;
      }
    }
  }
}
