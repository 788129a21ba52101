/*
 * Searches every file under a folder, filtered by a file-name pattern, for a regular expression
 * applied to the file's bytes written as spaced hex text, and lists the matching paths. For each
 * match it also decodes the four bytes before the match as a packed date and time. Start copies
 * the inputs and launches a background thread that walks the files. The thread writes its results
 * and progress into shared fields. A 300 ms UI timer copies those fields into the controls and
 * switches the Start and Stop buttons by the shared stop flag.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace WindowsFormsApplication1
{
    public class HexFindParam : Form
    {
        /// <summary>
        /// Used only to find the position of the first match in GetTimeFindEven.
        /// </summary>
        TelleTec.GrRegExp cpyRE = new TelleTec.GrRegExp();
        Thread _thread;
        /// <summary>
        /// Result text built on the search thread and copied into tbxOutRes by timer1_Tick; it
        /// begins with the header line set in btnStart_Click.
        /// </summary>
        string strOut = "";
        // Copies of the three text boxes, taken on the UI thread when the search starts.
        string strStartFldr = "";
        string strExtFiltr = "";
        string strRegExp = "";
        /// <summary>
        /// A float, so the percentage in FindPaths divides without integer truncation.
        /// </summary>
        float iPaths = 0;
        /// <summary>
        /// Progress in percent, 0 to 100, which fits the progress bar's default range.
        /// </summary>
        int pbPath = 0;
        int nAllFiles = 0;
        /// <summary>
        /// Set by the Stop button, by the end or failure of a search, and on load; the timer reads
        /// it to choose which button to show.
        /// </summary>
        bool _stop = false;

        private TextBox tbxStartFldr;
        private Label label1;
        private Button btnStart;
        private Label label2;
        private TextBox tbxOutRes;
        private TextBox tbxExtFiltr;
        private Label label3;
        private TextBox tbxRegExp;
        private Label label4;
        private ProgressBar pbrPaths;
        private Label lbsPrcnt;
        private System.Windows.Forms.Timer timer1;
        private Label lblNFilesAll;
        private Label lblNFilesWork;
        private Button btnStop;
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public HexFindParam()
        {
            InitializeComponent();
        }

        private void HexFindParam_Load(object sender, EventArgs e)
        {
            btnStart.Enabled = true;
            btnStart.Visible = true;
            btnStop.Enabled = false;
            btnStop.Visible = false;
            timer1.Start();
            // With the flag set, the first timer tick keeps the Start button visible.
            _stop = true;
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // A stopped search ends only after its current file, so it is waited for here; two
            // searches at once would share the counters and the output.
            if (_thread != null) _thread.Join();
            strStartFldr = tbxStartFldr.Text;
            strExtFiltr = tbxExtFiltr.Text;
            strRegExp = tbxRegExp.Text;
            strOut = "Стартуем поиск по выражению ---> " + tbxRegExp.Text + "\r\n";
            pbrPaths.Value = 0;
            pbPath = 0;
            iPaths = 0;
            nAllFiles = 0;

            _thread = new Thread(ThreadFindMain);
            // A background thread does not keep the process alive after the form closes.
            _thread.IsBackground = true;
            // Cleared before the thread starts so that its loops run at least once.
            _stop = false;
            _thread.Start();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            _stop = true;
        }

        private void ThreadFindMain()
        {
            // The loop also ends once the form's window handle is gone. Because FindPaths always
            // sets _stop on return, one search normally makes a single pass.
            while (IsHandleCreated && !_stop)
            {
                try
                {
                    FindPaths();
                }
                catch (Exception ex)
                {
                    // An invalid pattern, a missing or closed folder or an unreadable file ends
                    // the search; the error is listed after what was found before it.
                    strOut += "Ошибка: " + ex.Message + "\r\n";
                    _stop = true;
                }
                Thread.Sleep(100);
            }
        }

        private void FindPaths()
        {

            // Runs once per search, because the flag is set at the end of the body.
            while (this.IsHandleCreated && !_stop)
            {

                List<string> arrPaths = GetAllPath(strStartFldr, strExtFiltr);
                nAllFiles = arrPaths.Count;
                string strTime = "";

                foreach (var path in arrPaths)
                {
                    string tHex = FileHex2Str(path);
                    if (GetStatusNeedRE(tHex, strRegExp))
                    {
                        strTime = GetTimeFindEven(tHex, strRegExp);
                        strOut += path + "\t\t\t" + strTime + "\r\n";
                    }
                    iPaths++;
                    // Example: after 3 of 4 files, iPaths is 3, and 3 / 4 * 100 gives 75. With no
                    // files, the loop body never runs, so nothing is divided.
                    pbPath = (int)((iPaths / arrPaths.Count) * 100);

                    // Checked only after each whole file, so Stop takes effect between files.
                    if (_stop)
                    {
                        break; 
                    }
                }
                // If no result or error line was appended, strOut still equals the header built in
                // btnStart_Click. strRegExp holds the same text as that header, so the comparison
                // holds and the header is replaced with the not-found message.
                if (strOut == "Стартуем поиск по выражению ---> " + strRegExp + "\r\n") strOut = "Ничего не найдено";
                _stop = true;
            }
        }

        private bool GetStatusNeedRE(string jrnHex2Str, string regExpStr)
        {
            bool resChekRE;
            // The pattern is compiled again for every file. An invalid pattern throws
            // ArgumentException, which ends the search in ThreadFindMain.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(regExpStr);
            // Any match counts; only the first match's position is used later.
            if (re.Matches(jrnHex2Str).Count > 0)
                resChekRE = true;
            else
                resChekRE = false;

            return resChekRE;
        }

        private string GetTimeFindEven(string jrnHex2Str, string regExpStr)
        {
            string outTime = "";

            int iTimePos = cpyRE.GetPosFirstChRegExp(jrnHex2Str, regExpStr);

            // A match that starts inside a byte or with fewer than four bytes before it has no time.
            if (iTimePos >= 12 && iTimePos % 3 == 0)
            {
                // Takes the 11 characters starting 12 before the match, which is four hex bytes
                // written as "XX XX XX XX". With a match at 42, characters 30–40 are used.
                outTime = jrnHex2Str.Substring(iTimePos - 12, 11);
                // Each pair of hex digits parses to 0–255.
                int byte0 = Convert.ToInt16(outTime.Substring(0, 2), 16);
                int byte1 = Convert.ToInt16(outTime.Substring(3, 2), 16);
                int byte2 = Convert.ToInt16(outTime.Substring(6, 2), 16);
                int byte3 = Convert.ToInt16(outTime.Substring(9, 2), 16);
                // The 32 bits pack a date and time. The low 6 bits of byte0 and byte1 give seconds
                // and minutes. The low 5 bits of byte2 and byte3 give hour and day. Their top bits
                // form month and year. Example: "1E 85 4C 2F" gives "15.08.2010  12:05:30".
                outTime = GetDay(byte3) + "." +
                         GetMonth(byte0, byte1) + "." +
                         GetYear(byte2, byte3) + "  " +
                         GetHour(byte2) + ":" +
                         GetMinute(byte1) + ":" +
                         GetSecond(byte0);
            }
            return outTime;
        }

        private List<string> GetAllPath(string entryPointPath, string fileExt)
        {
            List <string> arrFiles = new List <string>();
            // The filter is a Directory.GetFiles search pattern such as "*.rlog", and the search
            // includes all subfolders. A missing folder throws here and ends the search.
            string [] tArrFls = Directory.GetFiles(entryPointPath, fileExt, SearchOption.AllDirectories);
            foreach (string fl in tArrFls)
            {
                arrFiles.Add(fl);
            }

            return arrFiles;
        }
        private string FileHex2Str(string pathFileFull)
        {
            byte[] bt = null;
            string strHex = "";
            // The whole file is read into memory and expanded to about three characters per byte.
            using (FileStream fs = new FileStream(pathFileFull, FileMode.Open, FileAccess.Read))
            {
                bt = new byte[fs.Length];
                fs.Read(bt, 0, (int)fs.Length);
                // BitConverter gives "0A-FF-…". Replacing the dashes gives "0A FF …", so byte n
                // starts at character 3n. An empty file gives an empty string.
                strHex = BitConverter.ToString(bt);
                strHex = strHex.Replace("-", " ");
            }
            return strHex;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs on the UI thread. Controls are updated only here, from values the search thread
            // leaves in fields.
            pbrPaths.Value = pbPath;
            lbsPrcnt.Text = pbPath + " %";

            lblNFilesAll.Text = "Всего " + nAllFiles;
            lblNFilesWork.Text = "Уже обработано " + iPaths;

            tbxOutRes.Text = strOut;
            if (_stop) 
            {
                btnStart.Enabled = true;
                btnStart.Visible = true;
                btnStop.Enabled = false;
                btnStop.Visible = false;
            }
            else
            {
                btnStart.Enabled = false;
                btnStart.Visible = false;
                btnStop.Enabled = true;
                btnStop.Visible = true;
            }

        }


        #region GetDateTime
        private string GetSecond(int btTime0)
        {
            string strSecond = ((btTime0) & 0x3F).ToString();
            if (strSecond.Length == 1) strSecond = "0" + strSecond;
            return strSecond;
        }

        private string GetMinute(int btTime1)
        {
            string strMin = ((btTime1) & 0x3F).ToString();
            if (strMin.Length == 1) strMin = "0" + strMin;
            return strMin;
        }

        private string GetHour(int btTime2)
        {
            string strHour = ((btTime2) & 0x1F).ToString();
            if (strHour.Length == 1) strHour = "0" + strHour;
            return strHour;
        }

        private string GetDay(int btTime3)
        {
            string strDay = ((btTime3) & 0x1F).ToString();
            if (strDay.Length == 1) strDay = "0" + strDay;
            return strDay;
        }

        private string GetMonth(int btTime0, int btTime1)
        {
            // Shifts bind tighter than |, so this is (byte0 >> 6) | ((byte1 >> 6) << 2), a 4-bit
            // value. For byte0 0x1E and byte1 0x85 it gives 0 | 2 << 2 = 8.
            string strMonth = (btTime0 >> 6 | btTime1 >> 6 << 2).ToString();
            if (strMonth.Length == 1) strMonth = "0" + strMonth;
            return strMonth;
        }

        private string GetYear(int btTime2, int btTime3)
        {
            // This is (byte2 >> 5) | ((byte3 >> 5) << 3), a 6-bit offset added to 2000. For 0x4C
            // and 0x2F it gives 2 | 8 = 10, so the year is 2010.
            string strYear = ((btTime2 >> 5 | btTime3 >> 5 << 3)+2000).ToString();
            if (strYear.Length == 1) strYear = "0" + strYear;
            return strYear;
        }

        #endregion

        #region Освобождение ресурсов и конструктор форм
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // The container holds timer1, so disposing it also disposes the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbxStartFldr = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxOutRes = new System.Windows.Forms.TextBox();
            this.tbxExtFiltr = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxRegExp = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pbrPaths = new System.Windows.Forms.ProgressBar();
            this.lbsPrcnt = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblNFilesAll = new System.Windows.Forms.Label();
            this.lblNFilesWork = new System.Windows.Forms.Label();
            this.btnStop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbxStartFldr
            // 
            this.tbxStartFldr.Location = new System.Drawing.Point(12, 38);
            this.tbxStartFldr.Name = "tbxStartFldr";
            this.tbxStartFldr.Size = new System.Drawing.Size(547, 20);
            this.tbxStartFldr.TabIndex = 0;
            this.tbxStartFldr.Text = "D:\\3\\";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Путь к целевой папке";
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(894, 38);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(106, 23);
            this.btnStart.TabIndex = 2;
            this.btnStart.Text = "НАЧАТЬ ПОИСК";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Результаты";
            // 
            // tbxOutRes
            // 
            this.tbxOutRes.Location = new System.Drawing.Point(12, 116);
            this.tbxOutRes.Multiline = true;
            this.tbxOutRes.Name = "tbxOutRes";
            this.tbxOutRes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxOutRes.Size = new System.Drawing.Size(988, 475);
            this.tbxOutRes.TabIndex = 4;
            // 
            // tbxExtFiltr
            // 
            this.tbxExtFiltr.Location = new System.Drawing.Point(565, 38);
            this.tbxExtFiltr.Name = "tbxExtFiltr";
            this.tbxExtFiltr.Size = new System.Drawing.Size(38, 20);
            this.tbxExtFiltr.TabIndex = 5;
            this.tbxExtFiltr.Text = "*.rlog";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(562, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(148, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Фильтруем по расширению";
            // 
            // tbxRegExp
            // 
            this.tbxRegExp.Location = new System.Drawing.Point(12, 77);
            this.tbxRegExp.Name = "tbxRegExp";
            this.tbxRegExp.Size = new System.Drawing.Size(988, 20);
            this.tbxRegExp.TabIndex = 0;
            this.tbxRegExp.Text = "2B.{13}00.{70}2B.{13}07";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(127, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Регулярное выражение";
            // 
            // pbrPaths
            // 
            this.pbrPaths.Location = new System.Drawing.Point(12, 597);
            this.pbrPaths.Name = "pbrPaths";
            this.pbrPaths.Size = new System.Drawing.Size(876, 10);
            this.pbrPaths.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbrPaths.TabIndex = 6;
            // 
            // lbsPrcnt
            // 
            this.lbsPrcnt.AutoSize = true;
            this.lbsPrcnt.Location = new System.Drawing.Point(894, 594);
            this.lbsPrcnt.Name = "lbsPrcnt";
            this.lbsPrcnt.Size = new System.Drawing.Size(36, 13);
            this.lbsPrcnt.TabIndex = 7;
            this.lbsPrcnt.Text = "100 %";
            // 
            // timer1
            // 
            this.timer1.Interval = 300;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblNFilesAll
            // 
            this.lblNFilesAll.AutoSize = true;
            this.lblNFilesAll.Location = new System.Drawing.Point(66, 610);
            this.lblNFilesAll.Name = "lblNFilesAll";
            this.lblNFilesAll.Size = new System.Drawing.Size(37, 13);
            this.lblNFilesAll.TabIndex = 8;
            this.lblNFilesAll.Text = "Всего";
            // 
            // lblNFilesWork
            // 
            this.lblNFilesWork.AutoSize = true;
            this.lblNFilesWork.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lblNFilesWork.Location = new System.Drawing.Point(12, 629);
            this.lblNFilesWork.Name = "lblNFilesWork";
            this.lblNFilesWork.Size = new System.Drawing.Size(91, 13);
            this.lblNFilesWork.TabIndex = 9;
            this.lblNFilesWork.Text = "Уже обработано";
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(894, 38);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(106, 23);
            this.btnStop.TabIndex = 10;
            this.btnStop.Text = "ОСТАНОВИТЬ";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // HexFindParam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 651);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.lblNFilesWork);
            this.Controls.Add(this.lblNFilesAll);
            this.Controls.Add(this.lbsPrcnt);
            this.Controls.Add(this.pbrPaths);
            this.Controls.Add(this.tbxExtFiltr);
            this.Controls.Add(this.tbxOutRes);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbxRegExp);
            this.Controls.Add(this.tbxStartFldr);
            this.Name = "HexFindParam";
            this.Text = "Поиск по всем журналам в папке с использованием RegExp";
            this.Load += new System.EventHandler(this.HexFindParam_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
        #endregion
    }
}
