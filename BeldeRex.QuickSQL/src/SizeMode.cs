/*
 * Declares SizeMode, an internal enum with exactly two members: server and sql.
 */
using Microsoft.Data.SqlClient;
using System.Resources;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL
{
  enum SizeMode
  { 
    /// <summary>
    /// Holds value zero, so an unassigned SizeMode defaults to server.
    /// </summary>
    server,
    sql
  }
}
