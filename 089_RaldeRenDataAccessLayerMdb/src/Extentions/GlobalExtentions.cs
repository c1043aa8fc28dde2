/*
 * Extension helpers that build OleDb SQL fragments together with their parameters, plus an integer
 * checksum of a string. Each builder that takes an IDbCommand passes the call on to its
 * OleDbCommand overload and returns an empty string for any other command type. The OleDb
 * overloads add an unnamed "?" parameter for each placeholder they emit. OleDb binds parameters by
 * position, so parameters must be added in the same order as the SQL text is put together.
 */
using RaldeRen.DataAccessLayerMdb.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Extentions
{
  public static class GlobalExtentions
  {
    public static int CryptString(this String s)
    {
      int[] popa = {7,11,13,17,19};
      int[] bobo = {0,0,0,0};
      byte[] b = System.Text.Encoding.Unicode.GetBytes(s);
      int pn=0;
      int po=0;
      for(int i = 0 ; i < b.GetUpperBound(0) ; i++) 
      { 
        // Bytes rotate through accumulators 0 to 2 with factors from popa cycling every five
        // bytes. Accumulator 3 adds each byte's set-bit count times accumulator 0, and every step
        // is kept below 256.
        bobo[pn] =(bobo[pn] + b[i] * popa[po]) % 256; 
        bobo[3] =(bobo[3] + csum(b[i]) * bobo[0]) % 256; 
        pn=(pn + 1) % 3;po=(po + 1) % 5; 
      }
      int s3 = 0;
      for( int s8 = 0 ; s8 < 32 ; s8++) 
      { 
        // Interleaves the accumulators bit by bit: result bit 0 is bit 0 of accumulator 0, bit 1
        // is bit 0 of accumulator 1, and bit 4 is bit 1 of accumulator 0.
        s3 += (bobo[s8 % 4] & 1) << s8;
        bobo[s8 % 4] >>= 1;
      }
      return(s3);
    }


    private static int csum(byte bt)
    { int csum1 = 0;
      for(int i = 0 ; i < 8 ; i++)
      { if((bt & 1) !=0)csum1++;bt >>= 1;}
      return(csum1);
    }
    
    
    internal static int ToInt16(this object @this)
    {
      // Unboxes to int. A boxed value of any other type throws InvalidCastException.
      return (int)@this;
    }
    
    
    internal static string CreateInsertUpdateParameter(this IDbCommand @this, object column, bool isUpdate = false)
    {
      if (@this is OleDbCommand command)
        return command.CreateInsertUpdateParameter(column, isUpdate);
      return "";
    }
    
    internal static string CreateInsertUpdateParameter(this OleDbCommand @this, object column, bool isUpdate = false)
    {
      var columnType = OleDbColumnTypeAttribute.GetAttribute(column);
      @this.Parameters.Add(new OleDbParameter("?", columnType.Type, columnType.Size));

      // Both forms end in a comma. An update gives "[col] = ?," and an insert gives "?,".
      return isUpdate ? $"[{column}] = ?," : "?,";
    }

    
    internal static string CreateInsertUpdateDynamicParameter(this IDbCommand @this, BaseTable table, KeyValuePair<string, object> dynamicValue, bool isUpdate = false)
    {
      if (@this is OleDbCommand command)
        return command.CreateInsertUpdateDynamicParameter(table, dynamicValue, isUpdate);
      return "";
    }
    
    internal static string CreateInsertUpdateDynamicParameter(this OleDbCommand @this, BaseTable table, KeyValuePair<string, object> dynamicValue, bool isUpdate = false)
    {
      @this.Parameters.Add(table is TalaMessageOutput ? new OleDbParameter("?", OleDbType.Binary,-1) : new OleDbParameter("?", OleDbType.VarChar, -1));

      // Unlike the column version, an insert here returns the bracketed column name, not a
      // placeholder.
      return isUpdate ? $"[{dynamicValue.Key}] = ?," : $"[{dynamicValue.Key}],";
    }

    
    internal static string GetLastRowIDStatement(this IDbCommand @this, BaseTable table, object column)
    {
      return "";
    }


    internal static string CreateWhereParameter(this IDbCommand @this, BaseTable table, object primaryColumn, OleDbColumnTypeAttribute primaryColumnType, Dictionary<string, object> dynamicValues)
    {
      if (@this is OleDbCommand command)
        return command.CreateWhereParameter(table, primaryColumn, primaryColumnType, dynamicValues);
      return "";
    }
    
    internal static string CreateWhereParameter(this OleDbCommand @this, BaseTable table, object primaryColumn, OleDbColumnTypeAttribute primaryColumnType, Dictionary<string, object> dynamicValues)
    {
      if (primaryColumn != null)
      {
        //primary Value
        @this.Parameters.Add(new OleDbParameter("?", primaryColumnType.Type, primaryColumnType.Size));
        // A primary key gives a one-parameter clause that ends in " ; ". This return skips the
        // trailing-AND trim below.
        return $" WHERE [{primaryColumn}] = ? ; ";
      }

      var wherestatement = " WHERE ";
      Array columns = table.GetColumns();
      bool hasUniqueId = false;
      foreach (object column in columns)
      {
        // Only columns that carry WhereClauseAttribute are matched first. If none has it, every
        // column plus each dynamic value is matched instead.
        var whereClauseAttribute = WhereClauseAttribute.GetAttribute(column);
        if (whereClauseAttribute == null)
          continue;
        var attribute = OleDbColumnTypeAttribute.GetAttribute(column);
        wherestatement += $" [{column}] = ? AND";
        @this.Parameters.Add(new OleDbParameter("?", attribute.Type, attribute.Size));
        hasUniqueId = true;

      }
      if (!hasUniqueId)
      {
        foreach (object column in columns)
        {
          var attribute = OleDbColumnTypeAttribute.GetAttribute(column);
          wherestatement += $" [{column}] = ? AND";
          @this.Parameters.Add(new OleDbParameter("?", attribute.Type, attribute.Size));
        }

        if (dynamicValues != null)
        {
          foreach (KeyValuePair<string, object> dyn in dynamicValues)
          {
            wherestatement += $" [{dyn.Key}] = ? AND";
            @this.Parameters.Add(new OleDbParameter("?", table is TalaMessageOutput ? new OleDbParameter("?", OleDbType.Binary, -1) : new OleDbParameter("?", OleDbType.VarChar, -1)));
          }
        }
      }
      // Removes the last " AND" (4 characters), e.g. " WHERE  [A] = ? AND" becomes " WHERE  [A] =
      // ?".
      wherestatement = wherestatement.Substring(0, wherestatement.Length - 4);
      return wherestatement;
    }

    
    internal static string GetParameterNameForDynamicValues(this IDbCommand @this, string columnName)
    {
      // columnName is not used, and OleDb always gets the positional marker "?".
      if (@this is OleDbCommand command)
        return command.GetParameterNameForDynamicValues();
      return "";
    }
    
    internal static string GetParameterNameForDynamicValues(this OleDbCommand @this)
    {
      return "?";
    }
  }
}
