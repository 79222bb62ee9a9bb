using BeldeRex.Events;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Properties;
using BeldeRex.Tools;
using BeldeRex.Windows.Tools;
using System;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL;

sealed partial class FrmAbout : Form
{
    readonly Languages _lng;

    internal FrmAbout(Languages lng, PluginZipLoader pluginLoader, bool topMost)
    {
        InitializeComponent();
        lblApp.Text = ApplicationInformation.ApplicationName;
        _lng = lng;
        SetLanguage();

        _lng.AddLanguagesObject([sBClose, languageExtender1]);
        _lng.NewFile += _lng_NewFile;

        imageBanner1.AddImage(Resources.BeldeRex);
        lblwinver.Text = $"{OSInfo.GetWindowsName(true)} .NET {Environment.Version}";
        linkBeldeRexWebsite.Text = ApplicationInformation.MSEWebsite;

        foreach (var plugin in pluginLoader.GetPlugins())
        {
            listViewPlugins.Items.Add(new ListViewItem([plugin.Title, plugin.Company, plugin.Version.ToString(), plugin.Copyright]));
        }
        // Runs after all plugin rows are added so each column fits its widest entry.
        listViewPlugins.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        languageExtender1.Dispose();
        TopMost = topMost;
    }

    private void _lng_NewFile(object sender, NewLanguageEventArgs e) => SetLanguage();

    private void sBClose_Click(object sender, EventArgs e) => DialogResult = DialogResult.OK;

    private void linkBeldeRexWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Shell execute is required for a web address, so the system's default handler opens it.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(ApplicationInformation.MSEWebsite) { UseShellExecute = true });
    }

    void SetLanguage()
    {
        Text = _lng["abt", "%e", "", false] + " " + ApplicationInformation.ApplicationName;
        lblCb.Text = _lng["cb", "%nm", "Alex Example", false];
        lblVer.Text = _lng["ver", false] + ": " + ApplicationInformation.ApplicationVersionString + " (" + (Environment.Is64BitProcess ? "64" : "32") + "-Bit)";
        lblFWVersion.Text = _lng["ver", false] + ": " + FrameworkInfo.FrameworkVersionString;
        lblCopyright.Text = ApplicationInformation.Copyright;
    }

    private void FrmAbout_Load(object sender, EventArgs e)
    {

    }
}
