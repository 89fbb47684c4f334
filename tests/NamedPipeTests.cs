/*
 * Exercises LubanNetNamedPileServer's request methods in three settings: with its client process
 * answering over the named pipe, with no client executable beside the assembly, and with a client
 * that closes its end without replying. The last two load a copy of the assembly from a fresh
 * temporary folder with Assembly.LoadFile. That gives a distinct type, and so an instance separate
 * from the one the first test uses.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ObraRen;
using Xunit;

namespace Tests
{
    public class NamedPipeTests
    {
        [Fact]
        public void EveryRequestGoesOverThePipeToTheClientAndBack()
        {
            LubanNetNamedPileServer server = LubanNetNamedPileServer.GetInstance();
            // The client process is read from the private field so the test can wait for it to
            // exit at the end.
            Process client = (Process)typeof(LubanNetNamedPileServer)
                .GetField("m_ClientProcess", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);

            Assert.True(server.StartNetService("2016"));
            server.StartMsgService();
            Assert.False(server.CheckCertFile("1.0.0"));
            server.Logout();
            server.CheckUpdate4App(true);
            Assert.False(server.ShowChangeAccountDlg());
            Assert.False(server.OpenHyperLink(1));
            Lb_UserInfo info = server.GetLBUserInfo();
            Assert.Equal(LB_USER_TYPE.UNKNOW_USER, info.nUserType);
            Assert.Equal("", info.strNickName);
            Assert.False(server.CheckSteelRevitCert(false, false, true));
            Assert.False(server.CheckFileUpdateExV2("1.0.0", "/tmp"));
            Assert.False(server.SetLubanNetProcessMainWnd("0"));
            Assert.Equal(eCheckState.eUnCheck, server.CheckAppLicense());
            string path = "a.rvt";
            Assert.True(server.SetLbimFile("/tmp/a.lbim"));
            Assert.True(server.GetLbimFile(ref path));
            Assert.Equal("/tmp/a.lbim", path);
            Assert.True(server.CloseNetService());

            // Removing the pipe on the server side must let the client end within ten seconds.
            server.RemoveNamedPipeInServer();
            Assert.True(client.WaitForExit(10000));
        }

        [Fact]
        public void WithoutTheClientEveryRequestAnswersItsFailureValue()
        {
            // A copy of ObraRen.dll in a folder without SyraVioClientForSteel.exe, with its own instance.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.Copy(typeof(LubanNetNamedPileServer).Assembly.Location, Path.Combine(folder, "ObraRen.dll"));
            Type type = Assembly.LoadFile(Path.Combine(folder, "ObraRen.dll")).GetType(typeof(LubanNetNamedPileServer).FullName);
            Assert.NotEqual(typeof(LubanNetNamedPileServer), type);
            object server = type.GetMethod("GetInstance").Invoke(null, null);

            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Each parameter gets a value chosen by type: true for bool, 1 for int, and the
                // string "1" for anything else.
                object[] args = method.GetParameters()
                    .Select(p => p.ParameterType == typeof(bool) ? true : p.ParameterType == typeof(int) ? 1 : (object)"1").ToArray();
                object result = method.Invoke(server, args);
                // A void method gives null. Every other method must give false, or a result whose
                // text is eUnLoadDll.
                Assert.True(result == null || false.Equals(result) || "eUnLoadDll" == result.ToString(), method.Name);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AClientThatClosesItsEndWithoutAReplyGivesTheFailureValue()
        {
            // A copy of ObraRen.dll whose "client" only hands on the pipe name; this test then connects
            // to the pipe itself, reads each request and closes its end without replying.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.Copy(typeof(LubanNetNamedPileServer).Assembly.Location, Path.Combine(folder, "ObraRen.dll"));
            string client = Path.Combine(folder, "SyraVioClientForSteel.exe");
            // The shell script writes its first argument, the pipe name, into a file named after
            // itself with ".pipe" added.
            File.WriteAllText(client, "#!/bin/sh\necho \"$1\" > \"$0.pipe\"\n");
            Process.Start("chmod", "+x \"" + client + "\"").WaitForExit();
            Type type = Assembly.LoadFile(Path.Combine(folder, "ObraRen.dll")).GetType(typeof(LubanNetNamedPileServer).FullName);
            // GetInstance runs on a worker task so the test can poll for the pipe name and connect
            // while it is still in progress. Its result is taken only after the connection.
            var started = System.Threading.Tasks.Task.Run(() => type.GetMethod("GetInstance").Invoke(null, null));
            while (!File.Exists(client + ".pipe") || File.ReadAllText(client + ".pipe").Trim() == "") System.Threading.Thread.Sleep(50);
            var pipe = new System.IO.Pipes.NamedPipeClientStream(".", File.ReadAllText(client + ".pipe").Trim());
            pipe.Connect(10000);
            object server = started.Result;

            // Reads one request line, then closes the pipe without writing a reply.
            var reader = System.Threading.Tasks.Task.Run(() => { new StreamReader(pipe).ReadLine(); pipe.Dispose(); });
            object[] args = { "a.rvt" };
            Assert.False((bool)type.GetMethod("GetLbimFile").Invoke(server, args));
            // Invoke copies ref values back into args, so the unchanged "a.rvt" shows the path was
            // not overwritten on failure.
            Assert.Equal("a.rvt", args[0]);
            reader.Wait();
            Directory.Delete(folder, true);
        }
    }
}
