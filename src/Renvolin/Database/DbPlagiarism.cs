using Renvolin.ConfigurationNS;

namespace Renvolin.Database
{
    public class DbPlagiarism : DbInteraction
    {
        /// <summary>
        /// Adds nothing of its own yet; uses the shared context from DbInteraction.
        /// </summary>
        public DbPlagiarism()
        {
        }
    }
}
