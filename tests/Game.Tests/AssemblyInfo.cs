// The engine stand-in keeps one static world, as Unity does: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
