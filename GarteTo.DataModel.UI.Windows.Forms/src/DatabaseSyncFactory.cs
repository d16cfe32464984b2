/*
 * Creates DatabaseSync objects, always as the nested UnlicensedDatabaseSync type.
 */
using GarteTo.DataModel.MsSql;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    public static class DatabaseSyncFactory
    {
        public static DatabaseSync NewDatabaseSync()
        {
            return new DatabaseSync.UnlicensedDatabaseSync();
        }
    }
}
