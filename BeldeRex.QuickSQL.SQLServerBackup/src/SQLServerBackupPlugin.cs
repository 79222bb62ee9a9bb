/*
 * Runs the database export form as a plugin. Start loads the assembly's language resources,
 * creates the form with the current Connection, marks the plugin active and shows the form. When
 * the form closes, whether the user closed it or Stop did, the active flag is cleared and the stop
 * is reported to the host.
 */
using BeldeRex.MLI;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;

namespace BeldeRex.QuickSQL.SQLServerBackup
{
	public class SQLServerBackupPlugin : QuickSqlPluginBase, IDatabaseToolPlugin
	{
		private bool disposedValue;
		private bool isActive;
		private FrmDatabaseExport? form;
		private Languages? lng;

		public DatabaseConnectBase? Connection { get; set; }
		public override bool IsActive => isActive;
		public IEnumerable<Form> Forms
		{
			get
			{
				// The form is yielded even before Start, while it is still null.
				yield return form!;
			}
		}

		public override void Start(PluginContract contract)
		{
			PerformPluginStarted();

			lng = new Languages(GetType().Assembly);
			// SetLanguage dereferences lng, so lng has to be created first.
			SetLanguage(contract.GetValue<string>("language"));

			// Connection must be assigned before Start, because the value it has here is what the
			// form receives.
			form = new FrmDatabaseExport(lng, Connection);
			form.FormClosed += Form_FormClosed;

			isActive=true;
			form.Show();
		}

		private void Form_FormClosed(object? sender, FormClosedEventArgs e)
		{
			isActive=false;
			PerformPluginStopped();
		}

		public override void Stop()
		{
			// Close raises FormClosed, which stops the plugin, so the host hears of the stop once.
			if (form != null && !form.IsDisposed && form.Visible)
			{
				form.Close();
				return;
			}

			isActive=false;
			PerformPluginStopped();
		}


		public override void SetLanguage(string? language)
		{
			lng!.FromLanguageName(language);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					isActive=false;
				}

				disposedValue=true;
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
		}
	}
}
