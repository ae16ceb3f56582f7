/*
 * Gives each subclass a db field set from DBHelper.DBcontext1 when it is constructed.
 */
namespace Renvolin.Database
{
    public class DbInteraction
    {
        public mainEntities1 db;

        public DbInteraction() => db = DBHelper.DBcontext1;
    }
}
