/*
 * Runs RunRevit.exe as a child process from a per-test temporary folder. The folder holds its
 * copied files, a product list and a live.conf whose PATHNAME contains a space. The tests then
 * check what the process prints, its exit code and how it leaves live.conf, and Dispose removes
 * the folder after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class RunRevitTests : IDisposable
    {
        private readonly string m_sFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// The product list shipped beside the tests. One test swaps 2016 for 2019 to take that
        /// product away.
        /// </summary>
        private readonly string m_sProducts = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RevitProducts.txt"));

        // Runs a copy of RunRevit, with its stand-ins, live.conf and the given product list beside it.
        private Process Run(string products, string args)
        {
            Directory.CreateDirectory(m_sFolder);
            foreach (string file in new[] { "RunRevit.exe", "RevitAddInUtility.dll", "libkernel32.so" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(m_sFolder, file));
            }
            File.WriteAllText(Path.Combine(m_sFolder, "RevitProducts.txt"), products);
            File.WriteAllText(Path.Combine(m_sFolder, "live.conf"), "[PRODUCT OPTION]\r\nPATHNAME=/tmp/a model.rvt\r\n");
            Process run = Process.Start(new ProcessStartInfo(Path.Combine(m_sFolder, "RunRevit.exe"), args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            });
            // Waiting for exit before returning lets a test read the whole output and live.conf
            // afterwards.
            run.WaitForExit();
            return run;
        }

        public void Dispose()
        {
            Directory.Delete(m_sFolder, true);
        }

        private string LiveConf()
        {
            return File.ReadAllText(Path.Combine(m_sFolder, "live.conf"));
        }

        [Fact]
        public void EndsThePidThenStartsRevit2016WithTheQuotedPathNameAndClearsIt()
        {
            // A sleeping process supplies a real pid for RunRevit to end.
            Process victim = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            Process run = Run(m_sProducts, victim.Id.ToString());

            Assert.True(victim.HasExited);
            // The path with a space must arrive as a single argument.
            Assert.Equal("Revit.exe started with 1 argument(s): /tmp/a model.rvt", run.StandardOutput.ReadToEnd().Trim());
            // live.conf was written with CRLF line ends, so finding "PATHNAME=\n" means the line
            // was rewritten empty.
            Assert.Contains("PATHNAME=\n", LiveConf());
        }

        [Fact]
        public void StartsNothingAndKeepsPathNameWithoutA2016Product()
        {
            Process run = Run(m_sProducts.Replace("2016", "2019"), "");

            Assert.Equal("", run.StandardOutput.ReadToEnd());
            Assert.Contains("PATHNAME=/tmp/a model.rvt", LiveConf());
        }

        [Fact]
        public void ThrowsOnANonNumericPid()
        {
            Process run = Run(m_sProducts, "abc");

            Assert.NotEqual(0, run.ExitCode);
            Assert.Contains("FormatException", run.StandardError.ReadToEnd());
            Assert.Equal("", run.StandardOutput.ReadToEnd());
        }
    }
}
