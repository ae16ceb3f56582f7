using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests that touch static state (Config, database paths) run one at a time.
    /// </summary>
    [CollectionDefinition("static state", DisableParallelization = true)]
    public class StaticStateCollection { }
}
