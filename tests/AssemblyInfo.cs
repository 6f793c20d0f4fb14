using Xunit;

// The bridge's host instance, Unity's scene list and its log event are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
