// The tests share static state (MainGameInfo, the engine's clock and scenes), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
