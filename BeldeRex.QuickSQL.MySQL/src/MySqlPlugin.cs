/*
 * Creates MySQL connections for the plugin host and tracks whether the plugin is active from their
 * events. A finished connection marks the plugin started, and a connection closing marks it
 * stopped. Start, Stop and SetLanguage are not supported and throw.
 */
using System;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;
using System.Data;

namespace BeldeRex.QuickSQL.MySQL;

public class MySqlPlugin : QuickSqlPluginBase, IDatabaseConnectPlugin
{
	bool isActive;

	public override bool IsActive => isActive;

	/// <summary>
	/// Only creates the connection and wires its events; the caller still has to call Connect,
	/// whose completion raises the event that activates the plugin.
	/// </summary>
	public DatabaseConnectBase ConnectToServer(IPluginContract contract, string host, string username, string password)
	{
		var DcMySql = new DCMySQL(host, username, password);
		DcMySql.FinishedConnectingToServer += DcMySql_FinishedConnectingToServer;
		DcMySql.ConnectionStateChanged += DcMySql_ConnectionStateChanged;

		return DcMySql;
	}

	private void DcMySql_ConnectionStateChanged(object sender, StateChangeEventArgs e)
	{
		// Only the Closed state counts; other state changes leave isActive unchanged.
		if (e.CurrentState == ConnectionState.Closed)
		{
			PerformPluginStopped();
			isActive = false;
		}
	}

	private void DcMySql_FinishedConnectingToServer(object sender, EventArgs e)
	{
		PerformPluginStarted();
		isActive = true;
	}

	public override void SetLanguage(string language)
	{
		throw new NotSupportedException();
	}

	public override void Start(BeldeRex.Plugins.PluginContract contract)
	{
		throw new NotSupportedException();
	}

	public override void Stop()
	{
		throw new NotSupportedException();
	}
}
