/*
 * Tests GrDataBase on real XML files in fresh temporary folders from HexFindParamTests.NewFolder.
 * One test writes settings and language rows and reads them back through a second instance.
 * Another adds, updates, saves, loads and deletes rows of a hand-built DataSet. A third checks the
 * ids DelPeriodicRow reports for runs of equal names.
 */
using System.Data;
using System.IO;
using TelleTec;
using Xunit;

namespace Tests
{
    public class GrDataBaseTests
    {
        [Fact]
        public void SettingsAndLanguageSurviveTheFile()
        {
            string folder = HexFindParamTests.NewFolder();
            GrDataBase dataBase = new GrDataBase();
            dataBase.FormStructDSSettins();
            dataBase.NewRowTableOfAnyColumn(dataBase.dsSettings, "SETTINGS", "NAMEsETTING", "port", "VALUEsETTING", "COM1");
            dataBase.NewRowTableOfAnyColumn(dataBase.dsSettings, "LANGUAGE", "NAMEcONTtEXT", "btnStart",
                                            "LANGrUSSIAN", "НАЧАТЬ ПОИСК", "LANGeNGLISH", "START SEARCH");
            // Overwrites the existing port row, so COM3 rather than COM1 reaches the file.
            dataBase.WriteOneValueSetting("port", "COM3");
            dataBase.DSSettingsWriteToFile(folder);
            Assert.True(File.Exists(Path.Combine(folder, "Settings.xml")));

            GrDataBase readBack = new GrDataBase();
            readBack.FormStructDSSettins();
            readBack.DSSettingsReadFromFile(folder);
            Assert.Equal("COM3", readBack.ReadOneValueSetting("port"));
            // An unknown setting name reads as null.
            Assert.Null(readBack.ReadOneValueSetting("speed"));
            // The second argument names the column to read from the LANGUAGE row whose
            // NAMEcONTtEXT matches.
            Assert.Equal("START SEARCH", readBack.ReadOneWordTabLang("btnStart", "LANGeNGLISH"));
            Assert.Equal("НАЧАТЬ ПОИСК", readBack.ReadOneWordTabLang("btnStart", "LANGrUSSIAN"));
        }

        [Fact]
        public void AnyDataSetRowAddedUpdatedSavedAndDeleted()
        {
            string folder = HexFindParamTests.NewFolder();
            GrDataBase dataBase = new GrDataBase();
            DataSet dataSet = new DataSet("ANY");
            DataTable table = dataSet.Tables.Add("ROWS");
            table.Columns.Add("ID");
            table.Columns.Add("NAME");
            table.Columns.Add("VALUE");
            dataBase.NewRowTableOfAnyColumn(dataSet, "ROWS", "ID", "7", "NAME", "a", "VALUE", "1");
            dataBase.NewRowTableOfAnyColumn(dataSet, "ROWS", "ID", "8", "NAME", "b", "VALUE", "2");
            // Finds the row whose NAME is b and sets its VALUE to 5; after the reload that row is
            // still at index 1, so row order survives the file.
            dataBase.UpdOneColByOthCol(dataSet, "ROWS", "NAME", "VALUE", "b", "5");
            dataBase.AnyDSDataWriteToFile(dataSet, folder, "Any.xml");

            DataSet readBack = new DataSet();
            dataBase.AnyDSDataReadFromFile(readBack, folder, "Any.xml");
            Assert.Equal("5", readBack.Tables["ROWS"].Rows[1]["VALUE"]);
            // The id is passed as a number while the ID column holds strings such as 7; afterwards
            // only the row with ID 8 remains.
            dataBase.DeleteRowFromAnyTableOfID(readBack, "ROWS", "ID", 7);
            Assert.Equal(1, readBack.Tables["ROWS"].Rows.Count);
            Assert.Equal("8", readBack.Tables["ROWS"].Rows[0]["ID"]);

            // A second delete after the first was kept, and an id above 32767.
            dataBase.NewRowTableOfAnyColumn(readBack, "ROWS", "ID", "40000", "NAME", "c", "VALUE", "3");
            readBack.AcceptChanges();
            dataBase.DeleteRowFromAnyTableOfID(readBack, "ROWS", "ID", 8);
            dataBase.DeleteRowFromAnyTableOfID(readBack, "ROWS", "ID", 40000);
            // Rows only marked deleted leave Rows at AcceptChanges, so a count of zero holds
            // however the two deletes took effect.
            readBack.AcceptChanges();
            Assert.Equal(0, readBack.Tables["ROWS"].Rows.Count);
        }

        [Fact]
        public void DelPeriodicRowGivesIdsOfEqualConsecutiveGroups()
        {
            // With a, b, c, c only the last two rows are equal neighbours, giving ids 2 and 3,
            // each followed by a comma; x, x, y, z, w, w has two runs, 0,1 and 4,5.
            Assert.Equal("2,3,", PeriodicIds("a", "b", "c", "c"));
            Assert.Equal("0,1,4,5,", PeriodicIds("x", "x", "y", "z", "w", "w"));
        }

        static string PeriodicIds(params string[] names)
        {
            GrDataBase dataBase = new GrDataBase();
            dataBase.FormStructDSSettins();
            foreach (string name in names)
                dataBase.NewRowTableOfAnyColumn(dataBase.dsSettings, "SETTINGS", "NAMEsETTING", name, "VALUEsETTING", "");
            // Only the returned id list is checked, not the table afterwards.
            return dataBase.DelPeriodicRow(dataBase.dsSettings, "SETTINGS", "NAMEsETTING", "SETTINGiD", 1);
        }
    }
}
