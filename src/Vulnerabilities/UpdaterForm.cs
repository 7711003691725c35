using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Platform
{
    public class UpdaterForm : Form
    {
        TextBox _output;

        public UpdaterForm()
        {
            Text = "AutoUpdater";
            Width = 600;
            _output = new TextBox();
            _output.Multiline = true;
            _output.ReadOnly = true;
            _output.ScrollBars = ScrollBars.Vertical;
            _output.Dock = DockStyle.Fill;
            Controls.Add(_output);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            RunUpdate();
        }

        // Shows a step on the form and writes it to the log.
        void Report(string text, Action<string> log)
        {
            _output.AppendText(text + Environment.NewLine);
            log(text);
        }

        void RunUpdate()
        {
            string updatePath = null, userName = null, password = null, installPath = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AppConfig.RegistryConfigKey))
            {
                if (key != null)
                {
                    updatePath = key.GetValue("UpdatePath") as string;
                    userName = key.GetValue("UserName") as string;
                    password = key.GetValue("Password") as string;
                    installPath = key.GetValue("InstallPath") as string;
                    AppConfig.DebugLogging = key.GetValue("DebugLogging") as int? == 1;
                }
            }
            if (string.IsNullOrEmpty(updatePath) || string.IsNullOrEmpty(installPath))
            {
                Report("Error: UpdatePath and InstallPath must be set in HKEY_LOCAL_MACHINE\\" + AppConfig.RegistryConfigKey, Logger.Instance.LogError);
                return;
            }

            Report("Connecting to " + updatePath, Logger.Instance.LogInfo);
            string error = NetworkConnection.WNetAddConnection(updatePath, userName, password);
            if (error != null)
            {
                Report(error, Logger.Instance.LogError);
                return;
            }

            int updated = 0;
            try
            {
                foreach (string source in Directory.GetFiles(updatePath, "*", SearchOption.AllDirectories))
                {
                    string target = Path.Combine(installPath, source.Substring(updatePath.Length).TrimStart('\\', '/'));
                    if (File.Exists(target) && File.GetLastWriteTimeUtc(target) >= File.GetLastWriteTimeUtc(source))
                    {
                        Logger.Instance.LogDebug("Up to date: " + target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(source, target, true);
                    Report("Updated " + target, Logger.Instance.LogInfo);
                    updated++;
                }
            }
            catch (Exception ex)
            {
                Report("Error: " + ex.Message, Logger.Instance.LogError);
            }
            finally
            {
                error = NetworkConnection.Disconnect(updatePath);
                if (error != null)
                    Report(error, Logger.Instance.LogWarning);
            }
            Report(updated + " files were updated", Logger.Instance.LogInfo);
        }
    }
}
