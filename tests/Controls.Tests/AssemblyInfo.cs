using Xunit;

// The controls read the static settings (Config._config) and run on forms timers: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
