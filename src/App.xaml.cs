using System;
using System.Windows;
using Microsoft.Data.Analysis;
using System.IO.Ports;
using ScottPlot;
using System.Net.Sockets;
using System.Diagnostics;
using System.Windows.Automation.Peers;
using System.Management;
using System.Windows.Markup;
using System.Windows.Controls;

namespace Teddy
{
    /// <summary>
    /// This is the Main routine, that initialises the program
    /// </summary>



    public class App : Application
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
        }

        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            Teddy.App app = new Teddy.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
