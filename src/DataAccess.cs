/*
 * Static helpers over the XML data: two load DataTables from fixed file paths, and three query a
 * loaded table by its ID, FileLocation and Ranking columns.
 */
using System;
using System.Data;

namespace Concord
{
    class DataAccess
    {
        /// <summary>
        /// Returns the last row's ID plus one, or 0 for an empty table: a last ID of 41 gives 42. A
        /// non-numeric ID makes Convert.ToInt32 throw.
        /// </summary>
        public static int getLastID(DataTable dt)
        {
            int _intID = 0;
            if (dt.Rows.Count > 0) 
            {
                DataView dv = new DataView(dt);
                dv.RowFilter = "";
                dv.Sort = "ID";
                DataRow dr = dt.Rows[dt.Rows.Count - 1];
                _intID = Convert.ToInt32(dr["ID"].ToString());
                _intID = _intID + 1;
            }
            return _intID;
        }

        public static bool checkIfItemExists(string filePath, DataTable dt) 
        {
            bool _exists = false;
            // Doubling single quotes escapes them inside the RowFilter string literal, so a path
            // like C:\It's\a.exe filters as 'C:\It''s\a.exe'.
            if (filePath.Contains("'"))
            {
                filePath = filePath.Replace("'", "''");
            }
            DataView dv = new DataView(dt);
            try
            {
                dv.RowFilter = "FileLocation = '" + filePath + "'";
                dv.Sort = "ID";
                // Only exactly one match counts: two rows with the same FileLocation report false,
                // as does any filter error caught below.
                if (dv.Count == 1) { _exists = true; }
            }
            catch (Exception e)
            { _exists = false; }
            return _exists;
        }

        public static int getLastRanking(string filePath, DataTable dt)
        {
            int ranking = 0;
            if (filePath.Contains("'"))
            {
                filePath = filePath.Replace("'", "''");
            }
            DataView dv = new DataView(dt);
            dv.RowFilter = "FileLocation = '" + filePath + "'";
            dv.Sort = "ID";
            // Unlike checkIfItemExists, a filter error here is not caught; an unparseable Ranking
            // on the single match gives 0.
            if (dv.Count == 1)
            {
                string rankingChr = dv[0]["Ranking"].ToString();
                try
                {
                    ranking = Convert.ToInt32(rankingChr);
                }
                catch (Exception e) { ranking = 0; }
            }
            return ranking;
        }

        public static DataTable getConcordData()
        {
            System.Data.DataSet xmlData = new System.Data.DataSet();
            try
            {
                // Same file as progConstants.DATABASE_LOCATION; a read failure is passed on, so
                // the caller sees its real cause.
                xmlData.ReadXml(@"C:\ConcordXML\Database\Concord.xml");
            }
            catch (Exception err)
            {
                throw;
            }
            return xmlData.Tables[0];
        }

        public static DataTable getConcordSettings()
        {
            DataSet xmlData = new DataSet();
            try
            {
               xmlData.ReadXml(@"C:\ConcordXML\Database\Settings.xml");
            }
            catch (Exception e)
            {
            }
            // Read errors are swallowed above, and the name lookup gives null when no Settings
            // table was loaded, so callers must handle null.
            return xmlData.Tables["Settings"];
        }
    }
}
