using Xunit;

// The tests share one window thread and one pointer
[assembly: CollectionBehavior(DisableTestParallelization = true)]
