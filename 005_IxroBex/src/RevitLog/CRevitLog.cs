/*
 * Appends timestamped entries, tagged with the calling method's name, to LogFile.txt in the
 * current working directory, and renames that file aside once it passes 10 MB. ClearLogFiles
 * deletes the current and renamed logs, and getInstance hands out one shared instance.
 */
using System.IO;
using System;
using System.Diagnostics;

namespace RevitLog
{
    class CRevitLog
    {
        public void WriteLogFile(string input)
        {
            // Skipping one frame drops WriteLogFile itself, so frame 0 is its caller.
            StackTrace oST = new StackTrace(1, true);       // 增加log输出函数名称

            if (oST.FrameCount >= 1)
            {
                input = input + " : " + oST.GetFrame(0).GetMethod().Name;
            }

            string sFile;
            sFile = Path.Combine(Directory.GetCurrentDirectory(), "LogFile.txt");
            FileInfo fi = new FileInfo(sFile);

            if (!fi.Exists)
            {
                // Open a file to record the work steps
                FileStream fs1 = File.Create(sFile);
                fs1.Close();
                fi = new FileInfo(sFile);
            }

            // 10 MB is 10,485,760 bytes.
            if (fi.Length > 1024 * 1024 * 10)
            {
                // 大于10M后，自动创建新的log文件
                string oldfile;
                string copyfile;
                oldfile = Path.Combine(Directory.GetCurrentDirectory(), "LogFile.txt");
                // The first eight characters of the time of day, without colons, prefix the copy:
                // 14:05:09 gives 140509LogFile.txt.
                copyfile = Path.Combine(Directory.GetCurrentDirectory(), DateTime.Now.TimeOfDay.ToString().Substring(0, 8).Replace(":", "") + "LogFile.txt");
                File.Move(oldfile, copyfile);
            }

            // After a move, fi still holds the original path, so OpenWrite creates a fresh
            // LogFile.txt.
            using (FileStream stream = fi.OpenWrite())
            {
                StreamWriter sw = new StreamWriter(stream);
                // Seeking to the end makes each entry append rather than overwrite from the start.
                sw.BaseStream.Seek(0, SeekOrigin.End);
                sw.Write("\r\nLog Entry : ");
                sw.Write("{0} {1}", DateTime.Now.ToLongTimeString(),
                DateTime.Now.ToLongDateString());
                sw.Write(input);

                sw.Flush();
                sw.Close();
            }
        }

        public void ClearLogFiles()
        {   // 清除日志文件
            string d = Directory.GetCurrentDirectory();
            DirectoryInfo dinfo = new DirectoryInfo(d);
            foreach (FileInfo fileInfo in dinfo.GetFiles())
            {
                string s = fileInfo.Name;
                // The substring match also catches renamed copies such as 140509LogFile.txt.
                if (s.Contains("LogFile.txt"))
                {
                    fileInfo.Delete();
                }
            }
        }

        public static CRevitLog getInstance
        {		// 单例模式只在这里调用一次构造函数
            get
            {
                // The field initializer already sets m_log, so this branch is normally skipped.
                if (m_log == null)
                {
                    m_log = new CRevitLog();
                }

                return m_log;
            }
        }

        private static CRevitLog m_log = new CRevitLog();
    }
}
