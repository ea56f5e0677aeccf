using Xunit;

// WinForms under Mono and the process-wide settings are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
