using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;
using Renvolin.Utilities;

namespace Renvolin.Database.Migration
{
    /// <summary>
    /// Base class for a one-step schema upgrade. A subclass sets dbVersionToUpdate and
    /// currentDBScheme and queues SQL. UpdateDb runs the SQL and records the version as
    /// dbVersionToUpdate + 1.
    /// </summary>
    internal abstract class Migration
    {
        /// <summary>
        /// -1 means unset; UpdateVersionTarget throws if a subclass leaves it that way.
        /// </summary>
        internal int dbVersionToUpdate = -1;
        internal int nextDBversion = -1;
        internal int currentDBScheme = -1; //Only ever change this if we are running update on an "old database"
        internal List<String> sqlcommandstoRun = new List<String>(); //stand alone sql commands

        internal Migration()
        {
        }

        private void UpdateVersionTarget()
        {
            if (dbVersionToUpdate == -1)
            {
                throw new Exception("Forgot to set the db version. ");
            }

            nextDBversion = dbVersionToUpdate + 1;
        }

        /// <summary>
        /// Throws only if writing the old number back fails. Failures are reported and described in
        /// the returned text, and a failure writes the number the file had back. Each call appends
        /// another VACUUM, so run it once per instance.
        /// </summary>
        internal string UpdateDb(SQLiteConnection conn, SQLiteCommand cmd)
        {
            var sbError = new StringBuilder();
            try
            {
                UpdateVersionTarget();
                ValidateRunningCorrectUpdate();
                // VACUUM is appended after the subclass commands, so it runs only after every
                // schema change has succeeded.
                AddVacuumToCommands();
                foreach (var cmdText in sqlcommandstoRun)
                {
                    RunSqlCommand(cmdText, cmd);
                }

                // Reached only when every command succeeded; a failed upgrade puts the old
                // version number back in the catch below.
                DBsetup.SetSchemaNumber(cmd, nextDBversion);
                sbError.AppendLine(string.Format("Updated DB from version {0} to {1}", dbVersionToUpdate, nextDBversion));
            }
            catch (Exception e)
            {
                sbError.AppendLine(string.Format("Error Upgrading database from {0} to {1} in {2}", dbVersionToUpdate, nextDBversion, GetType().Name));
                ErrorReporting.ReportError(e);
                DBsetup.SetSchemaNumber(cmd, currentDBScheme);
            }

            return sbError.ToString();
        }

        private void RunSqlCommand(string cmdText, SQLiteCommand cmd)
        {
            cmd.CommandText = cmdText;
            cmd.ExecuteNonQuery();
        }

        private void ValidateRunningCorrectUpdate()
        {
            // Guards against applying a step to a database at a different version. Example: a
            // database at 19 given V20to21 throws before any SQL runs.
            if (currentDBScheme != dbVersionToUpdate)
            {
                throw new Exception("Wrong Migration is running");
            }
        }

        private void AddVacuumToCommands()
        {
            sqlcommandstoRun.Add("VACUUM;");
        }
    }
}
