using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.MediaCenter.Hosting;
using Xunit;

namespace Playkanaler.Tests
{
    /// <summary>
    /// Starts the web stand-in once for all tests and points the add-in's requests at it, as the
    /// start command does with http_proxy.
    /// </summary>
    public class Web : IDisposable
    {
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
        public readonly string Proxy;
        public readonly StringBuilder Log = new StringBuilder();
        Process server;

        public Web()
        {
            ProcessStartInfo info = new ProcessStartInfo("python3", "\"" + Stubs + "/web/server.py\" 0");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            server = Process.Start(info);
            server.ErrorDataReceived += (sender, e) => { lock (Log) Log.AppendLine(e.Data); };
            server.BeginErrorReadLine();
            Proxy = "http://127.0.0.1:" + server.StandardOutput.ReadLine();
            WebRequest.DefaultWebProxy = new WebProxy(Proxy);
        }

        public void Dispose()
        {
            server.Kill();
        }
    }

    [CollectionDefinition("web")]
    public class WebCollection : ICollectionFixture<Web>
    {
    }

    /// <summary>
    /// What the host program does, for the tests: start the add-in, show the current page, click
    /// an item; and the host program itself run with typed commands.
    /// </summary>
    [Collection("web")]
    public class Host
    {
        protected readonly Web web;

        public Host(Web web)
        {
            this.web = web;
        }

        protected static StartSetting Start()
        {
            StartSetting start = new StartSetting();
            start.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            start.Launch(new AddInHost());
            return start;
        }

        protected static Setting Page
        {
            get { return (Setting)PageSession.Current.Pages.Last()["Setting"]; }
        }

        protected static List<string> Requests
        {
            get { return AddInHost.Current.MediaCenterEnvironment.Requests; }
        }

        /// <summary>
        /// Clicks item n of the page and loads the page it goes to, as the page's markup does.
        /// </summary>
        protected static Setting Open(Setting page, int n)
        {
            page.ClickItem(Items(page)[n]);
            Page.Load();
            return Page;
        }

        protected static List<Item> Items(Tab tab)
        {
            return tab.Cast<Group>().SelectMany(g => g.Cast<Item>()).ToList();
        }

        protected static List<Item> Items(Setting page)
        {
            return Items(page.SelectedTab);
        }

        protected static string[] Titles(Tab tab)
        {
            return Items(tab).Select(i => i.Title).ToArray();
        }

        protected static string[] Titles(Setting page)
        {
            return Titles(page.SelectedTab);
        }

        protected static string[] TabTitles(Setting page)
        {
            return page.Tabs.Cast<Tab>().Select(t => t.Title).ToArray();
        }

        protected static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Runs the host program in dir with the commands on its standard input, iexplore on PATH
        /// and the web stand-in as http_proxy, and returns what it wrote.
        /// </summary>
        protected string Run(string commands, string dir)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Host.exe") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = dir;
            info.EnvironmentVariables["PATH"] = Web.Stubs + ":" + info.EnvironmentVariables["PATH"];
            info.EnvironmentVariables["http_proxy"] = web.Proxy;
            Process host = Process.Start(info);
            host.StandardInput.Write(commands);
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }
}
