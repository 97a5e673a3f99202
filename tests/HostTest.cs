using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from what the host sets up: a fresh player with the first scene's objects.
public abstract class HostTest
{
    protected HostTest()
    {
        Host.Boot();
    }
}
