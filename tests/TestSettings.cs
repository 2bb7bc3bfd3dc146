using Xunit;

// The library keeps process-wide state (Global, the registry, WinForms), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
