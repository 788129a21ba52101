/*
 * Sets up and saves an in-memory DataSet with two tables, SETTINGS (name/value pairs) and LANGUAGE
 * (a text key with one column per language), and provides row helpers that take any DataSet, table
 * and column by name. FormStructDSSettins defines the schema. DSSettingsReadFromFile then loads
 * Settings.xml into it. ReadOneValueSetting, WriteOneValueSetting and ReadOneWordTabLang look
 * values up by key, and DSSettingsWriteToFile saves the data back. Every lookup scans the rows in
 * order and compares the cell's ToString() text with C# ==, so matching is case-sensitive and
 * costs one pass over the table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace TelleTec
{
    public class GrDataBase
    {
        public static string namePathExeFile;
        /// <summary>
        /// Starts with no tables, so the setting and language lookups need FormStructDSSettins, or
        /// a load that creates SETTINGS and LANGUAGE, before they are first called.
        /// </summary>
        public DataSet dsSettings = new DataSet("DSSettings");

        GrMath myMath = new GrMath(); 

        public void FormStructDSSettins()
        {
            // Clear removes rows but keeps tables, so calling this twice on the same DataSet makes
            // Tables.Add throw on the existing SETTINGS name; run it once per DataSet.
            dsSettings.Clear();

            DataTable dataTableSettings = dsSettings.Tables.Add("SETTINGS");//вытыгиваю таблицу из DataSet
            // This affects DataTable-side comparisons such as Select and unique constraints only;
            // the helpers below use C# == and stay case-sensitive.
            dataTableSettings.CaseSensitive = false;
            dataTableSettings.MinimumCapacity = 100;

            DataColumn dataColumnIdSet_1 = dataTableSettings.Columns.Add("SETTINGiD", Type.GetType("System.Int32"));
            dataColumnIdSet_1.AllowDBNull = false;
            dataColumnIdSet_1.Unique = true;
            // With the default seed 0 and step 1, NewRow numbers rows 0, 1, 2 and so on; this is
            // the only column with constraints.
            dataColumnIdSet_1.AutoIncrement = true;

            DataColumn dataColumnNameSet_2 = dataTableSettings.Columns.Add("NAMEsETTING", Type.GetType("System.String"));
            dataColumnNameSet_2.AllowDBNull = true;
            dataColumnNameSet_2.Unique = false;

            DataColumn dataColumnUslovSet_3 = dataTableSettings.Columns.Add("VALUEsETTING", Type.GetType("System.String"));
            dataColumnUslovSet_3.AllowDBNull = true;
            dataColumnUslovSet_3.Unique = false;

            #region 
            // NAMEcONTtEXT is the lookup key and each LANG* column holds the same text in one
            // language; ReadOneWordTabLang picks the column by its name.
            DataTable dataTableWordLang = dsSettings.Tables.Add("LANGUAGE");//вытыгиваю таблицу из DataSet
            dataTableWordLang.CaseSensitive = false;
            dataTableWordLang.MinimumCapacity = 100;

            DataColumn dataColumnIdWordLang_1 = dataTableWordLang.Columns.Add("LANGiD", Type.GetType("System.Int32"));
            dataColumnIdWordLang_1.AllowDBNull = false;
            dataColumnIdWordLang_1.Unique = true;
            dataColumnIdWordLang_1.AutoIncrement = true;

            DataColumn dataColumnWordContex_2 = dataTableWordLang.Columns.Add("NAMEcONTtEXT", Type.GetType("System.String"));
            dataColumnWordContex_2.AllowDBNull = true;
            dataColumnWordContex_2.Unique = false;

            DataColumn dataColumnRussian_3 = dataTableWordLang.Columns.Add("LANGrUSSIAN", Type.GetType("System.String"));
            dataColumnRussian_3.AllowDBNull = true;
            dataColumnRussian_3.Unique = false;

            DataColumn dataColumnEnglish_4 = dataTableWordLang.Columns.Add("LANGeNGLISH", Type.GetType("System.String"));
            dataColumnEnglish_4.AllowDBNull = true;
            dataColumnEnglish_4.Unique = false;

            DataColumn dataColumnOther_5 = dataTableWordLang.Columns.Add("LANGoTHER", Type.GetType("System.String"));
            dataColumnOther_5.AllowDBNull = true;
            dataColumnOther_5.Unique = false;
		    #endregion
        }
        public void DSSettingsReadFromFile(string namePartExeFile)
        {
            // The folder and file name are joined with a backslash, so pass the folder without a
            // trailing separator: "dir" gives "dir\Settings.xml". Call FormStructDSSettins first
            // so the rows go into the tables it defines.
            dsSettings.ReadXml(namePartExeFile + "\\Settings.xml");
        }
        public void DSSettingsWriteToFile(string namePartExeFile)
        {
            dsSettings.WriteXml(namePartExeFile + "\\Settings.xml");
        }
        public string ReadOneValueSetting(string nameIndex)
        {
            // Returns the value of the first row whose name matches, or null if no row matches;
            // later rows with the same name are never read.
            return ReadOneRowByOthCol(dsSettings, "SETTINGS", "NAMEsETTING", "VALUEsETTING", nameIndex);
        }
        public void WriteOneValueSetting(string nameIndex, string needValue)
        {
            // Updates every row with that name. An unknown name changes nothing and adds no row,
            // so a new setting has to be added with NewRowTableOfAnyColumn.
            UpdOneColByOthCol(dsSettings, "SETTINGS", "NAMEsETTING", "VALUEsETTING", nameIndex, needValue);
        }
        public string ReadOneWordTabLang(string nameIndex, string language)
        {
            // language is a column name such as "LANGeNGLISH", not a code; an unknown column makes
            // the row indexer throw as soon as a key matches.
            return ReadOneRowByOthCol(dsSettings, "LANGUAGE", "NAMEcONTtEXT", language, nameIndex);
        }
        /// <summary>
        /// Walks the rows in consecutive blocks of 2·numbRowComp. The nameColComp texts of the
        /// first half are joined into strOut1 and those of the second half into strOut2, while the
        /// ids of all rows in the block are collected. If the two halves match, the block's ids are
        /// appended to the result. Example with numbRowComp=2 and values A,B,A,B,C: rows 1–4 give
        /// "AB" and "AB", so their four ids are returned, each followed by a comma; row 5 starts a
        /// block that never completes and is never compared.
        /// </summary>
        public string DelPeriodicRow(DataSet dataSetAny, string nameTable, string nameColComp, string nameColId, byte numbRowComp)
        {
            int numbRow = 1;
            string idDeletingRow = "";
            string strId = "";
            string strOut1 = "";
            string strOut2 = "";

            foreach (DataRow dataRow in dataSetAny.Tables[nameTable].Rows)
            {
                // With numbRowComp 0 neither branch runs, the reset below fires on every row, and
                // only empty strings are appended, so the result is "".
                if (0 < numbRow & numbRow <= numbRowComp)
                {
                    strOut1 += dataRow[nameColComp].ToString();
                    strId = strId + dataRow[nameColId].ToString() + ",";
                    numbRow++;
                }
                else if (numbRowComp < numbRow & numbRow <= 2 * numbRowComp)
                {
                    strOut2 += dataRow[nameColComp].ToString();
                    strId = strId + dataRow[nameColId].ToString() + ",";
                    numbRow++;
                }
                if (numbRow > 2 * numbRowComp)
                {
                    // Each pair of groups is compared on its own, so the three are cleared after it.
                    numbRow = 1;
                    if (strOut1 == strOut2)
                    {
                        idDeletingRow += strId;
                    }
                    strId = "";
                    strOut1 = "";
                    strOut2 = "";
                }
            }
            return idDeletingRow;
        }
        public void AnyDSDataReadFromFile(DataSet dataSetAny, string namePartExeFile, string nameXmlFileDSData)
        {
            dataSetAny.ReadXml(namePartExeFile + "\\" + nameXmlFileDSData);
        }

        public void AnyDSDataWriteToFile(DataSet dataSetAny, string namePartExeFile, string nameXmlFileDSData)
        {
            dataSetAny.WriteXml(namePartExeFile + "\\" + nameXmlFileDSData);
        }

        /// <summary>
        /// A DBNull cell reads as "", so an empty value and a missing value look the same here;
        /// null means no row matched.
        /// </summary>
        private string ReadOneRowByOthCol(DataSet anyDataSet, string nameTable, 
                                                        string nameColumnCompare, string nameColNeedVal, string valueCompare)
        {
            foreach (DataRow dataRow in anyDataSet.Tables[nameTable].Rows)
            {
                if (valueCompare == dataRow[nameColumnCompare].ToString())
                {
                    return dataRow[nameColNeedVal].ToString();
                }
            }
            return null;
        }
        //возвращает полосу строк из таблички между начальным и конечным значениями
        private string[] ReadRowsArea(DataSet anyDataSet, string nameTable
                                                      , string nameColBegEnd, string valCompBegin, string valCompEnd, string nameColRead)
        {
            // Reads nameColRead from the row matching valCompBegin through the row matching
            // valCompEnd, both included, and starts reading again at any later begin match. The
            // array is sized to the whole table, so the slots after the last row read stay null.
            string[] outValues = new string[anyDataSet.Tables[nameTable].Rows.Count];
            int i = 0;//счётчик строк
            bool needToRead = false;
            foreach (DataRow dataRow in anyDataSet.Tables[nameTable].Rows)
            {
                if (valCompBegin == dataRow[nameColBegEnd].ToString())
                    needToRead = true;
                if (needToRead)
                {
                    outValues[i] = dataRow[nameColRead].ToString();
                    i++;
                    if (valCompEnd == dataRow[nameColBegEnd].ToString())
                    {
                        needToRead = false;
                    }
                }

            }
            return outValues;
        }
        // метод ищет совпадения в колонке сравнения и заменяет значение в обновляемой колонке
        public void UpdOneColByOthCol(DataSet anyDataSet, string nameTable, 
                                         string nameColumnCompare, string nameColUpdVal, string valueCompare, string needValue)
        {
            // When valueCompare is "", rows whose compare cell is DBNull also match, because
            // DBNull reads as "".
            foreach (DataRow dataRow in anyDataSet.Tables[nameTable].Rows)
            {
                if (valueCompare == dataRow[nameColumnCompare].ToString())
                {
                    dataRow[nameColUpdVal] = needValue;                   
                }
            }                   
        }
        //удаление строки методом прохождения в цикле по каждой строке (в цикле) где id будет равно (id наше) передаваемое
        public void DeleteRowFromAnyTableOfID(DataSet dataSetAny, string nameTable, string nameColumn, int value)
        {
            // Removes at most one row, the first one with that id.
            foreach (DataRow dataRow in dataSetAny.Tables[nameTable].Rows)
            {
                // A row deleted earlier is skipped, as its columns can no longer be read.
                // Non-numeric ids throw. The break after Delete ends the loop before enumeration
                // goes on.
                if (dataRow.RowState != DataRowState.Deleted && value == Convert.ToInt32(dataRow[nameColumn].ToString()))
                {
                    // A row added since the last AcceptChanges is removed at once. Any other row
                    // stays in Rows marked Deleted, which is why the check above has to skip such
                    // rows.
                    dataRow.Delete();
                    break;
                }
            }
        }
        /// <summary>
        /// Every overload (2, 3, 6, 7 or 8 columns) fills the named columns with strings and
        /// appends the row. Columns that are not named keep their defaults, and NewRow fills an
        /// AutoIncrement id, so callers leave it out.
        /// </summary>
        public void NewRowTableOfAnyColumn(DataSet dataSetAny, string nameTable,
                                           string namCol1, string valCol1, string namCol2, string valCol2)
        {

            //добавление новой строки
            DataRow dataRow1 = dataSetAny.Tables[nameTable].NewRow();
            dataRow1[namCol1] = valCol1;
            dataRow1[namCol2] = valCol2;
            // Constraints are checked at Rows.Add, so a duplicate in a Unique column throws here
            // and not at the assignments above.
            dataSetAny.Tables[nameTable].Rows.Add(dataRow1);
        }
        public void NewRowTableOfAnyColumn(DataSet dataSetAny, string nameTable, string namCol1, string valCol1, string namCol2, string valCol2,
                                                                                   string namCol3, string valCol3)
        {

            //добавление новой строки
            DataRow dataRow1 = dataSetAny.Tables[nameTable].NewRow();
            dataRow1[namCol1] = valCol1;
            dataRow1[namCol2] = valCol2;
            dataRow1[namCol3] = valCol3;
            dataSetAny.Tables[nameTable].Rows.Add(dataRow1);
        }
        public void NewRowTableOfAnyColumn(DataSet dataSetAny, string nameTable, string namCol1, string valCol1, string namCol2, string valCol2,
                                                                                   string namCol3, string valCol3, string namCol4, string valCol4,
                                                                                   string namCol5, string valCol5, string namCol6, string valCol6)
        {

            //добавление новой строки
            DataRow dataRow1 = dataSetAny.Tables[nameTable].NewRow();
            dataRow1[namCol1] = valCol1;
            dataRow1[namCol2] = valCol2;
            dataRow1[namCol3] = valCol3;
            dataRow1[namCol4] = valCol4;
            dataRow1[namCol5] = valCol5;
            dataRow1[namCol6] = valCol6;
            dataSetAny.Tables[nameTable].Rows.Add(dataRow1);
        }
        public void NewRowTableOfAnyColumn(DataSet dataSetAny, string nameTable, string namCol1, string valCol1, string namCol2, string valCol2,
                                                                                   string namCol3, string valCol3, string namCol4, string valCol4,
                                                                                   string namCol5, string valCol5, string namCol6, string valCol6,
                                                                                   string namCol7, string valCol7)
        {

            //добавление новой строки
            DataRow dataRow1 = dataSetAny.Tables[nameTable].NewRow();
            dataRow1[namCol1] = valCol1;
            dataRow1[namCol2] = valCol2;
            dataRow1[namCol3] = valCol3;
            dataRow1[namCol4] = valCol4;
            dataRow1[namCol5] = valCol5;
            dataRow1[namCol6] = valCol6;
            dataRow1[namCol7] = valCol7;
            dataSetAny.Tables[nameTable].Rows.Add(dataRow1);
        }
        public void NewRowTableOfAnyColumn(DataSet dataSetAny, string nameTable, string namCol1, string valCol1,  string namCol2, string valCol2,
                                                                                   string namCol3, string valCol3, string namCol4, string valCol4,
                                                                                   string namCol5, string valCol5, string namCol6, string valCol6,
                                                                                   string namCol7, string valCol7, string namCol8, string valCol8)
        {

            //добавление новой строки
            DataRow dataRow1 = dataSetAny.Tables[nameTable].NewRow();
            dataRow1[namCol1] = valCol1;
            dataRow1[namCol2] = valCol2;
            dataRow1[namCol3] = valCol3;
            dataRow1[namCol4] = valCol4;
            dataRow1[namCol5] = valCol5;
            dataRow1[namCol6] = valCol6;
            dataRow1[namCol7] = valCol7;
            dataRow1[namCol8] = valCol8;
            dataSetAny.Tables[nameTable].Rows.Add(dataRow1);
        }


        /// <summary>
        /// True only when both keys are found and their target cells have the same text. Two
        /// missing keys give null == null but fail the null checks, so the result is false.
        /// </summary>
        private bool CompareTwoCell(DataSet dataSetAny, string nameTable,
                                    string nameColComp, string valueComp1, string valueComp2, string nameColTarg)
        {
            if (ReadOneRowByOthCol(dataSetAny, nameTable, nameColComp, nameColTarg, valueComp1) ==
                ReadOneRowByOthCol(dataSetAny, nameTable, nameColComp, nameColTarg, valueComp2)
                 & ReadOneRowByOthCol(dataSetAny, nameTable, nameColComp, nameColTarg, valueComp1) != null
                 & ReadOneRowByOthCol(dataSetAny, nameTable, nameColComp, nameColTarg, valueComp2) != null)
                return true;
            else
                return false;
        }



    }

}
