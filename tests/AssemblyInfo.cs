using Xunit;

// Tests change the process's current directory, environment variables and special folders,
// so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
