/*
 * Hides or shows the console window by finding a top-level window of class ConsoleWindowClass with
 * a given title through FindWindow, then passing 0 or 1 to ShowWindow. When no title is passed,
 * the process's current console title is used for the search.
 */
using System;
using System.Runtime.InteropServices;

namespace SyraVioClient
{
    public static class ConsoleHelper
    {
         // 使用FindWindow寻找窗体的句柄  
                  [DllImportAttribute("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]  
                 private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);  

                 [DllImport("user32.dll", SetLastError = true)]  
                 private static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);  
                        
                 /// <summary>  
                 /// 隐藏控制台窗口  
                 /// </summary>  
                 /// <param name="ConsoleTitle">窗体标题</param>  
                 public static void hideConsole(string ConsoleTitle = "")  
                 {  
                     // A null or empty title falls back to Console.Title, which is read again on
                     // each call.
                     ConsoleTitle = string.IsNullOrEmpty(ConsoleTitle) ? System.Console.Title : ConsoleTitle;  
                     // FindWindow gives IntPtr.Zero when no console window has exactly this title,
                     // and then nothing is changed.
                     IntPtr window = FindWindow("ConsoleWindowClass", ConsoleTitle);  
                     if (window != IntPtr.Zero)  
                     {  
                         // Command 0 (SW_HIDE) hides the window without closing it; showConsole
                         // brings it back.
                         ShowWindow(window, 0);  
                     }  
                 }  

                 /// <summary>  
                 /// 显示控制台窗口  
                 /// </summary>  
                 /// <param name="ConsoleTitle">窗体标题</param>  
                 public static void showConsole(string ConsoleTitle = "")  
                 {  
                     ConsoleTitle = string.IsNullOrEmpty(ConsoleTitle) ? System.Console.Title : ConsoleTitle;  
                     IntPtr window = FindWindow("ConsoleWindowClass", ConsoleTitle);  
                     if (window != IntPtr.Zero)  
                     {  
                         // Command 1 (SW_SHOWNORMAL) shows and activates the window again.
                         ShowWindow(window, 1);  
                     }  
                 }  

    }
}
