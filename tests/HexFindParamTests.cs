/*
 * Drives the HexFindParam form through its named controls. Each test writes .rlog files to a fresh
 * temp folder, fills in the folder, filter and optional pattern, clicks start and pumps messages
 * until the start button shows again. Each hit is listed as the path, three tabs and the time read
 * from the four bytes before the match. Parallel test runs are off for the whole assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class HexFindParamTests
    {
        // C5 47 6B 2F is 15.07.2011 11:07:05; the default pattern matches at the 2B after it.
        static byte[] Journal()
        {
            // 39 bytes in all: ten, then 23 filler bytes of 0x11, then a second 2B block; no byte
            // is FF.
            List<byte> bytes = new List<byte> { 0xC5, 0x47, 0x6B, 0x2F, 0x2B, 0x01, 0x02, 0x03, 0x04, 0x00 };
            for (int i = 0; i < 23; i++) bytes.Add(0x11);
            bytes.AddRange(new byte[] { 0x2B, 0x05, 0x06, 0x07, 0x08, 0x07 });
            return bytes.ToArray();
        }

        internal static string NewFolder()
        {
            // A random name under the temp path gives each test its own empty folder.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        static void PumpUntil(Func<bool> done)
        {
            // Pumps window messages every 20 ms so the form's events run on this thread, and fails
            // the test after 60 seconds.
            DateTime limit = DateTime.Now.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.Now < limit, "time limit");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            PumpUntil(() => DateTime.Now > end);
        }

        static HexFindParam StartSearch(string folder, string regExp)
        {
            HexFindParam form = new HexFindParam();
            // Pumping after Show lets the form handle its pending messages before the fields are
            // filled.
            form.Show();
            Pump(400);
            form.Controls["tbxStartFldr"].Text = folder;
            form.Controls["tbxExtFiltr"].Text = "*.rlog";
            // Null keeps the form's default pattern.
            if (regExp != null) form.Controls["tbxRegExp"].Text = regExp;
            ((Button)form.Controls["btnStart"]).PerformClick();
            return form;
        }

        // A tick after the click has copied the header; the start button shows again once the search ended.
        static void PumpUntilEnded(HexFindParam form)
        {
            PumpUntil(() => form.Controls["tbxOutRes"].Text != "" && form.Controls["btnStart"].Visible);
            Pump(400);
        }

        [Fact]
        public void SearchListsEachMatchingJournalWithItsTime()
        {
            string folder = NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllBytes(Path.Combine(folder, "a.rlog"), Journal());
            File.WriteAllBytes(Path.Combine(folder, "sub", "b.rlog"), Journal());
            // c.rlog has no 2B, so it is searched but not listed, and d.txt is outside the filter;
            // a, sub/b and c make the total of 3.
            File.WriteAllBytes(Path.Combine(folder, "c.rlog"), new byte[60]);
            File.WriteAllBytes(Path.Combine(folder, "d.txt"), Journal());

            using (HexFindParam form = StartSearch(folder, null))
            {
                PumpUntilEnded(form);
                // The first line is the header; sorting makes the check independent of file order.
                List<string> found = new List<string>(form.Controls["tbxOutRes"].Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
                found.RemoveAt(0);
                found.Sort();
                Assert.Equal(new[] { Path.Combine(folder, "a.rlog") + "\t\t\t15.07.2011  11:07:05",
                                     Path.Combine(folder, "sub", "b.rlog") + "\t\t\t15.07.2011  11:07:05" }, found);
                Assert.Equal("Всего 3", form.Controls["lblNFilesAll"].Text);
                Assert.Equal("Уже обработано 3", form.Controls["lblNFilesWork"].Text);
            }

            // No FF occurs in the journals, so the output holds only the nothing-found message.
            using (HexFindParam form = StartSearch(folder, "2B.{13}FF"))
            {
                PumpUntilEnded(form);
                Assert.Equal("Ничего не найдено", form.Controls["tbxOutRes"].Text);
            }

            // A match inside a byte has no time, and neither has one with fewer than four bytes before it.
            using (HexFindParam form = StartSearch(folder, "1 11|^00"))
            {
                PumpUntilEnded(form);
                // In the spaced hex text, 1 11 can only begin at the second digit of a 0x11 byte,
                // and ^00 matches c.rlog at offset 0, so both lines end right after the tabs.
                Assert.Contains(Path.Combine(folder, "a.rlog") + "\t\t\t\r\n", form.Controls["tbxOutRes"].Text);
                Assert.Contains(Path.Combine(folder, "c.rlog") + "\t\t\t\r\n", form.Controls["tbxOutRes"].Text);
            }

            // An invalid pattern and a missing folder end the search with the error listed.
            foreach (string[] wrong in new[] { new[] { folder, "2B(" }, new[] { Path.Combine(folder, "none"), null } })
                using (HexFindParam form = StartSearch(wrong[0], wrong[1]))
                {
                    PumpUntilEnded(form);
                    // The error text follows a line break in the output.
                    Assert.Contains("\r\nОшибка: ", form.Controls["tbxOutRes"].Text);
                }
        }

        [Fact]
        public void StopEndsTheSearchAfterTheCurrentFile()
        {
            string folder = NewFolder();
            // 400 files of 100000 zero bytes keep the search running long enough to click stop.
            byte[] big = new byte[100000];
            for (int i = 0; i < 400; i++)
                File.WriteAllBytes(Path.Combine(folder, i + ".rlog"), big);

            using (HexFindParam form = StartSearch(folder, null))
            {
                PumpUntil(() => form.Controls["btnStop"].Visible);
                ((Button)form.Controls["btnStop"]).PerformClick();
                PumpUntil(() => form.Controls["btnStart"].Visible);
                Pump(400);
                // The total is counted before processing, so it stays 400; the processed count
                // shows the search ended early, but not before the first file.
                Assert.Equal("Всего 400", form.Controls["lblNFilesAll"].Text);
                int processed = int.Parse(form.Controls["lblNFilesWork"].Text.Replace("Уже обработано ", ""));
                Assert.InRange(processed, 1, 399);
            }

            // Start again while the stopped search still reads a large file: only the new search counts.
            folder = NewFolder();
            for (int i = 0; i < 3; i++)
                File.WriteAllBytes(Path.Combine(folder, i + ".rlog"), new byte[10000000]);
            using (HexFindParam form = StartSearch(folder, null))
            {
                PumpUntil(() => form.Controls["btnStop"].Visible);
                ((Button)form.Controls["btnStop"]).PerformClick();
                PumpUntil(() => form.Controls["btnStart"].Visible);
                ((Button)form.Controls["btnStart"]).PerformClick();
                PumpUntil(() => form.Controls["btnStop"].Visible);
                PumpUntilEnded(form);
                Assert.Equal("Уже обработано 3", form.Controls["lblNFilesWork"].Text);
            }
        }
    }
}
